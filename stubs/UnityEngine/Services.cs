// Stand-in for the Unity engine's services: PlayerPrefs kept in a file, Resources loaded from the
// Resources folder beside the program, the local Social user, WWW's URL escaping, 2D hits on box
// colliders, and screenshots written as PNG files of what the camera sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using BigGustave;

namespace UnityEngine {
    // Read from the file on first use, written back on Save, so values last from one run to the next.
    public static class PlayerPrefs {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, string> prefs;

        // Where a host or a test keeps them; they are read again from there.
        public static void Open(string path) {
            file = path;
            prefs = null;
        }

        static Dictionary<string, string> Prefs {
            get {
                if (prefs == null) {
                    prefs = File.Exists(file)
                        ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(kv => kv[0], kv => kv[1])
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return HasKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0; }
        public static float GetFloat(string key) { return HasKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : 0; }
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        public static void Save() {
            File.WriteAllLines(file, Prefs.Select(kv => kv.Key + "=" + kv.Value));
        }
    }

    public static class Resources {
        // The sprites of a folder under Resources, ordered by file name.
        public static T[] LoadAll<T>(string path) where T : Object {
            string[] files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path));
            Array.Sort(files, StringComparer.Ordinal);
            return files.Select(f => (T)(Object)new Sprite { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public sealed class LocalUser {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback) {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social {
        public static readonly LocalUser localUser = new LocalUser();
        // Progress reported by achievement id, as the signed in user's.
        public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double value, Action<bool> callback) {
            if (localUser.authenticated) {
                progress[achievementID] = value;
            }
            callback(localUser.authenticated);
        }
    }

    public static class WWW {
        public static string EscapeURL(string s) {
            return WebUtility.UrlEncode(s);
        }
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        // With a zero direction: the enabled collider under the point that is nearest the camera.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (GameObject go in Engine.objects) {
                Collider2D c = go.collider2D;
                Vector3 p = go.transform.position, s = go.transform.localScale;
                if (c != null && c.enabled && Math.Abs(origin.x - p.x) <= Math.Abs(s.x) / 2
                    && Math.Abs(origin.y - p.y) <= Math.Abs(s.y) / 2 && p.z < nearest) {
                    hit.collider = c;
                    nearest = p.z;
                }
            }
            return hit;
        }
    }

    // Each enabled renderer is its rectangle in its material's colour and alpha, drawn far to near
    // over black.
    static class Screenshot {
        internal static void Write(string file) {
            Camera cam = Object.FindObjectOfType<Camera>();
            int w = cam.pixelWidth, h = cam.pixelHeight;
            float[,,] rgb = new float[w, h, 3];
            foreach (Renderer r in Engine.objects.Select(go => go.renderer).Where(r => r != null && r.enabled)
                                                 .OrderByDescending(r => r.transform.position.z)) {
                Vector3 p = r.transform.position, s = r.transform.localScale;
                Vector3 low = cam.WorldToScreenPoint(new Vector3(p.x - Math.Abs(s.x) / 2, p.y - Math.Abs(s.y) / 2));
                Vector3 high = cam.WorldToScreenPoint(new Vector3(p.x + Math.Abs(s.x) / 2, p.y + Math.Abs(s.y) / 2));
                Color c = r.color;
                for (int x = Math.Max(0, (int)Math.Round(low.x)); x < Math.Min(w, (int)Math.Round(high.x)); x++) {
                    for (int y = Math.Max(0, (int)Math.Round(low.y)); y < Math.Min(h, (int)Math.Round(high.y)); y++) {
                        rgb[x, y, 0] = c.r * c.a + rgb[x, y, 0] * (1 - c.a);
                        rgb[x, y, 1] = c.g * c.a + rgb[x, y, 1] * (1 - c.a);
                        rgb[x, y, 2] = c.b * c.a + rgb[x, y, 2] * (1 - c.a);
                    }
                }
            }
            PngBuilder png = PngBuilder.Create(w, h, false);
            for (int x = 0; x < w; x++) {
                for (int y = 0; y < h; y++) {
                    png.SetPixel(Byte(rgb[x, y, 0]), Byte(rgb[x, y, 1]), Byte(rgb[x, y, 2]), x, h - 1 - y);
                }
            }
            using (FileStream stream = File.Create(file)) {
                png.Save(stream);
            }
        }

        static byte Byte(float f) {
            return (byte)Math.Round(255 * Math.Clamp(f, 0, 1));
        }
    }
}
