/*
 * Runs an action after a scaled-time delay when started as a coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

public static class CoroutineExtensions
{
    public static IEnumerator DelayAction(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
}
