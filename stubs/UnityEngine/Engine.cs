/*
 * Stand-in only: the host's entry into the engine stand-in. The host (example/) or a test runs
 * the player loop frame by frame, resets the whole world, points the engine at its resources and
 * save folder, builds the objects of a scene when it loads, puts a built object at a Resources
 * path in place of a prefab, and sets the input.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Engine
    {
        private static string resourcesPath;

        /// <summary>Exceptions thrown by scripts; the loop logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>Called with the scene's name when a scene loads, to build its objects.</summary>
        public static Action<string> SceneLoaded;

        public static NetworkReachability InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");

        public static bool HasQuit { get; internal set; }

        /// <summary>The folder Assets/Resources; found above the working folder unless set.</summary>
        public static string ResourcesPath
        {
            get
            {
                if (resourcesPath == null) resourcesPath = FindResources(Directory.GetCurrentDirectory()) ?? FindResources(AppContext.BaseDirectory);
                return resourcesPath;
            }
            set { resourcesPath = value; }
        }

        private static string FindResources(string dir)
        {
            for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "Assets", "Resources");
                if (Directory.Exists(path)) return path;
            }
            return null;
        }

        /// <summary>Seconds of game time that one frame lasts (before timeScale).</summary>
        public static float FrameTime
        {
            get { return (float)Time.step; }
            set { Time.step = value; }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance();
            World.Frame();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of real (unscaled) time, or until quit.</summary>
        public static void Run(float seconds)
        {
            double end = Time.realTime + seconds - Time.step / 2;
            while (Time.realTime < end && !HasQuit) Step();
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the time.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = Time.realTime + maxSeconds;
            while (!condition())
            {
                if (Time.realTime >= end || HasQuit) return false;
                Step();
            }
            return true;
        }

        /// <summary>Drops every object (they compare equal to null from now on), time, input,
        /// cached resources and the loaded scene; PlayerPrefs are read again from the save folder.</summary>
        public static void Reset()
        {
            foreach (GameObject go in World.Objects())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            foreach (Object o in Resources.cache.Values) o.destroyed = true;
            World.Reset();
            Time.Reset();
            Input.Reset();
            SceneLoader.Reset();
            Resources.cache = new Dictionary<string, Object>();
            PlayerPrefs.Reload();
            Errors.Clear();
            SceneLoaded = null;
            HasQuit = false;
            InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>Puts an object in place of the asset at a Resources path. A GameObject put
        /// there becomes an asset: it leaves the scene and only its copies (Instantiate) run.</summary>
        public static void SetResource(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null) go.isAsset = true;
            Resources.cache[path] = asset;
        }

        public static void PressKey(KeyCode key)
        {
            Input.held.Add(key);
            Input.down.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.held.Remove(key);
            Input.up.Add(key);
        }

        public static void MouseDown(int button, Vector3 position)
        {
            Input.mouse = position;
            Input.mouseHeld[button] = true;
            Input.mouseDown[button] = true;
        }

        /// <summary>Puts a finger on the screen for the next frame, at the given phase.</summary>
        public static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            Input.touches.Add(new Touch { fingerId = fingerId, position = position, phase = phase });
        }

        public static void MouseUp(int button, Vector3 position)
        {
            Input.mouse = position;
            Input.mouseHeld[button] = false;
            Input.mouseUp[button] = true;
        }
    }
}
