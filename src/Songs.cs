/*
 * Plays up to three clips in sequence, one every `every` seconds of audio DSP time, from a clip
 * list split into three equal groups. SetSong and BoardWon fill the three slots in chosen with
 * clip indices; slots left at -1 stay silent. BoardWon also resets playback, so its first clip
 * plays on the next Update. Next moves to the following slot and plays it at once. Stop halts the
 * timed playback.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class Songs : MonoBehaviour {

    const int nSongs = 3;

    public AudioClip[] clips;
    public float every;

    int songIndex;
    double lastStart;
    bool stopped;
    int[] chosen = new int[nSongs];
    int nStartingNotes = 9;

    void Awake() {
        // Each group holds a third of the clips. With 27 clips, nStartingNotes is 9 and the groups
        // start at 0, 9 and 18.
        nStartingNotes = clips.Length / 3;
        UnsetChosen();
    }

    void Start() {
    }

	void Update () {
        if (stopped) {
            return;
        }
        if (lastStart + every <= AudioSettings.dspTime) {
            PlayClips();
        }
	}

    public void SetSong(int i) {
        // Takes the same position in each group. With 9 per group, SetSong(4) chooses clips 4, 13
        // and 22.
        int j = i % nStartingNotes;
        chosen[0] = j;
        chosen[1] = nStartingNotes + j;
        chosen[2] = 2 * nStartingNotes + j;
    }

    public void BoardWon(int i) {
        UnsetChosen();
        // All three picks come from the first group. With 9 per group, BoardWon(7) gives j = 1 + 7
        // % 5 = 3, choosing clips 3, 2 and 5.
        int j = 1 + i % (nStartingNotes - 4);
        chosen[0] = j;
        chosen[1] = j - 1;
        chosen[2] = j + 2;
        songIndex = 0;
        stopped = false;
        // A lastStart of 0 is always due on the next Update, so the first clip plays without
        // waiting.
        lastStart = 0;
    }

    public void Next() {
        songIndex++;
        PlayClips();
    }

    void PlayClips() {
        // Timing uses the audio clock's dspTime, not frame time.
        lastStart = AudioSettings.dspTime;
        int i = chosen[songIndex];
        if (i != -1) {
            audio.PlayOneShot(clips[i], 0.9f);
        }
    }

    public void Stop() {
        stopped = true;
    }

    void UnsetChosen() {
        for (int i = 0; i < nSongs; i++) {
            chosen[i] = -1;
        }
    }


}
