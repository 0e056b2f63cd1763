/*
 * Shows and edits the mute state and master volume, applies them to AudioListener.volume, and
 * stores them in PlayerPrefs. The static muted and volume stay in memory across scene loads, so
 * the values survive without another read. Start loads prefs, finds the scene objects, shows the
 * icon for the current state and draws the volume bar. Every click on a collider applies the
 * settings at once and plays a note. Prefs are written to storage only when leaving through Escape
 * or the back button.
 */
using UnityEngine;

public class Settings : MonoBehaviour {

    /// <summary>
    /// Scene to return to; the opening scene must set it before loading Settings.
    /// </summary>
    static public string BackTo;
    public int lowNote = 61;
    public int nNotes = 10;

    Camera cam;
    GameObject mute;
    GameObject notMute;
    GameObject levelLow;
    GameObject levelHigh;
    GameObject level;
    GameObject levelBackground;
    GameObject back;
    Notes notes;
    /// <summary>
    /// 1 means muted, 0 means sound on; stored as an int under the key "muted".
    /// </summary>
    static int muted = 0;
    static float volume = 0.4f;

    int noteOffset;

    void Start() {
        LoadPrefs();

        cam = GameObject.FindObjectOfType<Camera>();
        notes = GameObject.FindObjectOfType<Notes>();
        mute = GameObject.Find("Mute");
        notMute = GameObject.Find("Speaker");
        levelLow = GameObject.Find("LevelMarkerLow");
        levelHigh = GameObject.Find("LevelMarkerHigh");
        level = GameObject.Find("Level");
        levelBackground = GameObject.Find("LevelBackground");
        back = GameObject.Find("Back");

        // With sound on, the mute icon is hidden and the speaker shows. When muted, the speaker is
        // hidden and the mute icon shows.
        Utility.Disable(muted == 0 ? mute : notMute);
        Color c = new Color(0.2f, 0.2f, 0.2f);
        levelLow.renderer.material.color = c;
        levelHigh.renderer.material.color = c;
        level.renderer.material.color = Color.gray;
        levelBackground.renderer.material.color = c;

        ShowVolume();
    }

	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SavePrefs();
            Application.LoadLevel(BackTo);
        }

        if (Input.GetMouseButtonDown(0)) {
            GameObject hit = Utility.Hit(cam, Input.mousePosition);
            if (hit == null) {
                return;
            }

            // Clicking the visible mute icon unmutes; clicking the speaker mutes.
            if (hit == mute) {
                Utility.Enable(notMute);
                Utility.Disable(mute);
                muted = 0;
            } else if (hit == notMute) {
                Utility.Disable(notMute);
                Utility.Enable(mute);
                muted = 1;
            } else if (hit == levelLow) {
                volume = 0f;
                ShowVolume();
            } else if (hit == levelHigh) {
                volume = 1f;
                ShowVolume();

            } else if (hit == levelBackground) {
                // Volume is the click's fraction across the bar. A bar centred at 0 with width 4
                // has its left edge at -2, so a click at x = 1 gives 3/4 = 0.75.
                float x = cam.ScreenToWorldPoint(Input.mousePosition).x;
                float left = levelBackground.transform.position.x;
                float length = levelBackground.transform.localScale.x;
                left -= length / 2;
                volume = (x - left) / length;
                ShowVolume();
            }
            else if (hit == back) {
                SavePrefs();
                Application.LoadLevel(BackTo);
                return;
            }
            // Any hit other than back reaches here, even on an unlisted object, so the change
            // applies immediately and a note confirms the tap.
            MakePrefsSo();

            notes.PlayMidiOffset(lowNote, noteOffset);
            noteOffset = (noteOffset + 1) % nNotes;
        }
    }

    /// <summary>
    /// Sizes the level bar to volume times the background width and keeps it left-aligned. For a
    /// background at x 0 with width 4 and volume 0.75, the bar is 3 wide and centred at -0.5, so
    /// both left edges sit at -2.
    /// </summary>
    void ShowVolume() {
        Vector3 backPos = levelBackground.transform.position;
        Vector3 backScale = levelBackground.transform.localScale;
        Vector3 levelPos = level.transform.position;
        float x = volume * backScale.x;
        Vector3 newScale = new Vector3(
            x,
            backScale.y,
            backScale.z);
        Vector3 newPos = new Vector3(
            backPos.x - (backScale.x - newScale.x) / 2, 
            levelPos.y,
            levelPos.z);
        level.transform.localScale = newScale;
        level.transform.position = newPos;
    }

    static void SavePrefs() {
        PlayerPrefs.SetInt("muted", muted);
        PlayerPrefs.SetFloat("volume", volume);
        PlayerPrefs.Save();
    }

    static public void LoadPrefs() {
        // Both values are read only when "muted" exists; SavePrefs always writes the two together.
        // Otherwise the in-memory defaults stay.
        if (PlayerPrefs.HasKey("muted")) {
            muted = PlayerPrefs.GetInt("muted");
            volume = PlayerPrefs.GetFloat("volume");
        }
        MakePrefsSo();
    }

    static void MakePrefsSo() {
        // Muting sets the listener to 0 and leaves volume alone, so unmuting brings back the
        // earlier level.
        AudioListener.volume = muted == 1 ? 0.0f : volume;
    }

}
