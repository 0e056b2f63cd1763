/*
 * Loads the Tutorial scene when a mouse press lands on this object, hit-tested through the scene
 * camera.
 */
using UnityEngine;

public class GoToTutorial : MonoBehaviour
{
    private Camera cam;

    void Start()
    {
        cam = FindObjectOfType<Camera>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            GameObject hit = Utility.Hit(cam, Input.mousePosition);
            if (hit == this.gameObject)
            {
                Application.LoadLevel("Tutorial");
            }
        }
    }
}
