/*
 * Stand-in for the Unity engine's built-in components. Nothing is rendered, animated or
 * simulated: renderers, animators, cameras, colliders and canvases hold what is set on them,
 * and an Animation counts as playing for its clip's length.
 */
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material sharedMaterial;

        public bool enabled { get; set; } = true;
        public bool castShadows { get; set; }
        public bool receiveShadows { get; set; }
        public bool useLightProbes { get; set; }

        public Material material
        {
            get
            {
                // With none set, this stub hands back a new blank Material and keeps it; Unity
                // instead gives the renderer its own copy of its shared material.
                if (sharedMaterial == null) sharedMaterial = new Material();
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get { return new Material[] { material }; }
            // Only the first entry is kept, so the getter gives one material; Unity keeps every
            // material slot.
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; }
        public float startWidth { get; set; }
        public float endWidth { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        public void SetInteger(string name, int value) { integers[name] = value; }
        public int GetInteger(string name) { int v; return integers.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        /// <summary>Stand-in only: whether a trigger was set and not reset.</summary>
        public bool IsTriggerSet(string name) { return triggers.Contains(name); }

        /// <summary>
        /// Does nothing here; Unity moves the controller to the named state.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
        public float length = 1f;
        public float time;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private AnimationState playing;
        private float playEnd;

        public AnimationState this[string name]
        {
            // An unknown name makes and stores a new state of length 1 here; Unity gives null for
            // a clip it does not hold.
            get
            {
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    s = new AnimationState();
                    s.name = name;
                    states[name] = s;
                }
                return s;
            }
        }

        public bool Play()
        {
            return playing != null && Play(playing.name);
        }

        public bool Play(string name)
        {
            playing = this[name];
            playEnd = Time.time + playing.length / Mathf.Max(0.0001f, Mathf.Abs(playing.speed));
            // Always true here; Unity returns false when the named clip is missing.
            return true;
        }

        public void Stop()
        {
            playing = null;
        }

        public bool isPlaying
        {
            get { return playing != null && (playing.wrapMode == WrapMode.Loop || Time.time < playEnd); }
        }

        public bool IsPlaying(string name)
        {
            return isPlaying && playing.name == name;
        }
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float fieldOfView { get; set; } = 60f;
        public float depth { get; set; }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// Draws nothing; Unity renders the camera's view at once.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = 2f * p.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float w = h * Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x / Screen.width - 0.5f) * w, (p.y / Screen.height - 0.5f) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = 2f * local.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float w = h * Screen.width / Screen.height;
            if (local.z == 0f) return new Vector3(0, 0, 0);
            return new Vector3((local.x / w + 0.5f) * Screen.width, (local.y / h + 0.5f) * Screen.height, local.z);
        }
    }

    public class Projector : Behaviour
    {
    }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            // Ignores the transform's scale, unlike Unity, which grows the radius by the largest
            // scale axis.
            get { return new Bounds(transform.TransformPoint(center), Vector3.one * radius * 2f); }
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; private set; }

        public Collision(GameObject other)
        {
            gameObject = other;
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
        public bool interactable { get; set; } = true;
    }
}
