// Stand-in for the Unity engine's scene loading. Scenes are built in code by the host, which
// registers how each named scene is built.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene activeScene;
        static (string name, AsyncOperation operation, int frames) loading;

        /// <summary>
        /// Host side: how the named scene is built, as its scene file would hold it.
        /// </summary>
        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static Scene GetActiveScene() => activeScene;

        /// <summary>
        /// Loads the scene at once; the host starts the first scene with it.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Action build = scenes[sceneName];
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.kept)
                {
                    Engine.DestroyNow(go);
                }
            }
            int first = Engine.objects.Count;
            Engine.building = true;
            build();
            Engine.building = false;
            // Every object of the scene exists before any of them wakes.
            foreach (GameObject go in Engine.objects.GetRange(first, Engine.objects.Count - first))
            {
                if (go.transform.parent == null)
                {
                    Engine.Activate(go);
                }
            }
            activeScene = new Scene { name = sceneName };
        }

        // Progress rises over a few frames to 0.9; then the old scene gives way to the new one.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading = (sceneName, new AsyncOperation(), 0);
            return loading.operation;
        }

        internal static void Step()
        {
            if (loading.operation == null)
            {
                return;
            }
            loading.frames++;
            loading.operation.progress = Mathf.Min(0.9f, loading.frames * 0.3f);
            if (loading.frames > 3)
            {
                (string name, AsyncOperation operation, int frames) = loading;
                loading = default;
                LoadScene(name);
                operation.progress = 1f;
                operation.isDone = true;
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            activeScene = default;
            loading = default;
        }
    }
}
