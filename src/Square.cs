/*
 * Holds a board square's row and column, both -1 until assigned.
 */
using UnityEngine;

public class Square : MonoBehaviour {
    public int row = -1;
    public int col = -1;
}
