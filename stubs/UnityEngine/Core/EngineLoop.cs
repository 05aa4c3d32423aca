// Stand-in for the Unity player loop, driven by the host (example/ and tests): runs fixed 1/60 s
// frames that call the Unity messages (Awake, OnEnable, Start, FixedUpdate every 0.02 s of
// scaled time, Update, LateUpdate, OnGUI, OnDisable), resumes coroutines, applies
// destroys and scene loads at the end of the frame, sends the application to the background and
// back, and clears every object and static stand-in state between runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static int SuspendAwake;
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static float fixedAccumulator;

        /// <summary>Exceptions thrown by game code, which Unity would log and carry on from.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Clears every object, coroutine and stand-in's static state; saves go to persistentDataPath.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in Objects.ToList()) MarkDestroyed(go);
            Objects.Clear();
            destroyQueue.Clear();
            Coroutine.Running.Clear();
            Exceptions.Clear();
            fixedAccumulator = 0f;
            SuspendAwake = 0;
            foreach (Type t in typeof(EngineLoop).Assembly.GetTypes())
                t.GetMethod("ResetStandIn", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null)?.Invoke(null, null);
            Application.persistentDataPath = persistentDataPath;
        }

        /// <summary>Every object of the loaded scenes, inactive ones too, prefabs left out.</summary>
        public static IEnumerable<GameObject> SceneObjects => Objects.Where(g => !g.transform.root.gameObject.isAsset).ToList();

        /// <summary>Keeps an object out of the scene as a prefab: never updated nor found, only copied.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.FrameLength));
            for (int i = 0; i < frames; i++) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledTime += Time.FrameLength;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            RunStarts();
            fixedAccumulator += Time.deltaTime;
            Time.InFixedStep = true;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Coroutine.Resume(Coroutine.Wake.FixedUpdate);
            }
            Time.InFixedStep = false;
            RunStarts();
            Broadcast("Update");
            Coroutine.Resume(Coroutine.Wake.NextFrame);
            Coroutine.Resume(Coroutine.Wake.ScaledTime);
            Coroutine.Resume(Coroutine.Wake.RealTime);
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here. Unity calls it at least twice per frame, for the
            // layout and repaint events, and again for input events.
            Broadcast("OnGUI");
            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList())
            {
                destroyQueue.Remove(d);
                if (d.obj) DestroyNow(d.obj);
            }
            SceneManagement.SceneManager.ProcessLoads();
            Input.EndFrame();
        }

        /// <summary>Sends the application to the background (true) or brings it back (false).</summary>
        public static void SetPaused(bool paused)
        {
            // Only OnApplicationPause is sent. Unity also sends OnApplicationFocus when the
            // application goes to the background and when it comes back.
            foreach (MonoBehaviour mb in Live()) Invoke(mb, "OnApplicationPause", new object[] { paused }, false);
        }

        static IEnumerable<MonoBehaviour> Live() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started || !mb.awoken || !mb.enabledValue || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                mb.started = true;
                // The return value is discarded. An IEnumerator Start is therefore never stepped
                // here, whereas Unity runs it as a coroutine.
                Invoke(mb, "Start", Array.Empty<object>(), false);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Live())
                if (mb.started && mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Invoke(mb, message, Array.Empty<object>(), false);
        }

        /// <summary>Wakes a hierarchy that has just come into the scene: Awake and OnEnable on each active part.</summary>
        internal static void Awaken(GameObject root)
        {
            if (SuspendAwake > 0 || !root.activeInHierarchy) return;
            foreach (MonoBehaviour mb in root.components.OfType<MonoBehaviour>().ToList())
                if (!mb.awoken) AwakeBehaviour(mb);
            foreach (Transform child in root.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static void AwakeBehaviour(MonoBehaviour mb)
        {
            mb.awoken = true;
            Invoke(mb, "Awake", Array.Empty<object>(), false);
            if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", Array.Empty<object>(), false);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active)
            {
                if (SuspendAwake > 0) return;
                List<MonoBehaviour> awake = Subtree(go, true).Where(mb => mb.awoken).ToList();
                Awaken(go);
                foreach (MonoBehaviour mb in awake)
                    if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", Array.Empty<object>(), false);
                return;
            }
            foreach (MonoBehaviour mb in Subtree(go, true))
            {
                if (!mb.awoken) continue;
                Coroutine.Stop(mb, c => true);
                if (mb.enabledValue) Invoke(mb, "OnDisable", Array.Empty<object>(), false);
            }
        }

        static List<MonoBehaviour> Subtree(GameObject go, bool root)
        {
            var all = new List<MonoBehaviour>();
            if (!root && !go.activeSelf) return all;
            all.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (Transform child in go.transform.children.ToList()) all.AddRange(Subtree(child.gameObject, false));
            return all;
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (!mb.awoken) return;
            Invoke(mb, enabled ? "OnEnable" : "OnDisable", Array.Empty<object>(), false);
        }

        internal static void QueueDestroy(Object obj, float delay) => destroyQueue.Add((obj, Time.time + delay));

        /// <summary>
        /// No OnDestroy message is ever sent, either here or by MarkDestroyed. Unity calls
        /// OnDestroy on each destroyed MonoBehaviour that has been awoken, after OnDisable.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false);
                go.transform.parent?.children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    Coroutine.Stop(mb, r => true);
                    if (mb.enabledValue && mb.gameObject.activeInHierarchy) Invoke(mb, "OnDisable", Array.Empty<object>(), false);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) Coroutine.Stop(mb, r => true);
            }
            go.destroyed = true;
            Objects.Remove(go);
        }

        /// <summary>Calls a Unity message or SendMessage target by name, private or not; game exceptions are logged.</summary>
        internal static object Invoke(MonoBehaviour mb, string name, object[] args, bool warnMissing = true)
        {
            MethodInfo[] found = Find(mb.GetType(), name);
            MethodInfo m = found.FirstOrDefault(x => x.GetParameters().Length == args.Length) ?? found.FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        static MethodInfo[] Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name));
            return methods[(type, name)] = list.ToArray();
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.ToString());
        }
    }
}
