// Stand-in for the Google Play Games sign-in service: activating it makes the platform; signing in
// and reporting achievements go through UnityEngine.Social's local user.
namespace GooglePlayGames {
    public sealed class PlayGamesPlatform {
        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; }

        public static PlayGamesPlatform Activate() {
            Instance = Instance ?? new PlayGamesPlatform();
            return Instance;
        }
    }
}
