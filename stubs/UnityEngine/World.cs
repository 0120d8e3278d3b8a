/*
 * Stand-in for the Unity engine's player loop: the objects of the scene, the messages in Unity's
 * order (Awake and OnEnable on AddComponent, Start before the first Update, Update, coroutines,
 * LateUpdate, end of frame, deferred Destroy), coroutines, Invoke and scene loading.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        private static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<InvokeCall> invokes = new List<InvokeCall>();
        private static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        internal static int frame;

        private class InvokeCall
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        internal static void Reset()
        {
            objects = new List<GameObject>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeCall>();
            destroyQueue = new List<KeyValuePair<Object, float>>();
            frame = 0;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static List<GameObject> Objects()
        {
            return new List<GameObject>(objects);
        }

        internal static object Create(Type type, GameObject owner)
        {
            Component c = (Component)CreateUninitialized(type);
            c.gameObject = owner;
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) ctor.Invoke(c, null);
            return c;
        }

        // Unity sets gameObject before the script's constructor and field initialisers run, so
        // the object is made without a constructor, given its owner, then constructed.
        private static object CreateUninitialized(Type type)
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        #region Messages

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + "." + name + "/" + args;
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && (m.GetParameters().Length == args || (args > 0 && m.GetParameters().Length == 0)))
                    {
                        found = m;
                        if (m.GetParameters().Length == args) break;
                    }
                }
            }
            methodCache[key] = found;
            return found;
        }

        internal static object Send(object target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator && target is MonoBehaviour)
                {
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result, null);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void ComponentAdded(Component c)
        {
            Behaviour b = c as Behaviour;
            if (c.gameObject.activeInHierarchy)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (b != null && b.enabled && !c.destroyed) Send(c, "OnEnable");
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (wasActive == isActive) return;
            foreach (GameObject g in Subtree(go))
            {
                if (!g.active) continue;
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (isActive)
                    {
                        if (!c.awoken)
                        {
                            c.awoken = true;
                            Send(c, "Awake");
                        }
                        if (b != null && b.enabled) Send(c, "OnEnable");
                    }
                    else
                    {
                        if (b != null && b.enabled && c.awoken) Send(c, "OnDisable");
                        StopCoroutines(c as MonoBehaviour, null);
                    }
                }
            }
        }

        private static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(go);
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        #endregion

        #region Frame

        internal static void Frame()
        {
            frame++;
            foreach (Behaviour b in Behaviours())
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "Update");
            }
            RunInvokes();
            RunCoroutines(false);
            foreach (Behaviour b in Behaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "LateUpdate");
            }
            RunCoroutines(true);
            RunDestroyQueue();
            SceneLoader.Update();
        }

        private static List<Behaviour> Behaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour) list.Add((Behaviour)c);
                }
            }
            return list;
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Behaviour b in Behaviours())
            {
                if (!b.destroyed) Send(b, message, args);
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static Coroutine StartNested(Coroutine parent, IEnumerator routine)
        {
            Coroutine c = new Coroutine(parent.owner, routine, null);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            if (owner == null) return;
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && (methodName == null || c.methodName == methodName)) c.Stop();
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                if (c.IsReady(endOfFrame)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        #endregion

        #region Invoke

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(i => ReferenceEquals(i.owner, owner) && i.method == method);
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.time > Time.time) continue;
                invokes.Remove(call);
                // A missing method is skipped silently here, because Send returns null when no
                // method is found; Unity logs that the invoked method couldn't be called.
                if (!call.owner.destroyed && call.owner.gameObject.activeInHierarchy) Send(call.owner, call.method);
            }
        }

        #endregion

        #region Destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null)) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        private static void RunDestroyQueue()
        {
            foreach (KeyValuePair<Object, float> item in destroyQueue.ToArray())
            {
                if (item.Value > Time.time) continue;
                destroyQueue.Remove(item);
                DestroyNow(item.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = Subtree(go);
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c, wasActive && g.activeInHierarchy);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    objects.Remove(g);
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform removes its whole game object here. Unity refuses and
                // logs an error saying the Transform can't be destroyed and the game object should
                // be destroyed instead.
                if (comp is Transform)
                {
                    DestroyNow(comp.gameObject);
                    return;
                }
                DestroyComponent(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                return;
            }
            obj.destroyed = true;
        }

        private static void DestroyComponent(Component c, bool active)
        {
            Behaviour b = c as Behaviour;
            if (active && b != null && b.enabled && c.awoken) Send(c, "OnDisable");
            if (c.awoken) Send(c, "OnDestroy");
            StopCoroutines(c as MonoBehaviour, null);
            invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
            c.destroyed = true;
        }

        /// <summary>Unloads every object not kept with DontDestroyOnLoad.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad && !go.isAsset && !go.destroyed) DestroyNow(go);
            }
        }

        #endregion

        #region Instantiate

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                // This is a shallow member copy, so lists, arrays and other reference fields are
                // shared with the original, whereas Unity copies an asset's serialized data into
                // new objects.
                Object copy = (Object)CloneMembers(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject source = go != null ? go : comp.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject clone = CopyTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component && !(pair.Value is Transform)) Remap(pair.Value, map);
            }
            if (clone.activeInHierarchy)
            {
                foreach (GameObject g in Subtree(clone))
                {
                    if (!g.activeInHierarchy) continue;
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is Transform) continue;
                        ComponentAdded(c);
                    }
                }
            }
            return go != null ? clone : map[comp];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform;
            if (st is RectTransform) copy.transform.ConvertToRect();
            Transform t = copy.transform;
            map[st] = t;
            if (parent != null) t.SetParent(parent, false);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (st is RectTransform) ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                // MemberwiseClone copies every field, private and non-serialized ones included;
                // Unity's Instantiate copies serialized fields only and leaves the rest as a new
                // instance would have them.
                Component cc = (Component)CloneMembers(c);
                cc.gameObject = copy;
                cc.awoken = false;
                cc.started = false;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                CopyTree(child.gameObject, t, map);
            }
            return copy;
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CloneMembers(object o)
        {
            return memberwiseClone.Invoke(o, null);
        }

        /// <summary>
        /// Only references held directly in a component's own fields, arrays and List fields are
        /// pointed at the copies. References inside nested serializable classes or structs keep
        /// pointing at the originals, whereas Unity remaps those too.
        /// </summary>
        private static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Object).IsAssignableFrom(f.FieldType))
                    {
                        Object value = f.GetValue(target) as Object;
                        Object mapped;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(target, mapped);
                    }
                    else if (f.FieldType.IsArray && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
                    {
                        Array array = f.GetValue(target) as Array;
                        if (array == null) continue;
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            Object value = copy.GetValue(i) as Object;
                            Object mapped;
                            if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) copy.SetValue(mapped, i);
                        }
                        f.SetValue(target, copy);
                    }
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(target) != null)
                    {
                        // Listeners added in code are not serialized, so a copy's events start empty.
                        f.SetValue(target, Activator.CreateInstance(f.GetValue(target).GetType()));
                    }
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList list = f.GetValue(target) as IList;
                        if (list == null) continue;
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list)
                        {
                            Object mapped;
                            copy.Add(item is Object && map.TryGetValue((Object)item, out mapped) ? mapped : item);
                        }
                        f.SetValue(target, copy);
                    }
                }
            }
        }

        private class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }

        #endregion
    }
}
