/*
 * Draws a vertical bar inside this object's transform from two colored quads. The start-colored
 * quad fills the remaining fraction from the bottom; the end-colored quad fills the elapsed part
 * from the top. Time advances only through UpdateBy. Set restarts the bar, and color changes reach
 * the materials on the next Update.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public Material material;
    public Color start, end;
    public float duration;

    private float soFar;

    private GameObject startGO, endGO;
    private bool changed = false;

    public float Duration { get { return duration; } }
    public float SoFar { get { return soFar; } }

    public Color Starting { get { return start; } set { start = value; changed = true; } }
    public Color Ending   { get { return end;   } set { end = value;   changed = true; } }


    void Start()
    {
        startGO = Utility.CreateQuad(material);
        startGO.renderer.material.color = start;
        endGO = Utility.CreateQuad(material);
        endGO.renderer.material.color = end;
    }

	// Update is called once per frame
	void Update ()
    {
	    // A zero duration leaves the quads as they are.
	    if (duration == 0)
        {
            return;
        }
        if (changed)
        {
            startGO.renderer.material.color = start;
            endGO.renderer.material.color   = end;
            changed = false;
        }

        // Example: duration 10 and soFar 2.5 give per 0.75, so the start quad covers the bottom
        // 75% and the end quad the top 25%.
        float per = 1 - Mathf.Min(soFar / duration, 1);
        float bottom = transform.position.y - transform.localScale.y / 2;
        float height = per * transform.localScale.y;
        startGO.transform.position   = new Vector3(transform.position.x, bottom + height / 2, transform.position.z);
        startGO.transform.localScale = new Vector3(transform.localScale.x, height);
        // Each quad is hidden once its share drops to zero.
        startGO.renderer.enabled = soFar < duration;

        float top = transform.position.y + transform.localScale.y / 2;
        height    = transform.localScale.y - startGO.transform.localScale.y;
        endGO.transform.position = new Vector3(transform.position.x, top - height / 2, transform.position.z);
        endGO.transform.localScale = new Vector3(transform.localScale.x, height);
        endGO.renderer.enabled = soFar > 0;
	}

    public void SetBoundingRect(Rect rect)
    {
        transform.position   = new Vector3(rect.x, rect.y);
        transform.localScale = new Vector3(rect.width, rect.height);
    }

    public void Set(float d, Color s, Color e)
    {
        start    = s;
        end      = e;
        duration = d;
        soFar    = 0;
        changed  = true;
    }

    public void Set(float d)
    {
        Set(d, start, end);
    }

    public void UpdateBy(float t)
    {
        soFar += t;
    }
}
