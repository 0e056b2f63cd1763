/*
 * Lists the two screen edges a banner ad can be placed on.
 */
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom
    }
}
