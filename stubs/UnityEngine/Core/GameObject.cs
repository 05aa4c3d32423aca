// Stand-in for Unity's GameObject: tag, layer, active state, components, lookups by tag and
// name, and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isAsset;
        internal string sceneValue;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public Transform transform { get; }

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.Attach(this);
            components.Add(transform);
            sceneValue = SceneManagement.SceneManager.LoadingSceneName;
            EngineLoop.Objects.Add(this);
        }

        internal string scene
        {
            get => transform.parent != null ? transform.root.gameObject.sceneValue : sceneValue;
            set => sceneValue = value;
        }

        public GameObject gameObject => this;

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => !destroyed && activeSelfValue && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool wasActive = activeInHierarchy;
            activeSelfValue = value;
            if (wasActive != activeInHierarchy) EngineLoop.ActiveChanged(this, activeInHierarchy);
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = AttachComponent(type, true);
            if (EngineLoop.SuspendAwake == 0 && activeInHierarchy && c is MonoBehaviour mb) EngineLoop.AwakeBehaviour(mb);
            return c;
        }

        internal Component AttachComponent(Type type, bool fresh)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            if (fresh) FillSerializedDefaults(c);
            components.Add(c);
            if (fresh) c.OnStandInAdded();
            return c;
        }

        /// <summary>Unity's serializer leaves public lists, arrays and strings empty, never null.</summary>
        static void FillSerializedDefaults(Component c)
        {
            if (c.GetType().Assembly == typeof(GameObject).Assembly) return;
            for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.IsInitOnly || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws;
        /// FindGameObjectsWithTag below likewise gives an empty array where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            EngineLoop.Objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.Objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// Unity reads a name containing '/' as a path through the hierarchy; this stub compares
        /// the whole string with each object's own name.
        /// </summary>
        public static GameObject Find(string name) =>
            EngineLoop.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the named method on every MonoBehaviour of this object, as Unity does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (destroyed) return;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                EngineLoop.Invoke(mb, methodName, value == null ? Array.Empty<object>() : new[] { value });
        }
    }
}
