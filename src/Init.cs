/*
 * Initialize runs the ad and Play setup once per process, then ReInit. Replays call ReInit alone
 * to get a fresh Session and reset the ad counter.
 */
using UnityEngine;
using SolidSquare;

public static class Init
{
    static bool initialized = false;

    public static void Initialize()
    {
        if (initialized)
        {
            return;
        }

        AdMobInterstitial.Init();
        GooglePlayAccess.Init();

        ReInit();
        initialized = true;
    }

    public static void ReInit()
    {
        Only<Session>.The = new Session();
        Only<Session>.The.Start();
        Settings.LoadPrefs();

        Game.nextAd = 5;
    }
}
