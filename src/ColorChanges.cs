/*
 * Shows the board's colours as one column of segments, colour 0 at the top and the last colour at
 * the bottom, each as tall as its share of the ticks of a colour cycle. BottomOfColor gives the
 * bottom centre of a colour's segment, where that colour's stars start.
 */
using UnityEngine;

public class ColorChanges : MonoBehaviour {

    public Material material;

    Color[] colors;
    float[] bottoms;

    public void SetBoundingRect(Rect rect) {
        transform.position = new Vector3(rect.x, rect.y);
        transform.localScale = new Vector3(rect.width, rect.height);
    }

    public void SetColors(Color[] colors) {
        this.colors = colors;
    }

    public void SetTicksPerColor(int[] ticks) {
        int total = 0;
        foreach (int t in ticks) {
            total += t;
        }
        Vector3 center = transform.position;
        Vector3 size = transform.localScale;
        float top = center.y + size.y / 2;
        bottoms = new float[ticks.Length];
        for (int i = 0; i < ticks.Length; i++) {
            float height = size.y * ticks[i] / total;
            GameObject segment = Utility.CreateQuad(material);
            segment.renderer.material.color = colors[i];
            segment.transform.position = new Vector3(center.x, top - height / 2, center.z);
            segment.transform.localScale = new Vector3(size.x, height);
            top -= height;
            bottoms[i] = top;
        }
    }

    public Vector3 BottomOfColor(int color) {
        return new Vector3(transform.position.x, bottoms[color], transform.position.z);
    }
}
