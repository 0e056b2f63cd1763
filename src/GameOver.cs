/*
 * Game-over scene. Start runs the shared OverStart setup, colors the object named X red and finds
 * Notes. The first Update queues four notes over 3.75 seconds, then every frame defers to
 * OverUpdate.
 */
using UnityEngine;

public class GameOver : Over
{
    Notes notes;
    bool notesPlayed;


    void Start()
    {
        OverStart();

        GameObject X = GameObject.Find("X");
        X.renderer.material.color = Color.red;

        notes = FindObjectOfType<Notes>();
    }

    void Update()
    {
        if (!notesPlayed)
        {
            notes.PlayIndexLater(4, 0f);
            notes.PlayIndexLater(3, 1f);
            notes.PlayIndexLater(1, 2.25f);
            notes.PlayIndexLater(0, 3.75f);
            notesPlayed = true;
        }

        OverUpdate();
    }
}
