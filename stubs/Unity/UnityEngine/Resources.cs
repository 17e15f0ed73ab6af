// Stand-in for Unity's UnityEngine.Resources. Load<TextAsset>(path) reads <program folder>/Resources/<path>.txt (the
// game's src/Resources is copied there) and gives null when there is no such file. Art has no files here: any other
// asset type gives a blank instance of its type named after the path, a GameObject or component type a prefab (not in
// the scene) with that component. The same path and type give the same object, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (loaded.TryGetValue((path, type), out var cached) && cached != null) return cached;
            string name = Path.GetFileName(path);
            Object result;
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar) + ".txt");
                if (!File.Exists(file)) return null;
                result = new TextAsset(File.ReadAllText(file)) { name = name };
            }
            else if (type == typeof(GameObject)) result = Engine.NewPrefab(name, null);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                result = Engine.NewPrefab(name, type).GetComponent(type);
            }
            else result = Engine.NewAsset(type, name);
            if (result != null) loaded[(path, type)] = result;
            return result;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var all = new List<T>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.destroyed) continue;
                if (go is T g) all.Add(g);
                foreach (var c in go.components) if (!c.destroyed && c is T t) all.Add(t);
            }
            foreach (var asset in loaded.Values) if (asset is T t && asset && !(asset is GameObject) && !(asset is Component)) all.Add(t);
            return all.Distinct().ToArray();
        }

        internal static void Clear() => loaded.Clear();
    }
}
