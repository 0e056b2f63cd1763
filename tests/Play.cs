/*
 * Base class for the play tests: it sets up engine state per test and gives helpers that find
 * objects, read the captured output and turn board squares into screen points for clicks. Tests
 * run one at a time because the console, the current directory and the engine's objects are shared
 * by the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SolidSquare;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays in a folder of its own, with PlayerPrefs of its own, the sound at its defaults
// and a new session, and reads what the game printed.
public abstract class Play : IDisposable {
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();
    /// <summary>
    /// A new temporary folder is made for every test instance and is left on disk after Dispose.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected Play() {
        Scenes.Register();
        // From here, relative files such as PlayerPrefs.txt and the shot*.png screenshots land in
        // this test's folder.
        Directory.SetCurrentDirectory(folder);
        // This drops any prefs cached by an earlier test, so they are read again from this
        // folder's file, which starts out absent.
        PlayerPrefs.Open("PlayerPrefs.txt");
        PlayerPrefs.SetInt("muted", 0);
        PlayerPrefs.SetFloat("volume", 0.4f);
        Init.Initialize();
        Init.ReInit();
        // The console is redirected last, so anything printed while setting up is not captured by
        // Printed.
        Console.SetOut(printed);
    }

    public void Dispose() {
        // Only the console is restored; the current directory still points at this test's folder.
        Console.SetOut(console);
    }

    protected static Session Session { get { return Only<Session>.The; } }

    protected static void Start(string scene) {
        Engine.Load(scene);
        Engine.Frame();
    }

    // A scene of the test's own making.
    protected static void Build(Action build) {
        // This replaces any scene an earlier call stored under "Test".
        Engine.Scenes["Test"] = build;
        Start("Test");
    }

    protected static void Do(params string[] commands) {
        foreach (string command in commands) {
            Program.Do(command);
        }
    }

    // What the game printed since the last call.
    protected string Printed() {
        string s = printed.ToString();
        // Clearing the builder makes the next call return only what was printed after this one.
        printed.GetStringBuilder().Clear();
        return s;
    }

    protected static GameObject Find(string path) {
        return GameObject.Find(path);
    }

    protected static IEnumerable<GameObject> Named(string name) {
        return Engine.objects.Where(go => go.name == name);
    }

    // The digits shown in this colour, as the sprites' names.
    protected static string Digits(Color color) {
        return string.Concat(Engine.objects.Select(go => go.GetComponent<SpriteRenderer>())
                                           .Where(r => r != null && r.sprite.name.Length == 1 && r.material.color == color).Select(r => r.sprite.name));
    }

    protected static Vector3 ScreenOfSquare(int row, int col) {
        Rect r = SSLayout.LLSquareRect(Session.Sides);
        // The rect's x and y are the lower-left square's centre, and each further column or row
        // adds a size plus the spacer; with x = -2, width 1.5 and spacer 0.25, column 1 is at
        // -0.25.
        Vector3 world = new Vector3(r.x + col * (r.width + SSLayout.SqrSpacer), r.y + row * (r.height + SSLayout.SqrSpacer));
        return GameObject.FindObjectOfType<Camera>().WorldToScreenPoint(world);
    }

    protected static Color ColorOfSquare(int row, int col) {
        return Utility.Hit(GameObject.FindObjectOfType<Camera>(), ScreenOfSquare(row, col)).renderer.material.color;
    }

    protected static void ClickSquare(int row, int col, int times = 1) {
        Vector3 p = ScreenOfSquare(row, col);
        for (int i = 0; i < times; i++) {
            // Invariant formatting keeps a '.' decimal point in the command whatever the machine's
            // culture is.
            Do(FormattableString.Invariant($"click {p.x} {p.y}"));
        }
    }
}
