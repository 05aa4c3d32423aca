// Stand-in for Unity's Component and Behaviour: the parts attached to a GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject owner;

        internal void Attach(GameObject go)
        {
            owner = go;
        }

        /// <summary>
        /// These accessors pass straight through to the owner and never check whether the component
        /// was destroyed. Unity throws MissingReferenceException on a destroyed component.
        /// </summary>
        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        /// <summary>Called right after the component is attached or copied; stand-ins set themselves up here.</summary>
        protected internal virtual void OnStandInAdded()
        {
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public void SendMessage(string methodName, object value = null) => owner.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && !destroyed) EngineLoop.EnabledChanged(mb, value);
            }
        }

        public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
    }
}
