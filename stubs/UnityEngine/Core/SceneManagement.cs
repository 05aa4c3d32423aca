// Stand-in for Unity's SceneManager: the host registers each scene by name and build index with
// code that builds its objects; loading destroys all but DontDestroyOnLoad objects at the end of
// the frame, builds the new scene, wakes it and raises sceneLoaded. An async load takes
// AsyncLoadSeconds of real time to reach 0.9, as a device's load of a scene would.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public int buildIndex { get; internal set; }

    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }

        public bool isDone { get; internal set; }
    }

    public static class SceneManager
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        static readonly List<(string name, int index, Action build)> scenes = new List<(string, int, Action)>();
        static readonly List<(string name, AsyncOperation op)> pending = new List<(string, AsyncOperation)>();
        internal static string activeName;
        internal static string LoadingSceneName;
        const float AsyncLoadSeconds = 1.8f;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Host: makes a scene loadable by name and build index; build creates its objects.</summary>
        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, buildIndex, build));
        }

        public static Scene GetActiveScene()
        {
            var entry = scenes.FirstOrDefault(s => s.name == activeName);
            return new Scene { name = activeName ?? "", buildIndex = entry.name == null ? -1 : entry.index };
        }

        public static void LoadScene(string sceneName) => pending.Add((Find(sceneName), null));

        public static void LoadScene(int sceneBuildIndex) => pending.Add((Find(sceneBuildIndex), null));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Async(Find(sceneBuildIndex));

        static AsyncOperation Async(string name)
        {
            var op = new AsyncOperation();
            pending.Add((name, op));
            return op;
        }

        static string Find(string name)
        {
            if (scenes.All(s => s.name != name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            return name;
        }

        static string Find(int index)
        {
            var entry = scenes.FirstOrDefault(s => s.index == index);
            if (entry.name == null) throw new ArgumentException("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return entry.name;
        }

        /// <summary>End of frame: async loads make progress up to 0.9, then the last requested load happens.</summary>
        internal static void ProcessLoads()
        {
            if (pending.Count == 0) return;
            foreach (var p in pending.Where(p => p.op != null && p.op.progress < 0.9f))
                p.op.progress = Mathf.Min(0.9f, p.op.progress + 0.9f * Time.FrameLength / AsyncLoadSeconds);
            var ready = pending.LastOrDefault(p => p.op == null || p.op.progress >= 0.9f);
            if (ready.name == null) return;
            pending.Remove(ready);
            Load(ready.name);
            if (ready.op != null)
            {
                ready.op.progress = 1f;
                ready.op.isDone = true;
            }
        }

        /// <summary>Host: loads a scene right away, as at the end of a frame.</summary>
        public static void Load(string name)
        {
            foreach (GameObject go in EngineLoop.Objects.Where(g => g.transform.parent == null && g.scene != DontDestroyScene).ToList())
                EngineLoop.DestroyNow(go);
            var entry = scenes.First(s => s.name == name);
            activeName = name;
            LoadingSceneName = name;
            var before = new HashSet<GameObject>(EngineLoop.Objects);
            EngineLoop.SuspendAwake++;
            try
            {
                entry.build();
            }
            finally
            {
                EngineLoop.SuspendAwake--;
            }
            foreach (GameObject go in EngineLoop.Objects.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
                EngineLoop.Awaken(go);
            sceneLoaded?.Invoke(new Scene { name = name, buildIndex = entry.index }, LoadSceneMode.Single);
        }

        internal static void ResetStandIn()
        {
            scenes.Clear();
            pending.Clear();
            sceneLoaded = null;
            activeName = null;
            LoadingSceneName = null;
        }
    }
}
