/*
 * Runs the base class's start and per-frame logic with nothing added.
 */
using UnityEngine;

public class Question : Over {
	void Start () {
        OverStart();
	}
	
	void Update () {
        OverUpdate();
	}
}
