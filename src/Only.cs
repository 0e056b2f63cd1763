/*
 * Holds one shared instance per type T, read and replaced through The.
 */
using UnityEngine;

public static class Only<T> where T : class
{
    private static T only;
    public static T The { get { return only; } set { only = value; } }
}
