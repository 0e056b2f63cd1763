// Stand-in for the Google Play Games multiplayer types that the game's delegates name; the game
// makes no invitations or matches.
namespace GooglePlayGames.BasicApi.Multiplayer {
    public sealed class Invitation {
    }

    public sealed class TurnBasedMatch {
    }
}
