/*
 * Stand-in for the Unity engine: Application (scenes by name, Quit, platform, paths, network) and
 * the scene loader. Engine scenes are not written: loading a scene unloads every object not kept
 * with DontDestroyOnLoad, sets the level name, lets the host build the scene's objects
 * (Engine.SceneLoaded) and sends OnLevelWasLoaded. An AsyncOperation holds at progress 0.9 while
 * allowSceneActivation is false.
 */
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public class Application
    {
        public static string loadedLevelName { get { return SceneLoader.levelName; } }
        public static int loadedLevel { get { return SceneLoader.levelIndex; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability { get { return Engine.InternetReachability; } }
        public static string persistentDataPath { get { return Engine.PersistentDataPath; } }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(Path.GetDirectoryName(Engine.ResourcesPath.TrimEnd('/', '\\')), "StreamingAssets"); }
        }

        public static void LoadLevel(string name)
        {
            SceneLoader.Queue(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return SceneLoader.Queue(name);
        }

        public static void Quit()
        {
            if (Engine.HasQuit) return;
            World.Broadcast("OnApplicationQuit");
            Engine.HasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        private bool allowActivation = true;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        public bool allowSceneActivation
        {
            get { return allowActivation; }
            set { allowActivation = value; }
        }
    }

    internal static class SceneLoader
    {
        internal static string levelName = string.Empty;
        internal static int levelIndex = -1;
        private static readonly List<string> levels = new List<string>();
        private static List<AsyncOperation> pending = new List<AsyncOperation>();

        internal static void Reset()
        {
            levelName = string.Empty;
            levelIndex = -1;
            pending = new List<AsyncOperation>();
        }

        internal static AsyncOperation Queue(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = name;
            pending.Add(op);
            return op;
        }

        // Called at the end of each frame: the first queued load reaches 0.9, then activates in
        // a later frame once allowed.
        internal static void Update()
        {
            if (pending.Count == 0) return;
            AsyncOperation op = pending[0];
            if (op.progress < 0.9f)
            {
                op.progress = 0.9f;
                return;
            }
            if (!op.allowSceneActivation) return;
            pending.RemoveAt(0);
            Activate(op.sceneName);
            op.progress = 1f;
            op.isDone = true;
        }

        internal static void Activate(string name)
        {
            World.UnloadScene();
            levelName = name;
            if (!levels.Contains(name)) levels.Add(name);
            levelIndex = levels.IndexOf(name);
            if (Engine.SceneLoaded != null) Engine.SceneLoaded(name);
            World.Broadcast("OnLevelWasLoaded", levelIndex);
        }
    }
}
