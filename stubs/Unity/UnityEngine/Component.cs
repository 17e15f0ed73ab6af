// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: the component base (gameObject,
// transform, tag, GetComponent*), the enabled switch (OnEnable/OnDisable) and scripts with their coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);

        /// <summary>
        /// On a placeholder GameObject that lacks the component, GetComponent,
        /// GetComponentInChildren and GetComponentInParent can add one and return it, where Unity
        /// returns null.
        /// </summary>
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);

        // Hooks for the engine's own components (physics bodies, colliders): added to a GameObject / destroyed.
        internal virtual void OnComponentAdded() { }
        internal virtual void OnComponentDestroyed() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb && !destroyed && go != null && go.activeInHierarchy)
                {
                    if (value) Engine.Activate(mb); else Engine.Deactivate(mb);
                }
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Unlike Unity's MonoBehaviour, this stub has no Invoke, InvokeRepeating, CancelInvoke or
    /// StartCoroutine taking a method name, so scripts that call them will not compile against it.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledActive, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) Engine.Stop(routine);
        }

        // Stops only the coroutine started with this same enumerator instance (a new enumerator stops nothing).
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in routines.ToArray()) if (ReferenceEquals(c.root, routine)) Engine.Stop(c);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToArray()) Engine.Stop(c);
        }

        public static void print(object message) => Debug.Log(message);
    }
}
