/*
 * The achievements a session can earn, from one fixed table, best first, over the boards won (as
 * the result screen shows them) and the perfect boards. Also the bests kept from earlier games in
 * PlayerPrefs: a session beats one only when it is higher, and Mark keeps those it beats.
 */
using System.Collections.Generic;
using UnityEngine;
using SolidSquare;

public static class AllAchs {

    static readonly Ach[] all = {
        new Ach("boards30", "All 30 boards", 30, 0),
        new Ach("perfect10", "10 perfect boards", 0, 10),
        new Ach("boards20", "20 boards", 20, 0),
        new Ach("perfect5", "5 perfect boards", 0, 5),
        new Ach("boards10", "10 boards", 10, 0),
        new Ach("perfect1", "A perfect board", 0, 1)
    };

    public static List<Ach> Check(Session session) {
        return Utility.FilterArrayToList((Ach ach) => ach.EarnedBy(session.Board, session.NumberPerfect), all);
    }

    public static bool IsHighScore(Session session) {
        return session.Score > PlayerPrefs.GetInt("bestScore");
    }

    public static bool IsBestBoards(Session session) {
        return session.Board > PlayerPrefs.GetInt("bestBoards");
    }

    public static bool IsBestPerfect(Session session) {
        return session.NumberPerfect > PlayerPrefs.GetInt("bestPerfect");
    }

    public static void Mark(Session session) {
        if (IsHighScore(session)) {
            PlayerPrefs.SetInt("bestScore", session.Score);
        }
        if (IsBestBoards(session)) {
            PlayerPrefs.SetInt("bestBoards", session.Board);
        }
        if (IsBestPerfect(session)) {
            PlayerPrefs.SetInt("bestPerfect", session.NumberPerfect);
        }
        PlayerPrefs.Save();
    }

    public static List<Ach> NotSentTo(List<Ach> achs, Places place) {
        return Utility.FilterListToList((Ach ach) => !ach.WasSentTo(place), achs);
    }
}
