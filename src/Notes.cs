/*
 * Plays queued audio clips at scheduled DSP times. Callers pick a clip by index, or by a MIDI
 * number parsed from the clip name. Each Update call to Play fires every clip whose time has come.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class Notes : MonoBehaviour
{
    public AudioClip[] notes;

    private struct IT
    {
        public int index;
        public double time;
        public IT(int i, double t)
        {
            index = i;
            time = t;
        }
    }
    private Dictionary<int, int> byMidi = new Dictionary<int, int>();
    private Queue<IT> its = new Queue<IT>();

    void Start()
    {
        audio.volume = 0.8f;
        for (int i = 0; i < notes.Length; i++)
        {
            // Maps each clip's MIDI number to its array position, so the PlayMidi variants resolve
            // through this table.
            byMidi[Midi(notes[i].name)] = i;
        }
    }

    void Update()
    {
        Play();
    }

    public void Play()
    {
        while (its.Count > 0)
        {

            IT it = its.Peek();
            // Only the queue head is checked, so clips fire in the order queued, each once its
            // time is reached.
            if (it.time > AudioSettings.dspTime)
            {
                break;
            }
            audio.PlayOneShot(notes[it.index]);
            its.Dequeue();
        }
    }

    public int Length { get { return notes.Length; } }

    public void PlayIndexLater(int i, float dt)
    {
        // Indices past the end clamp to the last clip. An entry equal in both index and time to
        // one already queued is not added again.
        IT it = new IT(Math.Min(i, notes.Length - 1), AudioSettings.dspTime + dt);
        if (!its.Contains(it))
        {
            its.Enqueue(it);
        }
    }
    public void PlayIndex(int i) { PlayIndexLater(i, 0); }
    public void PlayMidi(int midi) { PlayIndex(byMidi[midi]); }
    /// <summary>
    /// The offset moves through clip positions, not MIDI numbers.
    /// </summary>
    public void PlayMidiOffset(int midi, int offset) { PlayIndex(byMidi[midi] + offset); }
    public void PlayMidiLater(int midi, float dt) { PlayIndexLater(byMidi[midi], dt); }
    public void PlayMidiOffsetLater(int midi, int offset, float dt) { PlayIndexLater(byMidi[midi] + offset, dt); }

    private static int Midi(string s)
    {
        // Everything after the first character of the name is read as the number, e.g. a
        // one-letter prefix followed by 60 gives 60.
        return Convert.ToInt16(s.Substring(1));
    }
}
