// Stand-in for Unity's UnityEngine.Transform and RectTransform: parent and children, sibling order, local and world
// position / rotation / scale (world composed from the parents' position, rotation and scale), Find by name or path,
// and the RectTransform layout values (anchors, pivot, sizeDelta, anchoredPosition, offsets, rect). Every GameObject
// has a RectTransform; a root's parent rect is the screen, centred on the origin. A placeholder's transform answers
// GetChild(i) and Find(name) with new child placeholders where the scene would have had them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector2 anchored;    // position of the pivot relative to the anchor reference point (x, y)
        internal float z;
        internal Quaternion lrot = Quaternion.identity;
        internal Vector3 lscale = Vector3.one;

        internal Transform() { }

        internal virtual Vector2 AnchorReference() => Vector2.zero;

        public Vector3 localPosition
        {
            get { var a = AnchorReference(); return new Vector3(a.x + anchored.x, a.y + anchored.y, z); }
            set { var a = AnchorReference(); anchored = new Vector2(value.x - a.x, value.y - a.y); z = value.z; }
        }
        public Quaternion localRotation { get => lrot; set => lrot = value; }
        public Vector3 localEulerAngles { get => lrot.eulerAngles; set => lrot = Quaternion.Euler(value); }
        public Vector3 localScale { get => lscale; set => lscale = value; }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lrot : parentT.rotation * lrot;
            set => lrot = parentT == null ? value : Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? lscale : Vector3.Scale(parentT.lossyScale, lscale);

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Vector3 TransformPoint(Vector3 point)
        {
            var p = localPosition + lrot * Vector3.Scale(lscale, point);
            return parentT == null ? p : parentT.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var p = parentT == null ? point : parentT.InverseTransformPoint(point);
            p = Inverse(lrot) * (p - localPosition);
            return new Vector3(Div(p.x, lscale.x), Div(p.y, lscale.y), Div(p.z, lscale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            while (go.placeholder && index >= children.Count) Engine.NewChildPlaceholder(this, "child" + children.Count);
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        // A name, or a path "a/b" through the children.
        public Transform Find(string name)
        {
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null && t.go.placeholder) next = Engine.NewChildPlaceholder(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) => Find(name);

        public bool IsChildOf(Transform parent)
        {
            for (var t = this; t != null; t = t.parentT) if (t == parent) return true;
            return false;
        }

        public void SetParent(Transform parent) => SetParent(parent, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, parentT)) return;
            if (parent != null && parent.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its descendants."); return; }
            bool wasActive = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
            {
                lrot = parent == null ? rot : Inverse(parent.rotation) * rot;
                var ps = parent == null ? Vector3.one : parent.lossyScale;
                lscale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                position = pos;
            }
            if (wasActive != go.activeInHierarchy) Engine.HierarchyChanged(go, !wasActive);
        }

        internal List<Transform> Siblings => parentT != null ? parentT.children : null;

        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.RootIndex(go);

        public void SetSiblingIndex(int index)
        {
            var list = Siblings;
            // A root transform stays where it is in this stub. In Unity, SetSiblingIndex on a root
            // also reorders it among the scene's root objects.
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void Rotate(float xAngle, float yAngle, float zAngle) => lrot = lrot * Quaternion.Euler(xAngle, yAngle, zAngle);
        public void Rotate(Vector3 eulerAngles) => Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
        public void Translate(Vector3 translation) => Translate(translation.x, translation.y, translation.z);

        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal void CopyLocal(Transform source)
        {
            anchored = source.anchored; z = source.z; lrot = source.lrot; lscale = source.lscale;
            if (this is RectTransform r && source is RectTransform s)
            {
                r.aMin = s.aMin; r.aMax = s.aMax; r.piv = s.piv; r.size = s.size;
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis { Horizontal = 0, Vertical = 1 }

        internal RectTransform() { }

        internal Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100f, 100f);

        public Vector2 anchorMin { get => aMin; set => aMin = value; }
        public Vector2 anchorMax { get => aMax; set => aMax = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 anchoredPosition { get => anchored; set => anchored = value; }

        public Vector2 offsetMin
        {
            get => anchored - Vector2.Scale(size, piv);
            set
            {
                var offset = value - offsetMin;
                size -= offset;
                anchored += Vector2.Scale(offset, Vector2.one - piv);
            }
        }

        public Vector2 offsetMax
        {
            get => anchored + Vector2.Scale(size, Vector2.one - piv);
            set
            {
                var offset = value - offsetMax;
                size += offset;
                anchored += Vector2.Scale(offset, piv);
            }
        }

        internal Rect ParentRect() =>
            parentT is RectTransform p ? p.rect : new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height);

        public Rect rect
        {
            get
            {
                var pr = ParentRect();
                float w = pr.width * (aMax.x - aMin.x) + size.x, h = pr.height * (aMax.y - aMin.y) + size.y;
                return new Rect(-piv.x * w, -piv.y * h, w, h);
            }
        }

        internal override Vector2 AnchorReference()
        {
            var pr = ParentRect();
            return new Vector2(pr.x + pr.width * (aMin.x + (aMax.x - aMin.x) * piv.x),
                               pr.y + pr.height * (aMin.y + (aMax.y - aMin.y) * piv.y));
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var pr = ParentRect();
            if (axis == Axis.Horizontal) this.size.x = size - pr.width * (aMax.x - aMin.x);
            else this.size.y = size - pr.height * (aMax.y - aMin.y);
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
