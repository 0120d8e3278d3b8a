/*
 * Stand-in for iTweenPath, the component of iTween's path editor. It is a component in the scene
 * that holds a named path: pathName, and nodes in world space. GetPath and GetPathReversed return
 * the nodes of the enabled path with that name. They return null, and write a log line, when no
 * object in the scene holds one.
 */
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    private static readonly List<iTweenPath> paths = new List<iTweenPath>();

    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    void OnEnable()
    {
        if (!paths.Contains(this)) paths.Add(this);
    }

    void OnDisable()
    {
        paths.Remove(this);
    }

    void OnDestroy()
    {
        paths.Remove(this);
    }

    public static Vector3[] GetPath(string requestedName)
    {
        paths.RemoveAll(p => p == null);
        iTweenPath path = paths.Find(p => p.pathName == requestedName);
        if (path == null)
        {
            Debug.Log("iTweenPath: no path named " + requestedName + " in the scene.");
            return null;
        }
        return path.nodes.ToArray();
    }

    public static Vector3[] GetPathReversed(string requestedName)
    {
        Vector3[] nodes = GetPath(requestedName);
        if (nodes != null) System.Array.Reverse(nodes);
        return nodes;
    }
}
