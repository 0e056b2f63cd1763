/*
 * Starts a coroutine on a behaviour so that the caller gets back the value it yields.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehaviorExt {
    public static Coroutine<T> StartCoroutine<T>(this MonoBehaviour behaviour, IEnumerator routine) {
        Coroutine<T> c = new Coroutine<T>();
        c.coroutine = behaviour.StartCoroutine(c.Run(routine));
        return c;
    }
}
