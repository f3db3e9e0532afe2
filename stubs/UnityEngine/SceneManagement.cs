// Stand-in for the Unity engine: scene loading. The host registers a builder per scene name (the objects
// a scene file would hold, built in code); LoadScene destroys what DontDestroyOnLoad did not keep,
// runs the builder and raises sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static partial class SceneManager
    {
        /// <summary>Scene builders by name, in build order.</summary>
        public static readonly List<KeyValuePair<string, Action>> Builders = new List<KeyValuePair<string, Action>>();
        static Scene active;
        static string pending;
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void Register(string name, Action builder)
        {
            int i = Builders.FindIndex(b => b.Key == name);
            if (i >= 0) Builders[i] = new KeyValuePair<string, Action>(name, Builders[i].Value + builder);
            else Builders.Add(new KeyValuePair<string, Action>(name, builder));
        }

        public static Scene GetActiveScene() => active;

        /// <summary>Loaded at the end of the current frame, or at once between frames.</summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
            if (!Engine.inFrame) LoadPending();
        }
        public static void LoadScene(int buildIndex) => LoadScene(buildIndex >= 0 && buildIndex < Builders.Count ? Builders[buildIndex].Key : "#" + buildIndex);

        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            int index = Builders.FindIndex(b => b.Key == name);
            if (index < 0) { Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings"); return; }
            foreach (var go in Engine.Objects.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList()) Engine.DestroyNow(go);
            active = new Scene { name = name, buildIndex = index };
            Builders[index].Value();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { active = default; pending = null; sceneLoaded = null; }
    }
}
