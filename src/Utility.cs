/*
 * Static helpers that build digit sprites, lay out rows of objects, switch their rendering and 2D
 * hit-testing, hit-test screen points, and filter arrays or lists. Numbers go from CreateNumber
 * (digits via NumberDigits and Digit) through ScaleMany to one of the horizontal arrangers. Every
 * arranger uses HToRight, which treats each object's localScale.x as its width. Most methods
 * return the array or list they were given, so calls can be chained.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Utility {
    public delegate bool FilterFunc<T>(T t);

    static int shotN = 0;
    /// <summary>
    /// Filled the first time CreateDigit runs and reused afterwards; the sprite at index d is used
    /// for digit d.
    /// </summary>
    static Sprite[] numberSprites = null;

    public static GameObject CreateQuad(Material material) {
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad);
        go.renderer.material = material;
        go.collider.enabled = false;
        return go;
    }

    public static GameObject GameObjectFromSprite(Sprite s) {
        GameObject go = new GameObject();
        go.AddComponent<SpriteRenderer>();
        go.GetComponent<SpriteRenderer>().sprite = s;
        return go;
    }

    public static GameObject CreateDigit(int d) {
        if (numberSprites == null) {
            numberSprites = Resources.LoadAll<Sprite>("Numbers");
        }
        return GameObjectFromSprite(numberSprites[d]);
    }

    public static GameObject CreateDigit(Color c, int d) {
        GameObject go = CreateDigit(d);
        go.renderer.material.color = c;
        return go;
    }

    public static GameObject CreateDigit(Vector3 position, Vector3 scale, Color c, int d) {
        GameObject go = CreateDigit(c, d);
        go.transform.position = position;
        go.transform.localScale = scale;
        return go;
    }

    /// <summary>
    /// Zero and negative n give 1. For 253, Log10 is about 2.40, floored to 2, giving 3.
    /// </summary>
    public static int NumberDigits(int n) {
        return n > 0 ? 1 + (int)Mathf.Floor(Mathf.Log10(n)) : 1;
    }

    /// <summary>
    /// i counts from the leftmost digit. For Digit(253, 0), nDigits is 3, so n is divided twice to
    /// give 2, and 2 % 10 is 2.
    /// </summary>
    public static int Digit(int n, int i) {
        int nDigits = NumberDigits(n);
        for (int j = 0; j < nDigits - (i + 1); j++) {
            n /= 10;
        }
        return n % 10;
    }

    public static GameObject[] CreateNumber(Color c, int n) {
        int nDigits = NumberDigits(n);
        GameObject[] gos = new GameObject[nDigits];
        for (int d = 0; d < nDigits; d++) {
            gos[d] = CreateDigit(c, Digit(n, d));
        }
        return gos;
    }

    public static GameObject[] ShowNumber(Vector3 position, Vector3 scale, Color c, int n) {
        GameObject[] gos = CreateNumber(c, n);
        gos = ScaleMany(scale, gos);
        // The gap between digits is 3/64 of the digit scale: 0.75 for scale.x 16.
        float spacing = 3 * scale.x / 64;
        return ArrangeHCentered(position, gos, spacing);
    }

    public static GameObject[] ShowNumberLeft(Vector3 pos, Vector3 scale, Color c, int n) {
        GameObject[] gos = CreateNumber(c, n);
        gos = ScaleMany(scale, gos);
        float spacing = 3 * scale.x / 64;
        return ArrangeHLeft(pos, gos, spacing);
    }

    public static GameObject[] ShowNumberRight(Vector3 pos, Vector3 scale, Color c, int n) {
        GameObject[] gos = CreateNumber(c, n);
        gos = ScaleMany(scale, gos);
        float spacing = 3 * scale.x / 64;
        return ArrangeHRight(pos, gos, spacing);
    }
    /// <summary>
    /// A 2D raycast with zero direction only tests colliders at that point. Objects without a
    /// Collider2D, or with it disabled, are never returned.
    /// </summary>
    public static GameObject Hit(Camera camera, Vector3 screenXYZ) {
        Vector3 worldXYZ = camera.ScreenToWorldPoint(screenXYZ);
        RaycastHit2D hit = Physics2D.Raycast(worldXYZ, Vector2.zero);
        return (hit.collider == null) ? null : hit.collider.gameObject;
    }

    /// <summary>
    /// Turning off the 2D collider as well means a disabled object no longer shows up in Hit. The
    /// renderer is assumed to exist.
    /// </summary>
    public static GameObject SetEnabled(bool enable, GameObject go) {
        go.renderer.enabled = enable;
        if (go.collider2D != null) {
            go.collider2D.enabled = enable;
        }
        return go;
    }

    public static GameObject Enable(GameObject go) {
        return SetEnabled(true, go);
    }

    public static GameObject Disable(GameObject go) {
        return SetEnabled(false, go);
    }

    public static GameObject[] EnableMany(GameObject[] gos) {
        foreach (GameObject go in gos) {
            Enable(go);
        }
        return gos;
    }

    public static List<GameObject> EnableMany(List<GameObject> gos) {
        foreach (GameObject go in gos) {
            Enable(go);
        }
        return gos;
    }

    public static GameObject[] DisableMany(GameObject[] gos) {
        foreach (GameObject go in gos) {
            Disable(go);
        }
        return gos;
    }

    public static List<GameObject> DisableMany(List<GameObject> gos) {
        foreach (GameObject go in gos) {
            Disable(go);
        }
        return gos;
    }

    public static GameObject[] CloneNTimes(GameObject go, int n) {
        GameObject[] gos = new GameObject[n];
        for (int i = 0; i < n; i++) {
            gos[i] = MonoBehaviour.Instantiate(go) as GameObject;
        }
        return gos;
    }

    public static GameObject[] ScaleMany(Vector3 scale, GameObject[] gos) {
        foreach (GameObject go in gos) {
            go.transform.localScale = scale;
        }
        return gos;
    }

    public static GameObject[] ChangeColor(Color color, GameObject[] gos) {
        foreach (GameObject go in gos) {
            go.renderer.material.color = color;
        }
        return gos;
    }

    /// <summary>
    /// Tints the material colour grey at level to; UndimSprites sets it back to white.
    /// </summary>
    public static GameObject[] DimSprites(float to, GameObject[] gos) {
        return ChangeColor(new Color(to, to, to), gos);
    }

    public static GameObject[] UndimSprites(GameObject[] gos) {
        return ChangeColor(Color.white, gos);
    }

    /// <summary>
    /// Sums the scale values, not the rendered bounds, so these match the world size only for
    /// objects one unit wide or tall at scale 1.
    /// </summary>
    public static float WidthOf(GameObject[] gos) {
        float w = 0;
        foreach (GameObject go in gos) {
            w += go.transform.localScale.x;
        }
        return w;
    }

    public static float HeightOf(GameObject[] gos) {
        float h = 0;
        foreach (GameObject go in gos) {
            h += go.transform.localScale.y;
        }
        return h;
    }

    /// <summary>
    /// Places each object by its centre: it moves half a width, sets the position, moves the other
    /// half, then adds spacing. start is therefore the left edge of the first object.
    /// </summary>
    public static GameObject[] HToRight(Vector3 start, GameObject[] gos, float spacing) {
        float x = start.x;
        float y = start.y;
        float z = start.z;
        foreach (GameObject go in gos) {
            float half = go.transform.localScale.x / 2;
            x += half;
            go.transform.position = new Vector3(x, y, z);
            x += half;
            x += spacing;
        }
        return gos;
    }

    public static GameObject[] ArrangeHCentered(Vector3 center, GameObject[] gos, float spacing) {
        if (gos.Length == 0) {
            return gos;
        }
        // Total width is the sum of widths plus the gaps. Three objects of width 1 with spacing
        // 0.5 give w = 4, starting at center.x - 2, so the centres land at -1.5, 0 and 1.5 from
        // center.x.
        float w = Utility.WidthOf(gos) + (gos.Length - 1) * spacing;
        Vector3 start = new Vector3(center.x - w / 2, center.y, center.z);
        return HToRight(start, gos, spacing);
    }

    public static GameObject[] ArrangeHCentered(Vector3 center, GameObject[] gos) {
        return ArrangeHCentered(center, gos, 0);
    }

    /// <summary>
    /// Empty input is returned unchanged. Otherwise the start is moved left by the combined widths
    /// and gaps, so the last object ends at right.
    /// </summary>
    public static GameObject[] ArrangeHRight(Vector3 right, GameObject[] gos, float spacing) {
        if (gos.Length == 0) {
            return gos;
        } 
        float w = Utility.WidthOf(gos) + (gos.Length - 1) * spacing;
        Vector3 start = new Vector3(right.x - w, right.y, right.z);
        return HToRight(start, gos, spacing);
    }

    public static GameObject[] ArrangeHRight(Vector3 right, GameObject[] gos) {
        return ArrangeHRight(right, gos, 0);
    }

    public static GameObject[] ArrangeHLeft(Vector3 left, GameObject[] gos, float spacing) {
        if (gos.Length == 0) {
            return gos;
        }
        return HToRight(left, gos, spacing);
    }

    public static GameObject[] ArrangeHLeft(Vector3 left, GameObject[] gos) {
        return ArrangeHLeft(left, gos, 0);
    }


    public static GameObject[] ArrangeVUp(Vector3 bottom, GameObject[] gos) {
        if (gos.Length == 0) {
            return gos;
        }

        float x = bottom.x;
        float y = bottom.y;
        float z = bottom.z;
        foreach (GameObject go in gos) {
            float half = go.transform.localScale.y / 2;
            y += half;
            go.transform.position = new Vector3(x, y, z);
            y += half;
        }
        return gos;
    }

    /// <summary>
    /// The counter lives only in memory, so each run names its first file shot1.png again.
    /// </summary>
    public static void TakeScreenshot() {
        shotN++;
        Application.CaptureScreenshot("shot" + shotN + ".png");
    }

    /// <summary>
    /// The output starts with a newline and has tab-separated columns and one line per row, ending
    /// with a newline.
    /// </summary>
    public static string Array2DToString<T>(T[,] tss) {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine();
        int rows = tss.GetLength(0);
        int cols = tss.GetLength(1);
        for (int i = 0; i < rows; i++) {
            for (int j = 0; j < cols; j++) {
                sb.Append(tss[i, j]);
                if (j + 1 < cols) {
                    sb.Append('\t');
                }
            }
            sb.AppendLine();
        }
        return sb.ToString();
    }

    /// <summary>
    /// Builds a new list in the original order and leaves the input untouched. The ToArray variants
    /// copy that list.
    /// </summary>
    public static List<T> FilterArrayToList<T>(FilterFunc<T> f, T[] ts) {
        List<T> list = new List<T>();
        foreach (T t in ts) {
            if (f(t)) {
                list.Add(t);
            }
        }
        return list;
    }

    public static T[] FilterArrayToArray<T>(FilterFunc<T> f, T[] ts) {
        return FilterArrayToList(f, ts).ToArray();
    }

    public static List<T> FilterListToList<T>(FilterFunc<T> f, List<T> ts) {
        List<T> list = new List<T>();
        foreach (T t in ts) {
            if (f(t)) {
                list.Add(t);
            }
        }
        return list;
    }

    public static T[] FilterListToArray<T>(FilterFunc<T> f, List<T> ts) {
        return FilterListToList(f, ts).ToArray();
    }

    /// <summary>
    /// Only loads the named level; it does not quit the application.
    /// </summary>
    public static void Quit(string level) {
        Application.LoadLevel(level);
    }
}
