using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// Each test starts from a reset world (objects, time, input, resources) with its own empty
    /// save folder; Relaunch keeps the save folder, as a second start of the game would.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveFolder;

        protected GameTest()
        {
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Engine.PersistentDataPath = SaveFolder;
            Start();
        }

        /// <summary>A new start of the game: a reset world, and the save store read again, as in
        /// a new process (no scene load under way).</summary>
        private static void Start()
        {
            Engine.Reset();
            SaveManager.LoadKey();
            typeof(SceneManager).GetField("isLoading", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        protected void Relaunch()
        {
            Application.Quit();
            Start();
        }

        /// <summary>Loads a scene by name through the game's SceneManager, as a direct load.</summary>
        protected static void LoadScene(string name)
        {
            SceneManager.GetInstance().LoadLevel_Fast(name, false);
            Engine.RunUntil(() => Application.loadedLevelName == name, 1f);
        }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Errors);
            if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
        }
    }
}
