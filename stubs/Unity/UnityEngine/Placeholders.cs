// Stand-in for what a Unity scene file supplies: the objects its scripts' serialized fields point at. No scene file
// exists here, so after a scene's builder has run, each null serialized field (public or [SerializeField], not
// [NonSerialized], not static) of the game's scripts whose type is a UnityEngine.Object, and each null element of such
// an array or List<T>, gets a placeholder named after the field: a new GameObject (with the component added) for
// GameObject and component types, a blank instance for asset types (Sprite, Texture2D, Material, AudioClip, ...).
// A field whose type is one of the game's own scripts of which the scene has exactly one (made by the builder) points
// at that one, as the scene file's reference would; otherwise a placeholder script is made. Placeholder scripts are
// real scene objects; their own fields are filled too, down to a depth limit. Placeholders
// live and die with the object whose field they fill; those of prefab fields (named "...Prefab" / "...Pfb") and of
// prefabs are prefabs themselves (not in the scene, no messages until instantiated).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        const int MaxFillDepth = 3;

        static List<MonoBehaviour> sceneScripts;   // the scripts the scene's builder made, for references to them

        static void FillScene(GameObject[] gos)
        {
            var queue = new Queue<(Component, int)>();
            foreach (var go in gos)
                if (!go.destroyed)
                    foreach (var c in go.components.ToArray()) if (!(c is Transform)) queue.Enqueue((c, go.fillDepth));
            Drain(queue, gos);
        }

        internal static void FillNow(Component component, int depth)
        {
            var queue = new Queue<(Component, int)>();
            queue.Enqueue((component, depth));
            Drain(queue, component.go.IsAsset ? new GameObject[0] : objects.ToArray());
        }

        static void Drain(Queue<(Component, int)> queue, GameObject[] scene)
        {
            var fresh = new List<MonoBehaviour>();
            var outer = sceneScripts;   // a placeholder's Awake can fill another one meanwhile
            sceneScripts = new List<MonoBehaviour>();
            foreach (var go in scene)
                if (!go.destroyed && !go.placeholder && !go.IsAsset)
                    foreach (var c in go.components) if (c is MonoBehaviour mb && !mb.destroyed) sceneScripts.Add(mb);
            try
            {
                while (queue.Count > 0)
                {
                    var (c, depth) = queue.Dequeue();
                    if (!c.destroyed && depth < MaxFillDepth) FillFields(c, depth, queue, fresh);
                }
            }
            finally { sceneScripts = outer; }
            foreach (var mb in fresh) if (!mb.destroyed && mb.go.activeInHierarchy) Activate(mb);
        }

        static void FillFields(Component c, int depth, Queue<(Component, int)> queue, List<MonoBehaviour> fresh)
        {
            for (Type t = c.GetType(); !Object.IsEngineBase(t); t = t.BaseType)
            {
                if (t.Assembly == typeof(Object).Assembly) continue;   // only the game's own scripts' fields
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Object.IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (f.GetValue(c) == null) f.SetValue(c, Placeholder(ft, f.Name, c, depth + 1, queue, fresh));
                    }
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        if (f.GetValue(c) is Array array)
                            for (int i = 0; i < array.Length; i++)
                                if (array.GetValue(i) == null)
                                    array.SetValue(Placeholder(ft.GetElementType(), f.Name + "[" + i + "]", c, depth + 1, queue, fresh), i);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && typeof(Object).IsAssignableFrom(ft.GetGenericArguments()[0]))
                    {
                        if (f.GetValue(c) is IList list)
                            for (int i = 0; i < list.Count; i++)
                                if (list[i] == null)
                                    list[i] = Placeholder(ft.GetGenericArguments()[0], f.Name + "[" + i + "]", c, depth + 1, queue, fresh);
                    }
                }
            }
        }

        static bool IsPrefabName(string name) =>
            name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || name.EndsWith("Pfb", StringComparison.OrdinalIgnoreCase);

        static Object Placeholder(Type type, string name, Component from, int depth, Queue<(Component, int)> queue, List<MonoBehaviour> fresh)
        {
            GameObject owner = from.go;
            if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(Object).Assembly && !owner.IsAsset)
            {
                MonoBehaviour only = null;
                int count = 0;
                foreach (var mb in sceneScripts) if (mb != from && type.IsInstanceOfType(mb) && count++ == 0) only = mb;
                if (count == 1) return only;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract && !typeof(Transform).IsAssignableFrom(type)) return null;
                var go = new GameObject(name) { placeholder = true, fillDepth = depth };
                if (owner.IsAsset) go.tr.SetParent(owner.tr, false);   // inside the prefab, so copies get their own
                else
                {
                    go.asset = IsPrefabName(name);
                    go.owner = owner;
                    (owner.owned ?? (owner.owned = new List<GameObject>())).Add(go);
                }
                if (type == typeof(GameObject)) return go;
                if (typeof(Transform).IsAssignableFrom(type)) return go.tr;
                var c = go.AddComponentCore(type);
                if (c is MonoBehaviour mb) fresh.Add(mb);
                queue.Enqueue((c, depth));
                return c;
            }
            return NewAsset(type, name);
        }

        // A blank instance of an asset type (Sprite, Texture2D, Material, AudioClip, ...), or null for an abstract type.
        internal static Object NewAsset(Type type, string name)
        {
            if (type.IsAbstract || type.IsInterface) return null;
            try
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                return asset;
            }
            catch (MissingMethodException) { return null; }
        }

        // A prefab (or loaded resource) GameObject: not in the scene, its scripts get no messages until instantiated.
        internal static GameObject NewPrefab(string name, Type component)
        {
            var go = new GameObject(name) { placeholder = true, asset = true, fillDepth = 1 };
            if (component != null && !typeof(Transform).IsAssignableFrom(component)) FillNow(go.AddComponentCore(component), 1);
            return go;
        }

        internal static Transform NewChildPlaceholder(Transform parent, string name)
        {
            var go = new GameObject(name) { placeholder = true, fillDepth = parent.go.fillDepth };
            go.tr.SetParent(parent, false);
            return go.tr;
        }
    }
}
