// Stand-in for Unity's 2D colliders (Collider2D, CircleCollider2D, BoxCollider2D, PolygonCollider2D) and Collision2D.
// A collider's shape counts by its world bounds (transform position, rotation and scale applied to offset and
// shape); Physics2D tests those bounds for trigger/collision messages and queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;
        [SerializeField] Vector2 m_Offset;
        internal Bounds m_StepStart;   // the bounds when the physics step began (Physics2D stops fast bodies by it)

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Vector2 offset { get => m_Offset; set => m_Offset = value; }

        /// <summary>The Rigidbody2D on this GameObject or the nearest parent that has one.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var bodies = t.gameObject.GetComponents<Rigidbody2D>();
                    if (bodies.Length > 0) return bodies[0];
                }
                return null;
            }
        }

        /// <summary>World-space axis-aligned bounds of the shape.</summary>
        public Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(m_Offset), Vector3.zero);
                foreach (Vector2 p in WorldOutline()) b.Encapsulate(new Vector3(p.x, p.y, b.center.z));
                return b;
            }
        }

        public bool OverlapPoint(Vector2 point) => isActiveAndEnabled && HasShape && ContainsPoint(point);

        internal virtual bool HasShape => true;
        /// <summary>Width and height of the shape, scaled but not turned (for the body's inertia).</summary>
        internal virtual Vector2 LocalSize() => Vector2.zero;
        internal Vector2 Scaled(Vector2 v) { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(v.x * s.x), Math.Abs(v.y * s.y)); }
        internal Vector3 WorldCenter() => transform.TransformPoint(m_Offset);
        internal virtual bool ContainsPoint(Vector2 p) => bounds is var b && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;

        // Corner points of the shape in world space (local shape points moved by offset, then by the transform).
        internal virtual IEnumerable<Vector2> WorldOutline()
        {
            yield return transform.TransformPoint(m_Offset);
        }

        internal IEnumerable<Vector2> ToWorld(IEnumerable<Vector2> local)
        {
            Transform t = transform;
            foreach (Vector2 p in local) yield return t.TransformPoint(p + m_Offset);
        }
    }

    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;

        public float radius { get => m_Radius; set => m_Radius = Math.Max(value, 0f); }

        internal float WorldRadius
        {
            get { Vector3 s = transform.lossyScale; return m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
        }

        internal override bool ContainsPoint(Vector2 p) => ((Vector2)WorldCenter() - p).sqrMagnitude <= WorldRadius * WorldRadius;
        internal override Vector2 LocalSize() => new Vector2(WorldRadius * 2f, WorldRadius * 2f);

        internal override IEnumerable<Vector2> WorldOutline()
        {
            Vector2 c = WorldCenter();
            float r = WorldRadius;
            yield return c + new Vector2(-r, -r);
            yield return c + new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;

        public Vector2 size { get => m_Size; set => m_Size = value; }
        internal override Vector2 LocalSize() => Scaled(m_Size);

        internal override IEnumerable<Vector2> WorldOutline()
        {
            Vector2 h = m_Size * 0.5f;
            return ToWorld(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) });
        }
    }

    /// <summary>Paths of points; a new one holds a single 1 x 1 square path around its origin.</summary>
    public class PolygonCollider2D : Collider2D
    {
        [SerializeField] Vector2[][] m_Paths =
        {
            new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) }
        };

        public int pathCount
        {
            get => m_Paths.Length;
            set
            {
                if (value < 0) throw new ArgumentOutOfRangeException(nameof(value));
                int old = m_Paths.Length;
                Array.Resize(ref m_Paths, value);
                for (int i = old; i < value; i++) m_Paths[i] = new Vector2[0];
            }
        }

        public Vector2[] points
        {
            get => m_Paths.Length > 0 ? (Vector2[])m_Paths[0].Clone() : new Vector2[0];
            set
            {
                if (value == null) throw new ArgumentNullException(nameof(value));
                m_Paths = new[] { (Vector2[])value.Clone() };
            }
        }

        public Vector2[] GetPath(int index)
        {
            if (index < 0 || index >= m_Paths.Length) throw new ArgumentOutOfRangeException(nameof(index), "Path " + index + " does not exist.");
            return (Vector2[])m_Paths[index].Clone();
        }

        public void SetPath(int index, Vector2[] points)
        {
            if (index < 0 || index >= m_Paths.Length) throw new ArgumentOutOfRangeException(nameof(index), "Path " + index + " does not exist.");
            if (points == null) throw new ArgumentNullException(nameof(points));
            m_Paths[index] = (Vector2[])points.Clone();
        }

        public int GetTotalPointCount()
        {
            int n = 0;
            foreach (var p in m_Paths) n += p.Length;
            return n;
        }

        internal override bool HasShape => GetTotalPointCount() > 0;

        internal override Vector2 LocalSize()
        {
            if (!HasShape) return Vector2.zero;
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = -min;
            foreach (var path in m_Paths)
                foreach (Vector2 p in path) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
            return Scaled(max - min);
        }

        internal override IEnumerable<Vector2> WorldOutline()
        {
            foreach (var path in m_Paths)
                foreach (Vector2 p in ToWorld(path)) yield return p;
        }
    }

    /// <summary>What a script's OnCollisionEnter2D/Exit2D gets: the other collider and body, and this side's.</summary>
    public class Collision2D
    {
        internal Collider2D m_Collider, m_OtherCollider;
        internal Vector2 m_RelativeVelocity;

        public Collider2D collider => m_Collider;
        public Collider2D otherCollider => m_OtherCollider;
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Rigidbody2D otherRigidbody => m_OtherCollider != null ? m_OtherCollider.attachedRigidbody : null;
        public Vector2 relativeVelocity => m_RelativeVelocity;
        public bool enabled => m_Collider != null && m_OtherCollider != null;

        /// <summary>The other body's GameObject, or the other collider's when it has no body.</summary>
        public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : m_Collider != null ? m_Collider.gameObject : null;
        public Transform transform => gameObject != null ? gameObject.transform : null;
    }
}
