/*
 * Exercises the game's rules inside running scenes, using members inherited from Play: Start loads
 * a scene, Engine advances frames or seconds, Do and ClickSquare feed input, and Printed returns
 * the text output since its last call, so it is called once to clear before each checked action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules that play rests on, in the game's own classes.
public class RuleTests : Play {

    [Fact]
    public void DigitsCountFromTheLeftAndNumbersAreMadeOfThem() {
        // A zero still counts as one digit.
        Assert.Equal(new[] { 1, 1, 2, 3 }, new[] { 0, 9, 10, 253 }.Select(Utility.NumberDigits));
        // Index 0 is the leftmost digit, so 253 reads 2, 5, 3.
        Assert.Equal(new[] { 2, 5, 3 }, new[] { 0, 1, 2 }.Select(i => Utility.Digit(253, i)));
        GameObject[] number = Utility.CreateNumber(Color.red, 407);
        // There is one object per digit, in order.
        Assert.Equal("407", string.Concat(number.Select(go => go.GetComponent<SpriteRenderer>().sprite.name)));
        Assert.All(number, go => Assert.Equal(Color.red, go.renderer.material.color));
    }

    [Fact]
    public void ArrangersPlaceObjectsByTheirScales() {
        GameObject[] gos = Utility.ScaleMany(new Vector3(1, 2), Utility.CloneNTimes(new GameObject(), 3));
        // Each clone is 1 wide, so three with 0.5 gaps span 4; centred on 0 they run from -2,
        // giving centres -1.5, 0 and 1.5.
        Utility.ArrangeHCentered(new Vector3(0, 1), gos, 0.5f);
        Assert.Equal(new[] { -1.5f, 0, 1.5f }, gos.Select(go => go.transform.position.x));
        // The last right edge sits at 5, so the centres step back by 1.5 from 4.5.
        Utility.ArrangeHRight(new Vector3(5, 0), gos, 0.5f);
        Assert.Equal(new[] { 1.5f, 3, 4.5f }, gos.Select(go => go.transform.position.x));
        // With no gap, the 2-tall objects stack up from 0 and take their z from the anchor.
        Utility.ArrangeVUp(new Vector3(1, 0, -3), gos);
        Assert.Equal(new[] { 1f, 3, 5 }, gos.Select(go => go.transform.position.y));
        Assert.All(gos, go => Assert.Equal(-3, go.transform.position.z));
    }

    [Fact]
    public void NotesPlayEachQueuedNoteOnceWhenDueAndClampToTheLastClip() {
        Start("Settings");
        Notes notes = GameObject.FindObjectOfType<Notes>();
        Printed();
        // Index 40 is past the last clip, so it plays the last one.
        notes.PlayIndexLater(40, 0);
        notes.PlayIndexLater(0, 0.1f);
        // Two identical requests for the same time print one line.
        notes.PlayIndexLater(0, 0.1f);
        // One frame plays only the note that is due at once.
        Engine.Frame();
        Assert.Equal("clip: n92 volume 0.32\n", Printed());
        Engine.Run(0.2f);
        Assert.Equal("clip: n61 volume 0.32\n", Printed());
    }

    [Fact]
    public void SongsTakeTheSameNumberFromEachGroupAndBoardWonPlaysFromTheFirst() {
        Start("Game");
        Engine.Run(3);   // past the scene's 3 seconds between clips
        Songs songs = GameObject.FindObjectOfType<Songs>();
        Printed();
        songs.SetSong(4);
        songs.Next();
        songs.Next();
        songs.BoardWon(7);
        Engine.Frame();
        songs.Next();
        songs.Next();
        // Takes the clip name after 'clip:' from song lines only, so notes are ignored.
        IEnumerable<string> played = Printed().Split('\n').Where(l => l.StartsWith("clip: song")).Select(l => l.Split(' ')[1]);
        Assert.Equal(new[] { "song13", "song22", "song3", "song2", "song5" }, played);
    }

    // Board 2 ([1,2],[0,1]) won in the first bonus level, with the next board the one before an ad.
    [Theory]
    [InlineData("0,0 1,0 1,0 1,1", "level: Game\n", 4)]                    // perfect: no ad
    [InlineData("0,1 0,1 1,0", "level: AdMobInterstitial\n", 10)]          // good
    [InlineData("0,0 0,0 0,1 1,1 1,1", "level: AdMobInterstitial\n", 8)]   // neither
    public void NextAdComesLaterTheBetterTheBoardWasWon(string clicks, string level, int nextAd) {
        Session.Board = 1;
        Game.nextAd = 3;
        Start("Game");
        foreach (string click in clicks.Split(' ')) {
            // Characters 0 and 2 are read as the two numbers, so each must be a single digit.
            ClickSquare(click[0] - '0', click[2] - '0');
        }
        Do("click 10 10", "wait 0.5");
        Printed();
        Do("click 10 10");
        Assert.StartsWith(level, Printed());
        Assert.Equal(nextAd, Game.nextAd);
    }

    [Fact]
    public void AchievementsComeBestFirstAndBestsAndSentFlagsLastAcrossAReload() {
        Session.Board = 10;
        Session.Start();
        Session.WinNow();
        List<Ach> achs = AllAchs.Check(Session);
        Assert.Equal(new[] { "10 boards", "A perfect board" }, achs.Select(a => a.ToString()));
        Assert.True(AllAchs.IsHighScore(Session) && AllAchs.IsBestBoards(Session) && AllAchs.IsBestPerfect(Session));
        AllAchs.Mark(Session);
        // Only the second achievement is marked as sent, and only to Twitter.
        achs[1].MarkAsSent(Places.Twitter);

        // The checks below must hold after this reload from the prefs file.
        PlayerPrefs.Open("PlayerPrefs.txt");
        Assert.False(AllAchs.IsHighScore(Session) || AllAchs.IsBestBoards(Session) || AllAchs.IsBestPerfect(Session));
        Assert.Equal(new[] { achs[0] }, AllAchs.NotSentTo(achs, Places.Twitter));
        Assert.Equal(achs, AllAchs.NotSentTo(achs, Places.GooglePlay));
    }

    [Fact]
    public void SevenStarsOfTheLastColourFillTheColourColumn() {
        Session.Board = 15;
        Start("Game");
        Session.WinNow();
        Do("click 10 10");
        Rect column = SSLayout.ColorChangesRect();
        GameObject[] stars = Named("Star(Clone)").Where(s => s.transform.position.x == column.x).ToArray();
        Assert.Equal(7, stars.Length);
        // The stars' outer edges meet the column's edges within three decimals; the column's y is
        // its centre.
        Assert.Equal(column.y - column.height / 2, stars.Min(s => s.transform.position.y - s.transform.localScale.y / 2), 3);
        Assert.Equal(column.y + column.height / 2, stars.Max(s => s.transform.position.y + s.transform.localScale.y / 2), 3);
    }

    [Fact]
    public void ColourSegmentsAreAsTallAsTheirTicks() {
        Start("Game");
        ColorChanges colorChanges = GameObject.FindObjectOfType<ColorChanges>();
        Rect column = SSLayout.ColorChangesRect();
        float top = column.y + column.height / 2;
        // The first colour ends two thirds of the way down and the second at the bottom, so the
        // two fill the column.
        Assert.Equal(top - column.height * 2 / 3, colorChanges.BottomOfColor(0).y, 3);
        Assert.Equal(top - column.height, colorChanges.BottomOfColor(1).y, 3);
    }

    [Fact]
    public void CoroutineKeepsTheFirstValueYieldedAndEndsThere() {
        Start("Question");
        Question question = GameObject.FindObjectOfType<Question>();
        bool ranOn = false, waited = false;
        IEnumerator Routine() {
            yield return null;
            yield return new WaitForSeconds(0.1f);
            yield return true;
            ranOn = true;
        }
        Coroutine<bool> c = MonoBehaviorExt.StartCoroutine<bool>(question, Routine());
        IEnumerator Waiter() {
            yield return c.coroutine;
            waited = true;
        }
        question.StartCoroutine(Waiter());
        Engine.Run(0.05f);
        // At 0.05 seconds the routine is still in its 0.1-second wait.
        Assert.False(c.value || waited);
        Engine.Run(0.2f);
        Assert.True(c.value && waited);
        // The wrapper stops at the yielded true, so the code after it never runs.
        Assert.False(ranOn);
    }
}
