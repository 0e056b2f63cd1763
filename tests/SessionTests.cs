/*
 * Drives Session directly, without scenes: each test builds a session at a board, calls Touch,
 * Tick, WinNow, Pause or Play, and checks colours, ticks, scores and events.
 */
using SolidSquare;
using Xunit;

// SolidSquare.Session as a library: its colour changes, scoring, bonus levels and events.
public class SessionTests {

    // Board 2 ([1,2],[0,1]; colours last 60, 40 and 20 ticks) never comes to one colour by itself.
    static Session Board(int board) {
        // Board is set before Start so the session starts at that board.
        Session session = new Session();
        session.Board = board;
        session.Start();
        return session;
    }

    [Fact]
    public void TouchesAndTicksMoveSquaresToTheirNextColour() {
        Session session = Board(1);
        // Square (1,0) starts at colour 0, so a touch moves it to 1, which lasts 40 ticks.
        session.Touch(1, 0);
        Assert.Equal(1, session.ColorAt(1, 0));
        Assert.Equal(40, session.TicksLeftAt(1, 0));
        for (int i = 0; i < 19; i++) {
            session.Tick();
        }
        // Square (0,1) is colour 2, which lasts 20 ticks: the 20th tick wraps it to 0 with 60
        // ticks, and the clock drops from 180 to 160.
        Assert.Equal(2, session.ColorAt(0, 1));
        session.Tick();
        Assert.Equal(0, session.ColorAt(0, 1));
        Assert.Equal(60, session.TicksLeftAt(0, 1));
        Assert.Equal(160, session.TicksLeft);
    }

    [Fact]
    public void WonBoardScoresBaseSpeedAndColourAndRaisesBoardDone() {
        Session session = Board(0);
        int done = 0;
        session.BoardDone += () => done++;
        session.Touch(0, 0);
        session.Touch(1, 0);
        Assert.Equal(1, done);
        // The score is 1 + 2 + 1 = 4; the board number then advances and the session waits between
        // boards.
        Assert.Equal(1, session.LastBaseScoreChange);
        Assert.Equal(2, session.LastSpeedScoreChange);
        Assert.Equal(1, session.LastColorScoreChange);
        Assert.Equal(4, session.Score);
        Assert.True(session.WasPerfect);
        Assert.Equal(1, session.NumberPerfect);
        Assert.Equal(1, session.Board);
        Assert.True(session.Between);
    }

    [Fact]
    public void PerfectTakesTheLastColourAndGoodTheOneBefore() {
        Session good = Board(0);
        good.Touch(0, 1);
        good.Touch(1, 1);
        Assert.False(good.WasPerfect);
        Assert.True(good.WasGood);
        Assert.Equal(0, good.NumberPerfect);

        Session neither = Board(1);
        // (0,0) and (1,1) go 1, 2, 0 and (0,1) goes from 2 to 0, so every square ends on colour 0,
        // which is neither the last colour nor the one before it.
        foreach ((int row, int col) in new[] { (0, 0), (0, 0), (0, 1), (1, 1), (1, 1) }) {
            neither.Touch(row, col);
        }
        Assert.Equal(0, neither.ColorAt(0, 0));
        Assert.Equal(2, neither.Board);
        Assert.False(neither.WasGood);

        Session slow = Board(1);
        for (int i = 0; i < 60; i++) {
            slow.Tick();
        }
        slow.WinNow();
        Assert.Equal(1, slow.LastSpeedScoreChange);
        Assert.False(slow.WasPerfect);
        Assert.False(slow.WasGood);
    }

    [Fact]
    public void BonusLevelsStepDownUntilTimeOutRaisesGameOver() {
        Session session = Board(1);
        int over = 0;
        session.GameOver += () => over++;
        int[] levels = new int[181];
        for (int i = 0; i < 180; i++) {
            // Reading before each tick makes levels[i] the level after i ticks: it drops every 60
            // ticks and reaches 0 at 180.
            levels[i] = session.TickBonusLevel();
            session.Tick();
        }
        levels[180] = session.TickBonusLevel();
        Assert.Equal(new[] { 3, 3, 2, 2, 1, 1, 0 }, new[] { levels[0], levels[59], levels[60], levels[119], levels[120], levels[179], levels[180] });
        Assert.Equal(1, over);
        Assert.True(session.Done);
        Assert.False(session.Victory);
    }

    [Fact]
    public void OnlyTheThirtiethBoardIsAVictory() {
        Session session = Board(28);
        session.WinNow();
        Assert.False(session.Victory);
        // WinNow leaves the session between boards, so Start is needed before the thirtieth board.
        session.Start();
        session.WinNow();
        Assert.True(session.Victory);
        Assert.True(session.Done);
        Assert.Equal(30, session.Board);
    }

    [Fact]
    public void TicksAndTouchesAreIgnoredWhilePausedOrBetweenBoards() {
        Session session = Board(1);
        session.Pause();
        session.Tick();
        session.Touch(0, 0);
        // This board's clock starts at 180 ticks, so the paused tick changed nothing.
        Assert.Equal(180, session.TicksLeft);
        Assert.Equal(1, session.ColorAt(0, 0));
        Assert.False(session.Active);
        session.Play();
        session.Tick();
        Assert.Equal(179, session.TicksLeft);
        session.WinNow();
        // After a win the session is between boards, so this tick is ignored too.
        session.Tick();
        Assert.Equal(179, session.TicksLeft);
    }
}
