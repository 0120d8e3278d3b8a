/*
 * Runs a coroutine for code that has no MonoBehaviour of its own, on a lasting hidden host. The
 * coroutine runs at once up to its first yield.
 */
using UnityEngine;
using System.Collections;

public class StaticCoroutine : MonoBehaviour
{
    private static StaticCoroutine instance;

    public static void DoCoroutine(IEnumerator _routine)
    {
        if (instance == null)
        {
            GameObject go = new GameObject("~StaticCoroutine");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<StaticCoroutine>();
        }
        instance.StartCoroutine(_routine);
    }
}
