using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace GameTests
{
    /// <summary>Builds the objects that a scene or a prefab holds, for the tests.</summary>
    internal static class Build
    {
        /// <summary>The object at a path under the parent (a root when null), made where missing.</summary>
        public static GameObject Path(Transform parent, string path, params Type[] components)
        {
            Transform t = parent;
            foreach (string name in path.Split('/'))
            {
                Transform child = t != null ? t.Find(name) : GameObject.Find("/" + name)?.transform;
                if (child == null)
                {
                    child = new GameObject(name, components).transform;
                    if (t != null) child.SetParent(t, false);
                }
                t = child;
            }
            return t.gameObject;
        }

        /// <summary>The component on the object at a path under the parent, added where missing.</summary>
        public static T Add<T>(Transform parent, string path) where T : Component
        {
            GameObject go = Path(parent, path);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Puts a prefab in place at a Resources path; it is built asleep, so only its copies wake.</summary>
        public static void Prefab(string resource, GameObject root)
        {
            Engine.SetResource(resource, root);
            root.SetActive(true);
        }

        /// <summary>The tip box prefab (Prefabs/Tip/TipBox) with its texts and its UIController.</summary>
        public static void TipBoxPrefab()
        {
            GameObject tip = new GameObject("TipBox");
            tip.SetActive(false);
            Add<Text>(tip.transform, "TipHeaderText");
            Add<Text>(tip.transform, "TipContentText");
            Add<UIController>(tip.transform, "TipBoxUIController");
            Prefab("Prefabs/Tip/TipBox", tip);
        }

        /// <summary>A UIController whose panels are listed before it wakes, as a scene holds it.</summary>
        public static UIController Controller(string name, params TempUISystem[] entries)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            UIController controller = go.AddComponent<UIController>();
            controller.allUI = new List<TempUISystem>(entries);
            go.SetActive(true);
            return controller;
        }

        public static void Click(string path)
        {
            GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        public static string Text(string path)
        {
            return GameObject.Find(path).GetComponent<Text>().text;
        }
    }
}
