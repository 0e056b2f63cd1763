/*
 * Shows the PNG material full-screen height. It computes the layout if needed, then places a quad
 * at the origin sized SSLayout.UH square.
 */
using UnityEngine;

public class PNGView : MonoBehaviour {

    public Material PNG;

	void Start()
    {
        if (!SSLayout.Ready)
        {
            SSLayout.Calculate (FindObjectOfType<Camera>());
        }

        GameObject image = Utility.CreateQuad (PNG);
        image.transform.position   = Vector3.zero;
        image.transform.localScale = new Vector3 (SSLayout.UH, SSLayout.UH);
	}
	
	void Update()
    {
	}
}
