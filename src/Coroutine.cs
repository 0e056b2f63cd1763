/*
 * A coroutine that hands back a value: the first T that its routine yields is kept in value and
 * ends the routine there. Its other yields (null, WaitForSeconds) pass through to the engine.
 * Yield on coroutine to wait until it is over.
 */
using System.Collections;
using UnityEngine;

public class Coroutine<T> {
    public Coroutine coroutine;
    public T value;

    public IEnumerator Run(IEnumerator routine) {
        while (routine.MoveNext()) {
            if (routine.Current is T) {
                value = (T)routine.Current;
                yield break;
            }
            yield return routine.Current;
        }
    }
}
