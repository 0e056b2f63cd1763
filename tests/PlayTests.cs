/*
 * Each test loads a scene with Start, drives it with Do commands, and checks what the game printed
 * ("level:", "clip:", "ad:", "url:", "quit" lines), which renderers are shown, the Session and the
 * saved PlayerPrefs. Sound lines come out at 0.32 volume, which is 0.8 times the 0.4 that Play
 * stores; song lines come out at 0.36.
 */
using System;
using System.IO;
using System.Linq;
using BigGustave;
using GooglePlayGames;
using SolidSquare;
using UnityEngine;
using Xunit;

// What a player does, one test each, played through the example's scenes.
public class PlayTests : Play {

    [Fact]
    public void TutorialCyclesPanelsWithRisingNotesAndLeadsOn() {
        Start("Tutorial");
        Assert.True(Find("Instructions/All").renderer.enabled);
        Assert.False(Find("Instructions/TurnsBlack").renderer.enabled);
        // After 1.1 seconds the tutorial has moved to its second panel, with a second note.
        Do("wait 1.1");
        Assert.True(Find("Instructions/TurnsBlack").renderer.enabled);
        Do("click Arrow");
        Assert.True(Find("Instructions/Touch").renderer.enabled);
        Assert.False(Find("Instructions/TurnsBlack").renderer.enabled);
        // Key S writes one screenshot. Back returns to the tutorial's first panel, which is why
        // n61 is heard again. Escape then leads to Pause.
        Do("key S", "click Gear", "click Back", "key Escape");
        Assert.Single(Directory.GetFiles(folder, "shot*.png"));
        Assert.Equal("level: Tutorial\nclip: n61 volume 0.32\nclip: n62 volume 0.32\nclip: n63 volume 0.32\n"
                     + "level: Settings\nlevel: Tutorial\nclip: n61 volume 0.32\nlevel: Pause\n", Printed());
        Start("Tutorial");
        Do("click Play");
        Assert.Contains("level: Game\n", Printed());
    }

    [Fact]
    public void ClickedSquaresChangeAndOneColourWinsTheBoard() {
        Start("Game");
        Do("key S");
        // The board starts with blue at (0, 0) and yellow at (0, 1). Color.yellow's (1, 0.92,
        // 0.016) rounds to (255, 235, 4) in the PNG.
        Png shot = Png.Open(Directory.GetFiles(folder, "shot*.png").Single());
        Assert.Equal((0, 0, 255), PixelAt(shot, ScreenOfSquare(0, 0)));
        Assert.Equal((255, 235, 4), PixelAt(shot, ScreenOfSquare(0, 1)));
        // This discards the output so far, so that only the click's note is checked next.
        Printed();

        // Here a click turns blue into yellow, and clicking (1, 0) as well makes the whole
        // two-by-two board yellow, so Solid shows in yellow.
        ClickSquare(0, 0);
        Assert.Equal(Color.yellow, ColorOfSquare(0, 0));
        Assert.Equal("clip: n64 volume 0.32\n", Printed());
        Assert.False(Find("Solid").renderer.enabled);
        ClickSquare(1, 0);
        Assert.True(Find("Solid").renderer.enabled);
        Assert.Equal(Color.yellow, Find("Solid").renderer.material.color);

        // The height is changed after Load but before the frame, so the scene lays itself out for
        // a 640 wide by 960 high screen.
        Engine.Load("Game");   // on a portrait screen the time bar stays inside it
        Camera camera = GameObject.FindObjectOfType<Camera>();
        camera.pixelHeight = 960;
        Engine.Frame();
        Transform timeLeft = Find("TimeLeft").transform;
        // The bar's right edge is its centre plus half its width.
        float right = timeLeft.position.x + timeLeft.localScale.x / 2;
        Assert.InRange(camera.WorldToScreenPoint(new Vector3(right, 0)).x, 0, 640);
    }

    static (int, int, int) PixelAt(Png png, Vector3 screen) {
        // The screen's y grows upward, but PNG rows count down from the top, so the row is
        // flipped.
        Pixel p = png.GetPixel((int)screen.x, png.Height - 1 - (int)screen.y);
        return (p.R, p.G, p.B);
    }

    [Fact]
    public void SquaresCycleOnTheClock() {
        Start("Game");
        Assert.Equal(Color.yellow, ColorOfSquare(1, 1));
        // Square (1, 1) changes between 5.9 and 6.1 seconds, and the board is solid after that
        // change.
        Do("wait 5.9");
        Assert.Equal(Color.yellow, ColorOfSquare(1, 1));
        Do("wait 0.2");
        Assert.Equal(Color.blue, ColorOfSquare(1, 1));
        Assert.True(Find("Solid").renderer.enabled);
    }

    [Fact]
    public void SwipeChangesEachSquareItCrossesOnce() {
        Start("Game");
        Vector3 from = ScreenOfSquare(0, 0), to = ScreenOfSquare(0, 1);
        // The swipe runs from the centre of (0, 0) to the centre of (0, 1). Only those two squares
        // change, each once, and row 1 keeps its colours.
        Do(FormattableString.Invariant($"swipe {from.x} {from.y} {to.x} {to.y}"));
        Assert.Equal(Color.yellow, ColorOfSquare(0, 0));
        Assert.Equal(Color.blue, ColorOfSquare(0, 1));
        Assert.Equal(Color.blue, ColorOfSquare(1, 0));
        Assert.Equal(Color.yellow, ColorOfSquare(1, 1));
    }

    [Fact]
    public void WonBoardShowsStarsScoreAndNumberThenTheNextBoard() {
        Start("Game");
        Printed();
        ClickSquare(0, 0);
        ClickSquare(1, 0);
        Assert.Equal(2, Named("Star(Clone)").Count(s => s.renderer.enabled));   // the score's and the first
        // The point (10, 10) is a click near the screen's lower-left corner, used to step the win
        // display on.
        Do("click 10 10");
        Assert.Equal(5, Named("Star(Clone)").Count(s => s.renderer.enabled));
        Assert.True(Named("Heart(Clone)").Single().renderer.enabled);
        Assert.Equal("14", Digits(Color.white));

        // After 0.3 seconds the next note has played but no level has loaded; the next level needs
        // the further 0.2 seconds and a click.
        Do("click 10 10", "wait 0.3");
        string heard = Printed();
        Assert.Contains("clip: n66 volume 0.32", heard);
        Assert.DoesNotContain("level:", heard);
        Do("wait 0.2", "click 10 10");
        Assert.Contains("level: Game", Printed());
        Assert.Equal("42", Digits(Color.white));
    }

    [Fact]
    public void TimeBarStepsThroughBonusLevelsWithSongsUntilGameOver() {
        // The board is set before Start, so the scene is built for board 1.
        Session.Board = 1;
        Start("Game");
        ProgressBar timeLeft = Find("TimeLeft").GetComponent<ProgressBar>();
        Assert.Equal(Color.green, timeLeft.Starting);
        // The bar steps every 9 seconds, from green to yellow to red, each step with its own song,
        // and the next step ends the game.
        Do("wait 9.1");
        Assert.Equal(Color.yellow, timeLeft.Starting);
        Assert.Contains("clip: song10 volume 0.36", Printed());
        Do("wait 9");
        Assert.Equal(Color.red, timeLeft.Starting);
        Assert.Contains("clip: song19 volume 0.36", Printed());
        Do("wait 9");
        Assert.Contains("level: GameOver", Printed());
    }

    [Fact]
    public void PausingTheAppStopsTheClock() {
        Session.Board = 1;
        Start("Game");
        Do("pause", "wait 2");
        // While paused, 2 seconds pass without the 180 ticks going down.
        Assert.Equal(180, Session.TicksLeft);
        Do("resume", "wait 1");
        Assert.True(Session.TicksLeft < 180);
    }

    [Fact]
    public void SettingsApplyAtOnceAndAreKeptOnTheWayBack() {
        Start("Tutorial");
        Do("click Gear");
        Printed();
        // Each click plays the next note. Speaker and LevelMarkerLow play at volume 0,
        // LevelMarkerHigh at 0.8, and the click at (384, 320) at 0.6, which is 0.8 times the 0.75
        // volume it sets.
        Do("click Speaker", "click Mute", "click LevelMarkerLow", "click LevelMarkerHigh", "click 384 320");
        Assert.Equal("clip: n61 volume 0\nclip: n62 volume 0.32\nclip: n63 volume 0\nclip: n64 volume 0.8\n"
                     + "clip: n65 volume 0.6\n", Printed());
        Assert.Equal(3, Find("Level").transform.localScale.x, 3);
        Do("key Escape");
        Assert.StartsWith("level: Tutorial", Printed());
        // Reopening reads the file again, so these values are the ones that were saved, not the
        // ones in memory.
        PlayerPrefs.Open("PlayerPrefs.txt");
        Assert.Equal(0.75f, PlayerPrefs.GetFloat("volume"), 3);
        Assert.Equal(0, PlayerPrefs.GetInt("muted"));
    }

    [Fact]
    public void GameOverShowsTheResultAndAgainStartsANewGameAfterAnAd() {
        // The win is made before Start, so the result screen shows it.
        Session.WinNow();
        Start("GameOver");
        Assert.Equal(Color.red, Find("X").renderer.material.color);
        Assert.Equal("411", Digits(Color.white));
        Assert.Contains("perfect1", Named("New Game Object").Select(go => go.GetComponent<SpriteRenderer>().sprite.name));
        Do("wait 4");
        // In the 4 seconds, four notes play in falling order.
        Assert.Equal("level: GameOver\nclip: n65 volume 0.32\nclip: n64 volume 0.32\nclip: n62 volume 0.32\nclip: n61 volume 0.32\n", Printed());
        Session played = Session;
        Do("click FinalButtons/Again");
        // Again goes through the interstitial, which shows and reloads its ad before a fresh
        // Session starts at board 0.
        Assert.Equal("level: AdMobInterstitial\nad: shown SolidSquareInterstitial\nad: loaded SolidSquareInterstitial\nlevel: Game\n", Printed());
        Assert.NotSame(played, Session);
        Assert.Equal(0, Session.Board);
    }

    [Fact]
    public void QuitKeepsTheBestsThenQuitsAfterAnAd() {
        Session.WinNow();
        Start("GameOver");
        Do("click FinalButtons/Quit");
        Assert.EndsWith("level: AdMobInterstitial\nad: shown SolidSquareInterstitial\nad: loaded SolidSquareInterstitial\nquit\n", Printed());
        Assert.True(Engine.HasQuit);
        PlayerPrefs.Open("PlayerPrefs.txt");
        Assert.Equal(4, PlayerPrefs.GetInt("bestScore"));
        // After ReInit, the same win shows no white digits, whereas the first result screen for a
        // win shows 411.
        Init.ReInit();
        Session.WinNow();
        Start("GameOver");
        Assert.Equal("", Digits(Color.white));
    }

    [Fact]
    public void GooglePlayShareReportsWhatWasNotSentAndChecksIt() {
        Session.WinNow();
        Start("GameOver");
        Vector3 send = Find("ShareRow/GooglePlay").transform.position;
        Do("click ShareRow/GooglePlay", "wait 1");
        Assert.NotNull(PlayGamesPlatform.Instance);
        // The stub's Social user always authenticates, so the report of 100 is recorded under
        // perfect1.
        Assert.Equal(100, Social.progress["perfect1"]);
        Assert.Empty(AllAchs.NotSentTo(AllAchs.Check(Session), Places.GooglePlay));
        // The check mark is placed one unit to the left of the button that sent it.
        Assert.Equal(send.x - 1, Named("Check(Clone)").Single().transform.position.x, 3);
    }

    [Fact]
    public void TwitterShareTweetsTheBestAndItsButtonIsGoneNextTime() {
        Session.WinNow();
        Start("GameOver");
        Do("click ShareRow/Twitter", "wait 0.5");
        Assert.Contains("url: http://twitter.com/intent/tweet?text=SolidSquare+Achievement%3A+A+perfect+board%0A%0A&via=SolidSquareApp&hashtags=", Printed());
        Assert.Single(Named("Check(Clone)"));
        // On the next result screen only the Twitter button is hidden; Google Play still has the
        // achievement to receive.
        Start("GameOver");
        Assert.False(Find("ShareRow/Twitter").renderer.enabled);
        Assert.True(Find("ShareRow/GooglePlay").renderer.enabled);
    }

    [Fact]
    public void ThirtiethBoardLeadsToVictoryWithItsTuneAndColours() {
        // Boards count from 0, as the new session's board 0 shows, so 29 is the thirtieth board.
        Session.Board = 29;
        Start("Game");
        Session.WinNow();
        Do("click 10 10", "wait 0.5", "click 10 10");
        Assert.Contains("level: Victory\nlog: Victory.Start\n", Printed());
        Assert.Equal("14301", Digits(Color.white));
        Assert.Equal(Color.white, Find("Scores/Of253").renderer.material.color);
        Do("wait 2");
        Assert.Contains("clip: n66 volume 0.32\nclip: n78 volume 0.32\nclip: n90 volume 0.32\nclip: n61", Printed());
        // After the tune, the colour is no longer white but one of the layout's choices.
        Assert.Contains(Find("Scores/Of253").renderer.material.color, SSLayout.ColorChoices);
    }

    [Fact]
    public void QuestionIsTheResultScreenAloneAndItsQuestionMarkOpensTheTutorial() {
        Start("Question");
        Assert.Equal("000", Digits(Color.gray));
        Do("click FinalButtons/QMark");
        Assert.EndsWith("level: Tutorial\nclip: n61 volume 0.32\n", Printed());
    }

    [Fact]
    public void InterstitialShowsTheAdThenGoesToTheNextLevelOrQuits() {
        // The next level is a static field, so it must be set before Start; the value "quit" makes
        // the game quit instead of loading a level.
        AdMobInterstitial.nextLevel = "Tutorial";
        Start("AdMobInterstitial");
        Assert.StartsWith("level: AdMobInterstitial\nad: shown SolidSquareInterstitial\nad: loaded SolidSquareInterstitial\nlevel: Tutorial\n", Printed());
        AdMobInterstitial.nextLevel = "quit";
        Start("AdMobInterstitial");
        Assert.EndsWith("quit\n", Printed());
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void PauseStartsANewSessionShowsItsPictureAndAClickPlays() {
        Session before = Session;
        Start("Pause");
        Assert.NotSame(before, Session);
        // The picture's quad is exactly SSLayout.UH wide.
        Assert.Equal(SSLayout.UH, Named("Quad").Single().transform.localScale.x);
        Do("click 10 10");
        Assert.Contains("level: Game\n", Printed());
    }
}
