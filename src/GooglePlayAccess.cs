/*
 * Wraps Google Play Games access. Init activates the platform once. Authorize starts an
 * asynchronous sign-in whose callback stores the result. The authenticated property is true only
 * after both have succeeded.
 */
using UnityEngine;
using GooglePlayGames;

public static class GooglePlayAccess
{
    static bool started = false;
    static bool authorized = false;

    public static void Init()
    {
        if (started)
        {
            return;
        }
        PlayGamesPlatform.DebugLogEnabled = false;
        PlayGamesPlatform.Activate();
        started = true;
    }

    public static void Authorize()
    {
        if (!authorized)
        {
            // The callback runs later, so authenticated can stay false for a while after this
            // returns.
            Social.localUser.Authenticate((bool success) => {
                Debug.Log ("GooglePlayAccess.Authorize: "+success);
                authorized = success;
                return;
            });
        }
    }

    public static bool authenticated { get { return started && authorized; } }
}
