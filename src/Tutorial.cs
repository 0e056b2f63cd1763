/*
 * Cycles through instruction panels one at a time, playing a rising tone as each appears. Start
 * collects the panels in order, hides them all and shows the first. Update checks Escape and
 * clicks before the timer, so a click can leave the scene first. AdvancePhase hides the current
 * panel, wraps the index and shows the next. Panels change every timePerInstruction seconds or
 * when the arrow is clicked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {

    public float timePerInstruction = 1;
    public int lowNote = 61;
    public int nNotes = 5;

    Camera cam;
    List<GameObject> phases;
    /// <summary>
    /// -1 means no panel is shown yet, so the first AdvancePhase hides nothing and shows index 0.
    /// </summary>
    int phase = -1;
    GameObject arrow;
    GameObject play;
    GameObject settings;
    Notes notes;

    int noteOffset;
    float elapsed;

	void Start () {
        Init.Initialize();
        cam = GameObject.FindObjectOfType<Camera>();
        notes = GameObject.FindObjectOfType<Notes>();

        arrow = GameObject.Find("Arrow");
        play = GameObject.Find("Play");
        settings = GameObject.Find("Gear");

        phases = new List<GameObject>();
        phases.Add(GameObject.Find("Instructions/All"));
        phases.Add(GameObject.Find("Instructions/TurnsBlack"));
        phases.Add(GameObject.Find("Instructions/Touch"));
        phases.Add(GameObject.Find("Instructions/SqrChange"));
        phases.Add(GameObject.Find("Instructions/Tutorial"));
        phases.Add(GameObject.Find("Instructions/Settings"));
        phases.Add(GameObject.Find("Instructions/Start"));
        phases.Add(GameObject.Find("Instructions/BoardNumber"));
        phases.Add(GameObject.Find("Instructions/NumberOfBoards"));
        phases.Add(GameObject.Find("Instructions/YourScore"));
        phases.Add(GameObject.Find("Instructions/Colors"));
        phases.Add(GameObject.Find("Instructions/HarderColors"));
        phases.Add(GameObject.Find("Instructions/Faster"));

        // All panels are hidden first so that only the one AdvancePhase enables is visible.
        Utility.DisableMany(phases);
        AdvancePhase();
	}

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Utility.Quit("Pause");
            return;
        }
        else if (Input.GetKeyDown(KeyCode.S)) {
            Utility.TakeScreenshot();
        }

        if (Input.GetMouseButtonDown(0)) {
            GameObject hit = Utility.Hit(cam, Input.mousePosition);
            if (hit == arrow) {
                AdvancePhase();
                return;
            }
            else if (hit == play) {
                Application.LoadLevel("Game");
                return;
            } 
            else if (hit == settings) {
                // Tells Settings which scene to reload when the player leaves it.
                Settings.BackTo = Application.loadedLevelName;
                Application.LoadLevel("Settings");
                return;
            }
        }

        // The timer is reset inside AdvancePhase, so clicking the arrow also restarts the
        // countdown.
        elapsed += Time.deltaTime;
        if (elapsed >= timePerInstruction) {
            AdvancePhase();
        }
	}

    void AdvancePhase() {
        elapsed = 0;

        if (phase < phases.Count && phase >= 0) {
            Utility.Disable(phases[phase]);
        }
        phase++;
        if (phase == phases.Count) {
            phase = 0;
        }

        Utility.Enable(phases[phase]);

        // noteOffset goes 0 to nNotes-1 and wraps. With the defaults, the tones step up from note
        // 61 through five offsets and then repeat.
        notes.PlayMidiOffset(lowNote, noteOffset);
        noteOffset = (noteOffset + 1) % nNotes;
    }
}
