// Stand-in for Unity's UnityEngine.Object: names, instance ids, Destroy/DestroyImmediate, DontDestroyOnLoad,
// FindObject(s)OfType and Instantiate (a deep copy of the GameObject hierarchy and its components' serialized fields,
// references inside the copied hierarchy remapped to the copies). A destroyed Object compares equal to null.
#pragma warning disable SYSLIB0050 // the NotSerialized / Serializable flags are what Unity's serializer reads
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : objectName;
            set { if (this is Component c && c.go != null) c.go.name = value; else objectName = value; }
        }

        public int GetInstanceID() => id;
        public override string ToString() => (name ?? "") + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        internal static bool IsDead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsDead(o);
        public static bool operator ==(Object a, Object b)
        {
            bool deadA = IsDead(a), deadB = IsDead(b);
            if (deadA || deadB) return deadA && deadB;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Destroy takes effect at the end of the current frame (with the children of a GameObject).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Engine.QueueDestroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// The allowDestroyingAssets argument is ignored here, so this overload destroys exactly as
        /// the one above does. Unity refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            if (!IsDead(go)) go.tr.root.go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindActive(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindActive(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type) => Engine.FindActive(type).ToArray();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, true, position, rotation);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Clone(original, parent, false, default, default, worldPositionStays);
        public static Object Instantiate(Object original) => Clone(original, null, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation);

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation, bool worldStays = false)
        {
            if (IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (source == null)
            {   // an asset (material, sprite, ...): a copy of its fields
                // An asset is copied field by field, so its reference-type fields, such as arrays
                // and lists, stay shared with the original. Unity duplicates an asset through
                // serialization, which gives the clone its own copies.
                var asset = (Object)memberwiseClone.Invoke(original, null);
                asset.id = ++lastId;
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyHierarchy(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.tr.CopyLocal(source.tr);
            if (parent == null || worldStays)
            {
                copy.tr.localRotation = source.tr.rotation;
                copy.tr.localScale = source.tr.lossyScale;
                copy.tr.localPosition = source.tr.position;
            }
            if (parent != null) copy.tr.SetParent(parent, worldStays);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) c.OnComponentAdded();
            if (place) { copy.tr.position = position; copy.tr.rotation = rotation; }
            if (copy.activeInHierarchy) Engine.HierarchyChanged(copy, true);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyHierarchy(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name)
            {
                selfActive = source.selfActive, layer = source.layer, tag = source.tag,
                placeholder = source.placeholder, fillDepth = source.fillDepth
            };
            map[source] = go;
            map[source.tr] = go.tr;
            if (parent != null)
            {
                go.tr.parentT = parent.tr;
                parent.tr.children.Add(go.tr);
                go.tr.CopyLocal(source.tr);
            }
            foreach (var c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = go;
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                go.components.Add(copy);
                if (copy is MonoBehaviour mb) Engine.scripts.Add(mb);
                map[c] = copy;
            }
            foreach (var child in source.tr.children.ToArray())
                if (!child.destroyed) CopyHierarchy(child.go, go, map);
            return go;
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0 &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static bool IsEngineBase(Type t) =>
            t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);

        // Serialized fields are copied deeply (arrays, lists, [Serializable] classes), Object references remapped into the
        // copy; the engine stand-ins' own private state (values, strings, Object references) is copied too.
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); !IsEngineBase(t); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    object value = f.GetValue(source);
                    if (IsSerialized(f)) f.SetValue(target, CopyValue(value, f.FieldType, map, 0));
                    else if (engineType && (value == null || value is Object || value is string || f.FieldType.IsPrimitive || f.FieldType.IsEnum ||
                                            (f.FieldType.IsValueType && f.FieldType.Namespace == "UnityEngine")))
                        f.SetValue(target, value is Object o && map.TryGetValue(o, out var m) ? m : value);
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type vt = value.GetType();
            if (value is string || vt.IsPrimitive || vt.IsEnum || depth > 8) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(vt.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), vt.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)value) list.Add(CopyValue(item, vt.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            if ((vt.Attributes & TypeAttributes.Serializable) != 0 && !(value is Delegate) && vt.Assembly != typeof(object).Assembly)
            {
                object copy = memberwiseClone.Invoke(value, null);
                foreach (var f in vt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0)
                        f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, depth + 1));
                return copy;
            }
            // Any other value reaches the clone as the same reference the original holds: a
            // Dictionary, a HashSet, or an instance of a class without [Serializable]. Unity does
            // not serialize such fields, so its clone keeps whatever the field initializer or
            // constructor gives.
            return value;
        }
    }
}
