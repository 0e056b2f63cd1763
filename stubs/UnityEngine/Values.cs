// Stand-in for the Unity engine's value types and maths: vectors, colours, rectangles, rotations,
// Mathf and Random, with only the members the game calls.
using System;

namespace UnityEngine {
    /// <summary>
    /// Vector2 has no comment.
    /// </summary>
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta) {
            Vector2 d = target - current;
            float m = d.magnitude;
            if (m <= maxDistanceDelta || m == 0) {
                return target;
            }
            return new Vector2(current.x + d.x / m * maxDistanceDelta, current.y + d.y / m * maxDistanceDelta);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y);
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
    }

    public struct Quaternion {
        /// <summary>
        /// This identity has no components, whereas Unity's Quaternion.identity is (0, 0, 0, 1);
        /// the stub carries no rotation at all.
        /// </summary>
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    // x and y as the game uses them: the centre.
    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color : IEquatable<Color> {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color green { get { return new Color(0, 1, 0); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color cyan { get { return new Color(0, 1, 1); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }

        /// <summary>
        /// The comparison is exact, through Equals, whereas Unity's == counts colours within a tiny
        /// distance of each other as equal.
        /// </summary>
        public static bool operator ==(Color p, Color q) {
            return p.Equals(q);
        }

        public static bool operator !=(Color p, Color q) {
            return !p.Equals(q);
        }

        public bool Equals(Color o) {
            return r == o.r && g == o.g && b == o.b && a == o.a;
        }

        public override bool Equals(object o) {
            return o is Color && Equals((Color)o);
        }

        public override int GetHashCode() {
            return HashCode.Combine(r, g, b, a);
        }
    }

    public static class Mathf {
        public static float Min(float a, float b) { return Math.Min(a, b); }
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static float Log10(float f) { return (float)Math.Log10(f); }
        public static float Clamp01(float t) { return Math.Clamp(t, 0, 1); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        // max is exclusive.
        public static int Range(int min, int max) {
            // System.Random.Next throws when min is greater than max, whereas Unity's Range
            // accepts the bounds in either order without throwing.
            return random.Next(min, max);
        }
    }
}
