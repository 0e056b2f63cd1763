/*
 * Fades the material's alpha linearly from its original value toward low over seconds, then snaps
 * back and repeats. At 0.6 s of 1.2, alpha is halfway.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{
    public float seconds = 1.2f;
    public float low     = 0.6f;

    private Color orig;
    private float soFar;

    void Start()
    {
        orig = renderer.material.color;
    }

    void Update()
    {
        soFar += Time.deltaTime;
        if (soFar >= seconds)
        {
            renderer.material.color = orig;
            soFar = 0;
        }
        else
        {
            float p = (soFar / seconds);
            Color pulsed = new Color(orig.r, orig.g, orig.b, Mathf.Lerp(orig.a, low, p));
            renderer.material.color = pulsed;
        }
    }
}
