/*
 * Stand-in for the iTween tweening plug-in (iTween, iTween.EaseType), with only the calls and
 * Hash keys the game's scripts pass. Each MoveTo or LookTo adds an iTween component to the object.
 * The component runs in the engine's frames on its simulated time and destroys itself when done,
 * so a tween on a destroyed object stops. A new tween replaces a running one of the same call on
 * that object.
 * MoveTo goes over "time" along "path", a smooth (Catmull-Rom) curve from where the object stands
 * through the nodes. Without a path it goes to "position" (a Vector3 or a Transform) or to
 * "x"/"y"/"z". It moves localPosition when "islocal" is true. With "looktarget", the object also
 * turns to face that Transform over "looktime". LookTo does only the turn, also over "looktime".
 * Both honour "delay" and "easetype"; without an easetype the ease is an exponential ease-out.
 */
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutQuad
    }

    private bool isMove;
    private Hashtable args;
    private float time, lookTime, delay, elapsed;
    private bool hasEase, started, isLocal;
    private EaseType ease;
    private Transform lookTarget;
    private Vector3[] curve;
    private Vector3 from, to;
    private Quaternion startRotation;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash needs key and value pairs.");
            return table;
        }
        for (int i = 0; i < args.Length; i += 2) table.Add(args[i], args[i + 1]);
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (args.ContainsKey("path") && (args["path"] == null || ((Vector3[])args["path"]).Length == 0))
        {
            Debug.LogWarning("iTween: MoveTo has no path to follow.");
            return;
        }
        Launch(target, args, true);
    }

    public static void LookTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    private static void Launch(GameObject target, Hashtable args, bool isMove)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.isMove != isMove) continue;
            running.enabled = false;
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.isMove = isMove;
        tween.args = args;
        tween.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween.lookTarget = args["looktarget"] as Transform;
        tween.lookTime = Number(args, "looktime", 0f);
        tween.time = isMove ? Number(args, "time", 1f) : tween.lookTime;
        tween.delay = Number(args, "delay", 0f);
        tween.hasEase = args.ContainsKey("easetype");
        if (tween.hasEase) tween.ease = (EaseType)args["easetype"];
    }

    private static float Number(Hashtable args, string key, float byDefault)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : byDefault;
    }

    private Vector3 Position
    {
        get { return isLocal ? transform.localPosition : transform.position; }
        set
        {
            if (isLocal) transform.localPosition = value;
            else transform.position = value;
        }
    }

    private void Begin()
    {
        startRotation = transform.rotation;
        if (!isMove) return;
        from = Position;
        if (args.ContainsKey("path"))
        {
            curve = PathCurve(from, (Vector3[])args["path"]);
            return;
        }
        object position = args["position"];
        to = position is Transform ? ((Transform)position).position : position is Vector3 ? (Vector3)position : from;
        if (args.ContainsKey("x")) to.x = Number(args, "x", 0f);
        if (args.ContainsKey("y")) to.y = Number(args, "y", 0f);
        if (args.ContainsKey("z")) to.z = Number(args, "z", 0f);
    }

    // The curve's points: the object's position when it is off the first node, the nodes, and
    // an extra control point at each end.
    private static Vector3[] PathCurve(Vector3 start, Vector3[] nodes)
    {
        bool fromStart = start != nodes[0];
        int first = fromStart ? 2 : 1;
        Vector3[] points = new Vector3[nodes.Length + first + 1];
        if (fromStart) points[1] = start;
        Array.Copy(nodes, 0, points, first, nodes.Length);
        int last = points.Length - 1;
        points[0] = points[1] + (points[1] - points[2]);
        points[last] = points[last - 1] + (points[last - 1] - points[last - 2]);
        return points;
    }

    private static Vector3 OnCurve(Vector3[] pts, float t)
    {
        int sections = pts.Length - 3;
        int i = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - i;
        Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
        return .5f * ((-a + 3f * b - 3f * c + d) * (u * u * u) + (2f * a - 5f * b + 4f * c - d) * (u * u) + (-a + c) * u + 2f * b);
    }

    private float Ease(float t)
    {
        if (!hasEase) return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
        return t < 0.5f ? 2f * t * t : 1f - (-2f * t + 2f) * (-2f * t + 2f) / 2f;
    }

    void Update()
    {
        float dt = Time.deltaTime;
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return;
            dt = -delay;
        }
        if (!started)
        {
            started = true;
            Begin();
        }
        elapsed += dt;
        if (isMove)
        {
            float e = Ease(time > 0f ? Mathf.Clamp01(elapsed / time) : 1f);
            Position = curve != null ? OnCurve(curve, e) : Vector3.LerpUnclamped(from, to, e);
        }
        if (lookTarget != null)
        {
            Quaternion look = Quaternion.LookRotation(lookTarget.position - transform.position);
            float e = Ease(lookTime > 0f ? Mathf.Clamp01(elapsed / lookTime) : 1f);
            transform.rotation = Quaternion.Slerp(startRotation, look, e);
        }
        if (elapsed >= time && (lookTarget == null || elapsed >= lookTime)) Destroy(this);
    }
}
