// Stand-in for Unity's UnityEngine.GameObject: active state, components, tag, layer. Every GameObject's transform is
// a RectTransform. A placeholder GameObject (one the engine made for a field a scene file would have set) answers
// GetComponent<T> with a new T when it has none, as the scene would have had one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform tr;
        internal bool selfActive = true;
        internal bool keep;           // DontDestroyOnLoad
        internal bool asset;          // a prefab or loaded resource: not in the scene, no messages
        internal bool placeholder;
        internal bool dying;
        internal int fillDepth;
        internal GameObject owner;    // placeholder roots live and die with the object whose field they fill
        internal List<GameObject> owned;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            tr = new RectTransform { go = this };
            components.Add(tr);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        internal bool IsAsset => tr.root.go.asset;
        public bool activeInHierarchy => !destroyed && selfActive && (tr.parentT == null ? !asset : tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value || destroyed) return;
            bool before = activeInHierarchy;
            selfActive = value;
            if (before != activeInHierarchy) Engine.HierarchyChanged(this, !before);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = AddComponentCore(type);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
            return c;
        }

        internal Component AddComponentCore(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return tr;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && !t.IsAbstract && Find(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.scripts.Add(mb);
            c.OnComponentAdded();
            return c;
        }

        internal Component Find(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // A placeholder adds what the scene would have had; its fields are filled like the scene's, then it wakes up.
        internal Component OnDemand(Type type)
        {
            if (!placeholder || destroyed || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return null;
            var c = AddComponentCore(type);
            Engine.FillNow(c, fillDepth);
            if (c is MonoBehaviour mb && activeInHierarchy) Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => Find(type) ?? OnDemand(type);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) =>
            Descendants(includeInactive).Select(g => g.Find(type)).FirstOrDefault(c => c != null) ?? OnDemand(type);

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parentT) { var c = t.go.Find(type); if (c != null) return c; }
            return OnDemand(type);
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            Descendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();

        // This GameObject and its descendants, depth first; inactive ones (and what is under them) only when asked.
        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) yield break;
            yield return this;
            foreach (var child in tr.children.ToArray())
                foreach (var g in child.go.Descendants(includeInactive)) yield return g;
        }

        // Sends a message (OnTriggerEnter2D, ...) to every script of this GameObject, as Unity does for physics messages.
        internal void SendMessageToScripts(string method, object arg)
        {
            if (!activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken) Engine.Call(mb, method, arg, true);
        }
    }
}
