/*
 * Coroutine helpers.
 */
using UnityEngine;
using System.Collections;

public static class CoroutineUtil
{
    /// <summary>
    /// Waits in real time, unaffected by Time.timeScale (slow motion or a paused game).
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float _time)
    {
        float start = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup < start + _time)
        {
            yield return null;
        }
    }
}
