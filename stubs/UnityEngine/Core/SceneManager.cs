// Stand-in for Unity's UnityEngine.SceneManagement (build list filled by the host), not the real engine.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal Scene(int buildIndex, string name)
        {
            this.buildIndex = buildIndex;
            this.name = name;
        }

        public int buildIndex { get; }
        public string name { get; }
    }

    public static class SceneManager
    {
        internal const int DontDestroyScene = int.MinValue;
        internal static int activeIndex = -1;
        private static readonly List<(string name, Action build)> buildList = new List<(string, Action)>();
        private static int? pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // Host API: what a scene file would build; returns the build index (0, 1, 2...).
        public static int AddToBuildList(string name, Action build)
        {
            buildList.Add((name, build));
            return buildList.Count - 1;
        }

        public static Scene GetActiveScene() =>
            new Scene(activeIndex, activeIndex >= 0 && activeIndex < buildList.Count ? buildList[activeIndex].name : "");

        public static void LoadScene(string sceneName)
        {
            int index = buildList.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it is not in the build list");
            else LoadScene(index);
        }

        // Inside a frame the load happens at its end (as in Unity, not at once); from the host, at once.
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Count)
            {
                Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded because it is not in the build list");
                return;
            }
            pending = sceneBuildIndex;
            if (!EngineLoop.InFrame) FlushPending();
        }

        // Drops the old scene's objects (not DontDestroyOnLoad ones), builds the new one, raises sceneLoaded.
        internal static void FlushPending()
        {
            while (pending is int index)
            {
                pending = null;
                foreach (GameObject go in Lifecycle.Live.ToArray())
                    if (!go.destroyed && go.transform.parentT is null && go.scene != DontDestroyScene) Lifecycle.DestroyNow(go);
                activeIndex = index;
                EngineLoop.Deferred(buildList[index].build);
                foreach (Delegate handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
                {
                    try { ((UnityAction<Scene, LoadSceneMode>)handler)(GetActiveScene(), LoadSceneMode.Single); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        internal static void Reset()
        {
            buildList.Clear();
            activeIndex = -1;
            pending = null;
            sceneLoaded = null;
        }
    }
}
