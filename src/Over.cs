/*
 * Base class for end-of-run scenes. OverStart must run first: it fills session, achs and the
 * button fields that OverUpdate reads. Setup lays out the scores, a centered row of earned badges,
 * and share buttons for each place that has unsent achievements. Share data sits in three lockstep
 * arrays. actions has two objects per place: a new send icon at 2i and the place's button at 2i+1.
 * onClicks and toSend hold that place's handler and achievement list at i.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SolidSquare;

public class Over : MonoBehaviour
{
    /// <summary>
    /// Countdown for Google Play sign-in polling; with 0.3 s waits this allows about 3.3 s.
    /// </summary>
    private const int LoginTries = 12;

    public GameObject sendProto;
    public GameObject checkProto;

    private List<Ach> achs;

    protected Camera sceneCamera;
    private Session session;

    protected GameObject of253;
    protected GameObject[] score;
    protected GameObject of30;
    protected GameObject[] boards;
    protected GameObject perfect;
    protected GameObject perfectOf30;
    protected GameObject[] perfectBoards;
    protected GameObject again;
    protected GameObject quit;
    protected GameObject tutorial;

    GameObject[] badges;

    delegate IEnumerator OnClickFn(List<Ach> toSend);
    OnClickFn[] onClicks = new OnClickFn[0];
    GameObject[] actions = new GameObject[0];
    List<Ach>[] toSend = new List<Ach>[0];


    protected virtual int Boards()
    {
        // A victorious run counts as 30 boards.
        return session.Victory ? 30 : session.Board;
    }
    
    protected void OverStart()
    {
        sceneCamera = FindObjectOfType<Camera>();
        if (!SSLayout.Ready)
        {
            SSLayout.Calculate(sceneCamera);
        }

        Init.Initialize();
        session = Only<Session>.The;
        achs = AllAchs.Check(Only<Session>.The);

        StartScores();
        StartBadgesRow();
        StartShareRow();

        again = GameObject.Find("FinalButtons/Again");
        quit = GameObject.Find("FinalButtons/Quit");
        tutorial = GameObject.Find("FinalButtons/QMark");
    }

    private void StartBadgesRow()
    {
        if (achs.Count == 0)
        {
            return;
        }

        GameObject row = GameObject.Find("BadgeRow");

        badges = new GameObject[achs.Count];
        for (int i = 0; i < achs.Count; i++)
        {
            badges[i] = achs[i].ToGameObject ();
        }

        const float split = 1;
        const float space = 0.5f;

        // Badges are 1 unit wide with 0.5-unit gaps, so N badges need N + 0.5(N + 1) units. They
        // shrink by u only if that exceeds the screen width. Example: 3 badges need 5 units; with
        // W 4, u is 0.8.
        float N = achs.Count;
        float width = N * split + (N + 1) * space;
        float u = (SSLayout.W >= width) ? 1 : (SSLayout.W / (split * N + (N + 1) * space));

        Vector3 xyz = new Vector3(u, u);
        badges = Utility.ScaleMany(xyz, badges);

        Utility.ArrangeHCentered(row.transform.position, badges, (split * u) / 2);
    }

    private void StartShareRow()
    {
        GameObject row = GameObject.Find("ShareRow");

        // Google Play goes first, so it is place 0 whenever it has something to send.
        AddAction(Places.GooglePlay, "ShareRow/GooglePlay", OnClickGooglePlay);

        Utility.Disable(GameObject.Find("ShareRow/GameCenter"));
        Utility.Disable(GameObject.Find("ShareRow/Facebook"));

        AddAction(Places.Twitter, "ShareRow/Twitter", OnClickTwitter);

        // Returning here also keeps n at least 1 for the divisor below.
        if (actions.Length == 0)
        {
            return;
        }

        // Each pair uses two units and pairs are one unit apart, so n pairs need 3n - 1 units
        // within 6/7 of the width. Example: W 7 and 2 pairs give u 1.2, capped to 1 with usage 5,
        // placing objects at x -2, -1, 1, 2.
        float usage = 6 * SSLayout.W / 7;
        int n = actions.Length / 2;
        float u  = usage / (2 * n + (n - 1));

        if (u > 1)
        {
            u = 1;
            usage = 2 * n + (n - 1);
        }

        Vector3 xyz = new Vector3(u, u);
        float x = u/2 + (-usage/2);

        for (int i = 0; i < n; i++)
        {
            GameObject action = actions[2 * i];
            action.transform.localScale = xyz;
            action.transform.position   = new Vector3(x, row.transform.position.y);
            x += u;

            action = actions[2 * i + 1];
            action.transform.localScale = xyz;
            action.transform.position   = new Vector3(x, row.transform.position.y);
            x += 2*u;
        }
    }

    private void StartScores()
    {
        of253  = GameObject.Find("Scores/Of253");
        float s = of253.transform.localScale.y;
        // Each number is right-aligned two label heights left of its label, white for a best
        // result and gray otherwise. The score digits are doubled in size and raised half a
        // height.
        float x = of253.transform.position.x - 2 * s;
        Vector3 xyz = new Vector3(x, of253.transform.position.y + s / 2, -0.5f);
        Vector3 uvw = new Vector3(2*s, 2*s);
        Color color = AllAchs.IsHighScore(session) ? Color.white : Color.gray;
        score  = Utility.ShowNumberRight(xyz, uvw, color, session.Score);

        of30  = GameObject.Find("Scores/Of30");
        s = of30.transform.localScale.y;
        x = of30.transform.position.x - 2 * s;
        xyz = new Vector3(x, of30.transform.position.y, -0.5f);
        uvw = new Vector3(s, s);
        color = AllAchs.IsBestBoards(session) ? Color.white : Color.gray;
        boards = Utility.ShowNumberRight(xyz, uvw, color, Boards());

        perfect = GameObject.Find("Scores/Smile");

        perfectOf30  = GameObject.Find("Scores/PerfectOf100");
        s = perfectOf30.transform.localScale.y;
        x = perfectOf30.transform.position.x - 2 * s;
        xyz = new Vector3(x, perfectOf30.transform.position.y, -0.5f);
        uvw = new Vector3(s, s);
        color = AllAchs.IsBestPerfect(session) ? Color.white : Color.gray;
        perfectBoards = Utility.ShowNumberRight(xyz, uvw, color, session.NumberPerfect);
    }

    protected void OverUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Finish();
            return;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Utility.TakeScreenshot();
        }

        if (Input.GetMouseButtonDown(0))
        {
            GameObject hit = Utility.Hit(sceneCamera, Input.mousePosition);
            if (hit == quit)
            {
                Finish();
                return;
            }
            // Both paths start a fresh session first; only a replay without victory goes through
            // the interstitial.
            if (hit == again)
            {
                if (session.Victory)
                {
                    Init.ReInit();
                    Application.LoadLevel("Game");
                }
                else
                {
                    Init.ReInit();
                    AdMobInterstitial.nextLevel = "Game";
                    Application.LoadLevel("AdMobInterstitial");
                }
                return;
            }
            for (int i = 0; i < actions.Length; i++)
            {
                if (hit == actions[i])
                {
                    // Either object of a pair maps to place i / 2.
                    StartCoroutine(ShareActionClicked(i/2));
                } 
            }
        }
    }

    /// <summary>
    /// While a place's handler runs, the share objects are dimmed and the final buttons disabled.
    /// The send icon becomes a check only if the handler's result is true.
    /// </summary>
    IEnumerator ShareActionClicked(int i)
    {
        Utility.DimSprites(0.6f, actions);
        Utility.Disable(again);
        Utility.Disable(quit);
        Utility.Disable(tutorial);

        // One frame passes so the dimming shows before the handler starts.
        yield return null;
        Coroutine<bool> fnr = MonoBehaviorExt.StartCoroutine<bool>(this, onClicks[i](toSend[i]));
        yield return fnr.coroutine;

        if (fnr.value)
        {
            SentAction(i);
        }

        Utility.UndimSprites(actions);
        Utility.Enable(again);
        Utility.Enable(quit);
        Utility.Enable(tutorial);
    }

    void AddAction(Places place, string targetName, OnClickFn fn)
    {
        GameObject target = GameObject.Find(targetName);
        List<Ach> notSent = AllAchs.NotSentTo(achs, place);
        // A place with nothing to send gets no slot and its button is disabled, so array indices
        // cover only shareable places.
        if (notSent.Count == 0)
        {
            Utility.Disable(target);
            return;
        }

        // All three arrays grow together: actions.Length stays twice onClicks.Length and
        // toSend.Length.
        List<Ach>[] newToSend = new List<Ach>[toSend.Length + 1];
        System.Array.Copy(toSend, newToSend, toSend.Length);
        newToSend[toSend.Length] = notSent;
        toSend = newToSend;
        
        int        i       = actions.Length;
        GameObject[] bigger    = new GameObject[i + 2];
        System.Array.Copy(actions, bigger, i);
        bigger[i] = Instantiate(sendProto) as GameObject;
        bigger[i+1] = target;
        actions   = bigger;
        
        OnClickFn[] biggerOnClicks = new OnClickFn[onClicks.Length + 1];
        System.Array.Copy(onClicks, biggerOnClicks, onClicks.Length);
        biggerOnClicks[onClicks.Length] = fn;
        onClicks = biggerOnClicks;
    }

    IEnumerator OnClickGooglePlay (List<Ach> toSend)
    {
        if (!GooglePlayAccess.authenticated) 
        {
            GooglePlayAccess.Authorize ();
            int triesLeft = LoginTries;
            while (!GooglePlayAccess.authenticated) 
            {
                // triesLeft is decremented before the test, so false is yielded after 11 waits.
                if ((--triesLeft) == 0) 
                {
                    yield return false;
                }
                else
                {
                    yield return new WaitForSeconds (0.3f);
                }
            }
        }
            
        // Each achievement is reported, then one frame later its Special runs for Google Play,
        // with 0.4 s between achievements.
        foreach (Ach ach in toSend) 
        {
            ach.GooglePlay();
            yield return null;
            ach.Special(Places.GooglePlay);
            yield return new WaitForSeconds(0.4f);
        }
        yield return true;
    }

    IEnumerator OnClickTwitter(List<Ach> toSend)
    {
        // Only the first listed achievement goes into the tweet text, but all of them are marked
        // sent.
        Ach best = toSend[0];
        Application.OpenURL (
	        "http://twitter.com/intent/tweet?text=" + 
	        WWW.EscapeURL("SolidSquare Achievement: " + best + "\n\n") + 
	        "&via=" + WWW.EscapeURL("SolidSquareApp") +
	        "&hashtags=" + WWW.EscapeURL("achievement, solidsquare") +
	        "&url=" + WWW.EscapeURL("http://www.gamehouse.example/games/SolidSquare/"));

        yield return new WaitForSeconds(0.1f);
        best.Special(Places.Twitter);
        yield return null;
        foreach (Ach ach in toSend)
        {
            ach.MarkAsSent(Places.Twitter);
        }

        yield return true;
    }

    void SentAction(int i)
    {
        GameObject nuCheck = Instantiate (checkProto) as GameObject;
        // The check takes the send icon's position, scale and slot in actions, so later dimming
        // and undimming act on it.
        nuCheck.transform.position   = actions [2 * i].transform.position;
        nuCheck.transform.localScale = actions [2 * i].transform.localScale;
        nuCheck.renderer.material.color = Color.green;
        Destroy(actions [2 * i]);
        actions [2 * i] = nuCheck;
    }

    void Finish()
    {
        // Calls AllAchs.Mark before leaving through the interstitial with next level "quit".
        AllAchs.Mark (Only<Session>.The);
        AdMobInterstitial.nextLevel = "quit";
        Application.LoadLevel("AdMobInterstitial");
    }
}
