/*
 * The host: plays the part of the engine's player. It starts at "Splash" (or the scene named as
 * the first argument) and reads commands from standard input, one a line, until the input ends or
 * the game quits:
 *   click X Y | click NAME    a click at screen pixels (origin bottom left) or at an object's centre
 *   swipe X1 Y1 X2 Y2         one finger down, moved, up
 *   key NAME                  a key, such as Escape or S
 *   wait SECONDS              frames for that long
 *   pause | resume            the app paused or resumed
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

    public static void Main(string[] args) {
        Scenes.Register();
        Engine.Load(args.Length > 0 ? args[0] : "Splash");
        Engine.Frame();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
            Do(line);
        }
    }

    // Runs one command; an input takes a frame, and one more frame lets a scene it loaded start.
    public static void Do(string command) {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) {
            return;
        }
        switch (w[0]) {
            case "click":
                GameObject target = w.Length == 2 ? GameObject.Find(w[1]) : null;
                if (w.Length == 2 && target == null) {
                    Console.WriteLine("error: no object " + w[1]);
                    return;
                }
                Engine.Click(target != null ? ScreenPointOf(target) : new Vector3(Number(w[1]), Number(w[2])));
                break;
            case "swipe":
                Vector2 from = new Vector2(Number(w[1]), Number(w[2]));
                Vector2 to = new Vector2(Number(w[3]), Number(w[4]));
                Engine.Touch(new Touch { position = from, phase = TouchPhase.Began });
                Engine.Touch(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
                Engine.Touch(new Touch { position = to, phase = TouchPhase.Ended });
                break;
            case "key":
                Engine.Key(Enum.Parse<KeyCode>(w[1]));
                break;
            case "wait":
                Engine.Run(Number(w[1]));
                return;
            case "pause":
            case "resume":
                Engine.Pause(w[0] == "pause");
                return;
            default:
                Console.WriteLine("error: unknown command " + command);
                return;
        }
        Engine.Frame();
    }

    public static Vector3 ScreenPointOf(GameObject go) {
        return UnityEngine.Object.FindObjectOfType<Camera>().WorldToScreenPoint(go.transform.position);
    }

    static float Number(string s) {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
