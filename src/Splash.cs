/*
 * Calls Init.Initialize or, when initialize is false, Init.ReInit at start, then loads nextScene
 * on the first click or touch.
 */
using UnityEngine;

public class Splash : MonoBehaviour {

    public string nextScene;
    public bool initialize = true;

    public Splash() {
    }
        
    void Start() {
        if (initialize) {  
            Init.Initialize();
        }
        else {
            Init.ReInit();
        }
    }
        
    void Update() {
        if (Input.GetMouseButtonDown(0)) {
            Application.LoadLevel(nextScene);
        }
    }

}
