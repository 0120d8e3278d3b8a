/*
 * Stand-in for the LeanTween tweening plug-in (LeanTween, LTDescr, LTEvent, LeanTweenType), with
 * only the members the game's scripts call. The tweens really run. The stand-in creates a hidden
 * "~LeanTween" object, kept across scene loads, and each frame it advances every tween by the
 * engine's simulated Time.deltaTime. A tween waits out its delay, reads its start value, follows
 * its ease, and calls onComplete at the end. A tween does not advance in the frame that made it.
 * A tween whose object was destroyed stops without completing. The event bus keeps the listeners
 * of each event id, calls them in the order they were added, and removes a listener by delegate
 * equality. A world reset (Engine.Reset) destroys the hidden object, and that drops the tweens and
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The eases the game uses; notUsed, the value of an unset field, is linear.</summary>
public enum LeanTweenType
{
    notUsed,
    easeOutQuad,
    easeOutQuart
}

public class LTEvent
{
    public int id;
    public object data;

    public LTEvent(int id, object data)
    {
        this.id = id;
        this.data = data;
    }
}

public class LTDescr
{
    internal enum Kind { Move, MoveX, MoveLocalX, Scale, RotateAround, Value, ValueVector3 }

    internal GameObject gameObject;
    internal Kind kind;
    internal Vector3 from, to, axis;
    internal Quaternion startRotation;
    internal float time, delay, passed;
    internal int createdFrame;
    internal bool started;
    internal LeanTweenType ease;
    internal Action onComplete;
    internal Action<float> onUpdateFloat;
    internal Action<float, object> onUpdateFloatObject;
    internal Action<Vector3> onUpdateVector3;
    internal object onUpdateParam;

    public LTDescr setEase(LeanTweenType ease)
    {
        this.ease = ease;
        return this;
    }

    public LTDescr setDelay(float delay)
    {
        this.delay = delay;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnUpdateParam(object onUpdateParam)
    {
        this.onUpdateParam = onUpdateParam;
        return this;
    }

    /// <summary>Advances the tween by dt seconds; true once it has reached its end.</summary>
    internal bool Advance(float dt)
    {
        if (delay > 0f)
        {
            delay -= dt;
            if (delay > 0f) return false;
            dt = -delay;
            delay = 0f;
        }
        if (!started)
        {
            started = true;
            Begin();
        }
        passed += dt;
        float ratio = time > 0f ? Mathf.Clamp01(passed / time) : 1f;
        Apply(Ease(ratio));
        return ratio >= 1f;
    }

    private void Begin()
    {
        Transform t = gameObject.transform;
        switch (kind)
        {
            case Kind.Move: from = t.position; break;
            case Kind.MoveX: from = new Vector3(t.position.x, 0, 0); break;
            case Kind.MoveLocalX: from = new Vector3(t.localPosition.x, 0, 0); break;
            case Kind.Scale: from = t.localScale; break;
            case Kind.RotateAround: startRotation = t.localRotation; break;
        }
    }

    private float Ease(float r)
    {
        switch (ease)
        {
            case LeanTweenType.easeOutQuad: return 1f - (1f - r) * (1f - r);
            case LeanTweenType.easeOutQuart: return 1f - (1f - r) * (1f - r) * (1f - r) * (1f - r);
            default: return r;
        }
    }

    private void Apply(float e)
    {
        Transform t = gameObject.transform;
        Vector3 v = Vector3.LerpUnclamped(from, to, e);
        switch (kind)
        {
            case Kind.Move: t.position = v; break;
            case Kind.MoveX: t.position = new Vector3(v.x, t.position.y, t.position.z); break;
            case Kind.MoveLocalX: t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z); break;
            case Kind.Scale: t.localScale = v; break;
            case Kind.RotateAround: t.localRotation = startRotation * Quaternion.AngleAxis(v.x, axis); break;
            case Kind.Value:
                if (onUpdateFloat != null) onUpdateFloat(v.x);
                if (onUpdateFloatObject != null) onUpdateFloatObject(v.x, onUpdateParam);
                break;
            case Kind.ValueVector3: onUpdateVector3(v); break;
        }
    }
}

public class LeanTween : MonoBehaviour
{
    private static LeanTween runner;
    private static List<LTDescr> tweens = new List<LTDescr>();
    private static Dictionary<int, List<Action<LTEvent>>> listeners = new Dictionary<int, List<Action<LTEvent>>>();

    /// <summary>Makes the hidden object that runs the tweens; a destroyed one means a new world.</summary>
    private static void Init()
    {
        if (runner != null) return;
        if (!ReferenceEquals(runner, null))
        {
            tweens = new List<LTDescr>();
            listeners = new Dictionary<int, List<Action<LTEvent>>>();
        }
        GameObject go = new GameObject("~LeanTween");
        DontDestroyOnLoad(go);
        runner = go.AddComponent<LeanTween>();
    }

    void Update()
    {
        float dt = Time.deltaTime;
        foreach (LTDescr tween in tweens.ToArray())
        {
            if (tween.gameObject == null)
            {
                tweens.Remove(tween);
                continue;
            }
            if (tween.createdFrame == Time.frameCount || !tween.Advance(dt)) continue;
            tweens.Remove(tween);
            if (tween.onComplete != null) tween.onComplete();
        }
    }

    private static LTDescr Add(GameObject gameObject, LTDescr.Kind kind, Vector3 from, Vector3 to, float time)
    {
        Init();
        LTDescr tween = new LTDescr { gameObject = gameObject, kind = kind, from = from, to = to, time = time, createdFrame = Time.frameCount };
        tweens.Add(tween);
        return tween;
    }

    public static bool isTweening(GameObject gameObject)
    {
        return tweens.Exists(t => ReferenceEquals(t.gameObject, gameObject) && t.gameObject != null);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.Kind.Move, Vector3.zero, to, time);
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, LTDescr.Kind.MoveX, Vector3.zero, new Vector3(to, 0, 0), time);
    }

    public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
    {
        return Add(gameObject, LTDescr.Kind.MoveLocalX, Vector3.zero, new Vector3(to, 0, 0), time);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject, LTDescr.Kind.Scale, Vector3.zero, to, time);
    }

    /// <summary>Turns the object by add degrees about its local axis.</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr tween = Add(gameObject, LTDescr.Kind.RotateAround, Vector3.zero, new Vector3(add, 0, 0), time);
        tween.axis = axis;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        LTDescr tween = Add(gameObject, LTDescr.Kind.Value, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time);
        tween.onUpdateFloat = callOnUpdate;
        return tween;
    }

    /// <summary>The callback gets the value and the object given to setOnUpdateParam.</summary>
    public static LTDescr value(GameObject gameObject, Action<float, object> callOnUpdate, float from, float to, float time)
    {
        LTDescr tween = Add(gameObject, LTDescr.Kind.Value, new Vector3(from, 0, 0), new Vector3(to, 0, 0), time);
        tween.onUpdateFloatObject = callOnUpdate;
        return tween;
    }

    public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
    {
        LTDescr tween = Add(gameObject, LTDescr.Kind.ValueVector3, from, to, time);
        tween.onUpdateVector3 = callOnUpdate;
        return tween;
    }

    public static void addListener(int eventId, Action<LTEvent> callback)
    {
        Init();
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list)) listeners[eventId] = list = new List<Action<LTEvent>>();
        if (!list.Contains(callback)) list.Add(callback);
    }

    public static bool removeListener(int eventId, Action<LTEvent> callback)
    {
        List<Action<LTEvent>> list;
        return listeners.TryGetValue(eventId, out list) && list.Remove(callback);
    }

    public static void dispatchEvent(int eventId)
    {
        dispatchEvent(eventId, null);
    }

    public static void dispatchEvent(int eventId, object data)
    {
        Init();
        List<Action<LTEvent>> list;
        if (!listeners.TryGetValue(eventId, out list)) return;
        LTEvent e = new LTEvent(eventId, data);
        foreach (Action<LTEvent> callback in list.ToArray()) callback(e);
    }
}
