/*
 * Plays a repeating tune and keeps recolouring the result numbers while the base class handles the
 * rest of each frame. Start runs OverStart and finds the scene's Notes before Update uses them.
 * Update queues the twelve-note tune whenever its timer is back at zero. At each changeEvery
 * interval it picks new colours for the number displays, except those shown in white.
 */
using UnityEngine;

public class Victory : Over {
    const float songRepeat = 4;
    public float changeEvery;

    float soFar;

    Notes notes;
    float songDt;


	void Start () {
        Debug.Log("Victory.Start");
        base.OverStart();
        notes = GameObject.FindObjectOfType<Notes>();
	}
	
	void Update () {
        // songDt starts at 0, so the tune is queued on the first frame. It returns to 0 once it
        // passes songRepeat (4 s), so the tune is queued again about every 4 seconds.
        if (songDt <= 0) {
            notes.PlayMidiLater(66, 0.0f);
            notes.PlayMidiLater(78, 0.1f);
            notes.PlayMidiLater(90, 0.2f);

            notes.PlayMidiLater(61, 0.5f);
            notes.PlayMidiLater(73, 0.6f);
            notes.PlayMidiLater(85, 0.7f);

            notes.PlayMidiLater(63, 1.0f);
            notes.PlayMidiLater(75, 1.1f);
            notes.PlayMidiLater(87, 1.2f);

            notes.PlayMidiLater(68, 1.5f);
            notes.PlayMidiLater(80, 1.6f);
            notes.PlayMidiLater(92, 1.7f);

        }

        songDt += Time.deltaTime;
        if (songDt > songRepeat) {
            songDt = 0;
        }

        // Subtracting changeEvery instead of zeroing keeps the overshoot. With changeEvery 0.5 and
        // soFar 0.52, the next change comes after 0.48 s.
        soFar += Time.deltaTime;
        if (soFar > changeEvery) {
            RandomizeColor(of253);
            RandomizeNonBestColor(score);
            RandomizeColor(of30);
            RandomizeNonBestColor(boards);
            RandomizeColor(perfect);
            RandomizeColor(perfectOf30);
            RandomizeNonBestColor(perfectBoards);
            
            soFar -= changeEvery;
        }

        OverUpdate();
	}

    /// <summary>
    /// Picks uniformly from SSLayout.ColorChoices; the upper bound of Random.Range for ints is
    /// exclusive.
    /// </summary>
    Color RandomColor() {
        int n = Random.Range(0, SSLayout.ColorChoices.Length);
        return SSLayout.ColorChoices[n];
    }

    void RandomizeColor(GameObject go) {
        go.renderer.material.color = RandomColor();
    }

    void RandomizeColor(GameObject[] gos) {
        Utility.ChangeColor(RandomColor(), gos);
    }

    /// <summary>
    /// Only the first object's colour is checked. An array whose first digit is white keeps all its
    /// colours.
    /// </summary>
    void RandomizeNonBestColor(GameObject[] gos) {
        if (gos[0].renderer.material.color != Color.white) {
            RandomizeColor(gos);
        }
    }
}
