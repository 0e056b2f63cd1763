/*
 * Lists the gender values a caller can pass: unknown, male or female.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
