/*
 * Extensions of engine types.
 */
using UnityEngine;
using System.Collections;

public static class ExtensionMethods
{
    /// <summary>
    /// Plays a legacy animation clip and finishes when it has played.
    /// </summary>
    public static IEnumerator Play(this Animation _animation, string _clipName)
    {
        _animation.Play(_clipName);

        while (_animation.IsPlaying(_clipName))
        {
            yield return null;
        }
    }
}
