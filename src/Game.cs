/*
 * Runs one play scene. Each frame it turns taps, drags or clicks into Touch calls on the squares
 * they hit. Once a board is done, it waits for a click and then loads the next board, the Victory
 * scene, or an AdMob interstitial first. Start calls SSLayout.Calculate before SSIStart. A
 * GameOver event from the session loads the GameOver scene, and OnDestroy removes that handler.
 */
using UnityEngine;
using System.Collections.Generic;
using SolidSquare;

public class Game : SSI
{
    /// <summary>
    /// Lets OnDestroy unsubscribe only if Start subscribed.
    /// </summary>
    private bool gameOverAdded;
    /// <summary>
    /// Time.time of the last BoardDone, used to ignore clicks for winInputIgnore seconds after it.
    /// </summary>
    private float wonTime;

    public float winInputIgnore = 0.5f;

    private Dictionary<int, Square> lastSquares = new Dictionary<int, Square>();

    /// <summary>
    /// Board count at which the next-board click decides on an ad. It is static, so it survives
    /// scene loads, and Init.ReInit resets it to 5.
    /// </summary>
    public static int nextAd = 5;

    void Start()
    {
        SSLayout.Calculate(FindObjectOfType<Camera>());

        SSIStart();
        // Settings stay hidden during play and come back in BoardDone.
        Utility.Disable(settings);

        TheSession.GameOver += GameOver;
        gameOverAdded = true;
    }

    void OnDestroy()
    {
        if (gameOverAdded)
        {
            TheSession.GameOver -= GameOver;
            gameOverAdded = false;
        }

        SSIOnDestroy();
    }

    void Update()
    {
        // While CheckSettings returns true, nothing else runs this frame.
        if (CheckSettings())
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            Utility.TakeScreenshot();
        }

        if (IsBoardDone)		// One board info showing
        {
            if (SSIUpdate())
            {
                return;
            }

            // Presses within winInputIgnore seconds (0.5 by default) of BoardDone are dropped, so
            // a press right at the finish does not also advance.
            if (IsBoardDone && Time.time - wonTime < winInputIgnore)
            {
                return;
            }

            if (IsBoardDone && Input.GetMouseButtonDown(0))   // Next board
            {
                // After a winning run the Victory scene loads; otherwise the current scene reloads
                // for the next board.
                string level = (TheSession.Victory) ? "Victory" : Application.loadedLevelName;
                // Ads are weighed only on the board just before nextAd. Example: with nextAd 5 and
                // Board 4, a perfect board loads directly and sets nextAd to 6. A good board shows
                // the interstitial and sets it to 12. Any other result shows it and sets it to 10.
                if (TheSession.Board + 1 == nextAd)
                {
                            if (TheSession.Victory || TheSession.WasPerfect)
                            {
                                nextAd++;
                                Application.LoadLevel(level);
                            }
                            else if (TheSession.WasGood)
                            {
                                AdMobInterstitial.nextLevel = level;
                                nextAd += 7;
                                Application.LoadLevel("AdMobInterstitial");
                            }
                            else
                            {
                                AdMobInterstitial.nextLevel = level;
                                nextAd += 5;
                                Application.LoadLevel("AdMobInterstitial");
                            }
                }
                else
                {
                    Application.LoadLevel(level);
                }
            }

            return;
        }

        if (!TheSession.Active)
        {
            return;
        }


        // Touches take priority; the mouse branch runs only when no finger is down.
        if (Input.touches.Length > 0)
        {
            foreach (Touch t in Input.touches)
            {
                // Dropping the entry means a later touch reusing this fingerId starts with no last
                // square.
                if (t.phase == TouchPhase.Canceled ||
                    t.phase == TouchPhase.Ended)
                {
                    lastSquares.Remove(t.fingerId);
                    continue;
                }

                if (t.phase == TouchPhase.Began)	// Touch down
                {
                    Square s = HitSquare(t.position);
                    if (s != null)
                    {
                        Touch(s.row, s.col);
                        lastSquares[t.fingerId] = s;
                    }
                    continue;
                }

                if (t.phase == TouchPhase.Stationary)
                {
                    continue;
                }

                // Touch is: Moved

                // find angle between begin and end, then find squares
                // from begin to end of 1/3 of a square apart

                Vector2 start =
                    new Vector2(t.position.x - t.deltaPosition.x,
                                t.position.y - t.deltaPosition.y);
                // The path since last frame is sampled nSteps + 1 times, three per board side.
                // With Sides 4 that is 13 points, l / 12 apart.
                float l = (start - t.position).magnitude;
                int nSteps = 3 * TheSession.Sides;
                float dl = l / nSteps;
                for (int i = 0; i <= nSteps; i++)
                {
                    float  d  = i * dl;
                    Vector2 xy = Vector2.MoveTowards(start, t.position, d);
                    Square s = HitSquare(xy);
                    if (s != null)
                    {
                        // A square is touched only if it differs from this finger's last one, so
                        // lingering in a square does not retouch it.
                        if (!lastSquares.ContainsKey(t.fingerId) || s != lastSquares[t.fingerId])
                        {
                            Touch(s.row, s.col);
                            lastSquares[t.fingerId] = s;
                        }
                    }
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            Square s = HitSquare(Input.mousePosition);
            if (s != null)
            {
                Touch(s.row, s.col);
            }
        }

        SSIUpdate();
    }

    Square HitSquare(Vector3 screenXYZ)
    {
        GameObject hit = Utility.Hit(cam, screenXYZ);
        if (hit == null)
        {
            return null;
        }
        // A hit on anything not tagged Square counts as a miss.
        return hit.tag == "Square" ? hit.GetComponent<Square>() : null;
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            TheSession.Pause();
        }
        else if (TheSession != null)
        {
            TheSession.Play();
        }
    }

    protected override void BoardDone()
    {
        base.BoardDone();

        // Opens the input-ignore window checked in Update.
        wonTime = Time.time;
        Utility.Enable(settings);
    }


    void GameOver()
    {
        Application.LoadLevel("GameOver");
    }
}
