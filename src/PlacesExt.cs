/// <summary>
/// Uses Places values as bit flags: SendTo sets a place, WasSentTo tests it.
/// </summary>
public static class PlacesExt
{
    public static int SendTo(this Places place, int places)
    {
        return places | (int)place;
    }

    public static bool WasSentTo(this Places place, int places)
    {
        return (((int)place) & places) > 0;
    }
}
