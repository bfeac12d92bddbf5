// Plain stand-in for the Unity engine: scenes, built by the builders the example registers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;
        static Scene active;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>The example registers how each scene is built.</summary>
        public static void Register(string sceneName, Action build) { builders[sceneName] = build; }

        public static Scene GetActiveScene() { return active; }
        public static void LoadScene(string sceneName)
        {
            // This stub throws for an unregistered name, while Unity logs an error and loads
            // nothing.
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            pending = sceneName;
        }

        internal static void EndOfFrame()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            Engine.UnloadScene();
            active = new Scene { name = sceneName };
            Engine.Build(builders[sceneName]);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { builders.Clear(); pending = null; active = default(Scene); sceneLoaded = null; }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
