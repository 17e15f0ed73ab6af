// Stand-in for Unity's Physics2D, RaycastHit2D and LayerMask. Plain 2D physics without a solver (bodies are not pushed
// apart, except that colliders without a body stop the dynamic ones): Simulate(dt), called by the engine after each
// FixedUpdate round, integrates the bodies, applies the joints, stops bodies at static colliders, then tests the
// world bounds of all active colliders for overlap and sends OnTriggerEnter2D/Stay2D/Exit2D (Collider2D) or
// OnCollisionEnter2D/Stay2D/Exit2D (Collision2D) to the scripts on both sides. Raycast, BoxCast and OverlapCircle
// test the same shapes; like Unity's default, queries also hit triggers.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics2D
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        static readonly Vector2 s_DefaultGravity = new Vector2(0f, -9.81f);
        public static Vector2 gravity { get; set; } = s_DefaultGravity;
        public static bool queriesHitTriggers { get; set; } = true;

        static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
        static Dictionary<Pair, bool> s_Contacts = new Dictionary<Pair, bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
        {
            CheckLayer(layer1); CheckLayer(layer2);
            s_IgnoreLayers[layer1, layer2] = s_IgnoreLayers[layer2, layer1] = ignore;
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            CheckLayer(layer1); CheckLayer(layer2);
            return s_IgnoreLayers[layer1, layer2];
        }
        static void CheckLayer(int layer)
        {
            if (layer < 0 || layer > 31) throw new ArgumentOutOfRangeException(nameof(layer), "Layer numbers must be between 0 and 31.");
        }

        /// <summary>Engine reset (tests): default gravity, no ignored layers, no remembered contacts.</summary>
        internal static void ResetState()
        {
            gravity = s_DefaultGravity;
            queriesHitTriggers = true;
            Array.Clear(s_IgnoreLayers);
            s_Contacts.Clear();
        }

        // ---- simulation ----

        internal static void Simulate(float dt)
        {
            if (dt <= 0f) return;
            var bodies = new List<Rigidbody2D>();
            var joints = new List<AnchoredJoint2D>();
            var colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (go == null || !go.activeInHierarchy) continue;
                foreach (Component c in go.GetComponents<Component>())
                {
                    if (c is Rigidbody2D rb) bodies.Add(rb);
                    else if (c is AnchoredJoint2D j) joints.Add(j);
                    else if (c is Collider2D col) colliders.Add(col);
                }
            }

            Vector2 g = gravity;
            foreach (var c in colliders) c.m_StepStart = c.bounds;
            foreach (var rb in bodies) if (rb.Live) rb.Integrate(dt, g);
            // A chain of joints settles from any order after a few passes.
            for (int pass = 0; pass < 4; pass++)
                foreach (var j in joints) if (j.isActiveAndEnabled) j.Solve();
            StopAtStaticColliders(colliders);

            var current = FindContacts(colliders);
            var previous = s_Contacts;
            s_Contacts = current;
            foreach (var kv in current)
            {
                bool known = previous.TryGetValue(kv.Key, out _);
                Dispatch(kv.Key, kv.Value, known ? "Stay2D" : "Enter2D");
            }
            foreach (var kv in previous)
                // As in Unity 5, a destroyed collider sends no exit message.
                if (!current.ContainsKey(kv.Key) && !Object.IsDead(kv.Key.a) && !Object.IsDead(kv.Key.b)) Dispatch(kv.Key, kv.Value, "Exit2D");
        }

        // The one contact that is solved: a collider without a body (ground, wall, platform) stops the dynamic bodies'
        // solid colliders, judged from where they were when the step began, so that one that went through it within the
        // step is stopped too (as by continuous collision detection): a collider in or on it then goes out on the axis of
        // least overlap, one that came from outside on the axis it met it by. The body is put back out on the side it came
        // from and loses its speed into the collider.
        static void StopAtStaticColliders(List<Collider2D> colliders)
        {
            var solids = colliders.FindAll(c => c.attachedRigidbody == null && !c.isTrigger && c.isActiveAndEnabled && c.HasShape);
            if (solids.Count == 0) return;
            foreach (var c in colliders)
            {
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb == null || c.isTrigger || !c.isActiveAndEnabled || !c.HasShape || !rb.Live || !rb.Movable) continue;
                // A second pass stops a body that a stop moved past a collider tried before.
                for (int pass = 0; pass < 2; pass++)
                foreach (var s in solids)
                {
                    if (s_IgnoreLayers[c.gameObject.layer, s.gameObject.layer]) continue;
                    Bounds a = c.bounds, b = s.bounds, from = c.m_StepStart;
                    Vector2 moved = a.center - from.center;
                    float dx = Math.Min(from.max.x - b.min.x, b.max.x - from.min.x), dy = Math.Min(from.max.y - b.min.y, b.max.y - from.min.y);
                    int k = dy <= dx ? 1 : 0;
                    if (dx < 0f || dy < 0f)
                    {
                        // Every dynamic body is swept back out of static colliders this way,
                        // whatever its collision detection mode. Unity sweeps only bodies set to
                        // continuous detection, so there a fast body on the default discrete mode
                        // can pass through a thin collider.
                        if (!RayBox(from.center, moved.normalized, b.min - a.extents, b.max + a.extents, out float t, out Vector2 n) || t >= moved.magnitude) continue;
                        if (t > 0f) k = n.x != 0f ? 0 : 1;
                    }
                    bool up = from.center[k] > b.center[k];
                    float shift = up ? b.max[k] - a.min[k] : b.min[k] - a.max[k];
                    if (up ? shift <= 0f : shift >= 0f) continue;
                    Vector2 p = rb.position, v = rb.velocity;
                    p[k] += shift;
                    if (up ? v[k] < 0f : v[k] > 0f) v[k] = 0f;
                    rb.position = p;
                    rb.velocity = v;
                }
            }
        }

        struct Shape
        {
            public Collider2D collider;
            public Rigidbody2D body;
            public Vector2 min, max;
        }

        static Dictionary<Pair, bool> FindContacts(List<Collider2D> colliders)
        {
            var shapes = new List<Shape>(colliders.Count);
            foreach (var c in colliders)
            {
                if (!c.isActiveAndEnabled || !c.HasShape) continue;
                Rigidbody2D rb = c.attachedRigidbody;
                if (rb != null && !rb.simulated) continue;
                Bounds b = c.bounds;
                shapes.Add(new Shape { collider = c, body = rb, min = b.min, max = b.max });
            }
            shapes.Sort((a, b) => a.min.x.CompareTo(b.min.x));
            var result = new Dictionary<Pair, bool>();
            for (int i = 0; i < shapes.Count; i++)
            {
                Shape a = shapes[i];
                for (int k = i + 1; k < shapes.Count && shapes[k].min.x <= a.max.x; k++)
                {
                    Shape b = shapes[k];
                    if (b.min.y > a.max.y || b.max.y < a.min.y) continue;
                    if (a.body == null && b.body == null) continue;
                    if (a.body != null && ReferenceEquals(a.body, b.body)) continue;
                    if (s_IgnoreLayers[a.collider.gameObject.layer, b.collider.gameObject.layer]) continue;
                    bool trigger = a.collider.isTrigger || b.collider.isTrigger;
                    // A collision needs a body that moves by physics; triggers fire for kinematic bodies too.
                    if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) continue;
                    if (!ShapesTouch(a, b)) continue;
                    result[new Pair(a.collider, b.collider)] = trigger;
                }
            }
            return result;
        }

        static bool Dynamic(Rigidbody2D rb) => rb != null && !rb.isKinematic;

        // Bounds already overlap; circles are tested exactly against circles and boxes.
        static bool ShapesTouch(Shape a, Shape b)
        {
            var ca = a.collider as CircleCollider2D;
            var cb = b.collider as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return ((Vector2)ca.WorldCenter() - (Vector2)cb.WorldCenter()).sqrMagnitude <= r * r;
            }
            if (ca != null) return CircleTouchesBox(ca.WorldCenter(), ca.WorldRadius, b.min, b.max);
            if (cb != null) return CircleTouchesBox(cb.WorldCenter(), cb.WorldRadius, a.min, a.max);
            // Any other pair counts as touching as soon as their axis-aligned bounds overlap. So a
            // rotated box, a polygon or an edge collides by its bounds here, while Unity tests the
            // shapes themselves.
            return true;
        }

        static bool CircleTouchesBox(Vector2 center, float radius, Vector2 min, Vector2 max)
        {
            Vector2 closest = new Vector2(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y));
            return (closest - center).sqrMagnitude <= radius * radius;
        }

        static void Dispatch(Pair pair, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(pair.a, "OnTrigger" + phase, pair.b);
                Send(pair.b, "OnTrigger" + phase, pair.a);
            }
            else
            {
                Vector2 va = Velocity(pair.a), vb = Velocity(pair.b);
                Send(pair.a, "OnCollision" + phase, new Collision2D { m_Collider = pair.b, m_OtherCollider = pair.a, m_RelativeVelocity = vb - va });
                Send(pair.b, "OnCollision" + phase, new Collision2D { m_Collider = pair.a, m_OtherCollider = pair.b, m_RelativeVelocity = va - vb });
            }
        }

        static Vector2 Velocity(Collider2D c)
        {
            if (Object.IsDead(c) || Object.IsDead(c.gameObject)) return Vector2.zero;
            Rigidbody2D rb = c.attachedRigidbody;
            return rb != null ? rb.velocity : Vector2.zero;
        }

        // To the scripts on the collider's GameObject and, if the body sits on another (parent) GameObject, to that one.
        static void Send(Collider2D self, string message, object arg)
        {
            if (Object.IsDead(self) || Object.IsDead(self.gameObject)) return;
            GameObject own = self.gameObject;
            Rigidbody2D rb = self.attachedRigidbody;
            own.SendMessageToScripts(message, arg);
            if (rb != null && !ReferenceEquals(rb.gameObject, own) && !Object.IsDead(rb.gameObject))
                rb.gameObject.SendMessageToScripts(message, arg);
        }

        readonly struct Pair : IEquatable<Pair>
        {
            public readonly Collider2D a, b;
            public Pair(Collider2D x, Collider2D y)
            {
                if (x.GetInstanceID() <= y.GetInstanceID()) { a = x; b = y; } else { a = y; b = x; }
            }
            public bool Equals(Pair o) => ReferenceEquals(a, o.a) && ReferenceEquals(b, o.b);
            public override bool Equals(object o) => o is Pair p && Equals(p);
            public override int GetHashCode() => RuntimeHelpers.GetHashCode(a) * 31 + RuntimeHelpers.GetHashCode(b);
        }

        // ---- queries ----

        static List<Shape> QueryShapes(int layerMask)
        {
            var list = new List<Shape>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (!c.isActiveAndEnabled || !c.HasShape || (c.isTrigger && !queriesHitTriggers)) continue;
                    Rigidbody2D rb = c.attachedRigidbody;
                    if (rb != null && !rb.simulated) continue;
                    Bounds b = c.bounds;
                    list.Add(new Shape { collider = c, body = rb, min = b.min, max = b.max });
                }
            }
            return list;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) =>
            Raycast(origin, direction, distance, DefaultRaycastLayers);

        /// <summary>First collider along the ray; a zero direction tests the origin point only.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Shape s in QueryShapes(layerMask))
            {
                float t; Vector2 normal;
                bool hit = s.collider is CircleCollider2D circle
                    ? RayCircle(origin, dir, circle.WorldCenter(), circle.WorldRadius, out t, out normal)
                    : RayBox(origin, dir, s.min, s.max, out t, out normal);
                if (!hit || t > distance || t >= bestT) continue;
                bestT = t;
                Vector2 point = origin + dir * t;
                best = new RaycastHit2D(s.collider, point, point, normal, t, Fraction(t, distance));
            }
            return best;
        }

        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction) =>
            BoxCast(origin, size, angle, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance) =>
            BoxCast(origin, size, angle, direction, distance, DefaultRaycastLayers);

        /// <summary>First collider met by a box (size, turned by angle degrees) moved from origin along direction.</summary>
        public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
        {
            Vector2 dir = direction.normalized;
            Quaternion turn = Quaternion.Euler(0f, 0f, angle);
            Vector2 half = Vector2.zero;
            foreach (var corner in new[] { new Vector2(size.x, size.y), new Vector2(size.x, -size.y) })
            {
                Vector2 r = turn * (Vector3)(corner * 0.5f);
                half = Vector2.Max(half, new Vector2(Math.Abs(r.x), Math.Abs(r.y)));
            }
            var best = new RaycastHit2D();
            float bestT = float.PositiveInfinity;
            foreach (Shape s in QueryShapes(layerMask))
            {
                // The cast box is grown to the axis-aligned box that encloses it when turned by
                // angle. Every target, circles included, is taken as its bounds. So a hit comes at
                // or before the distance Unity's exact sweep gives for turned boxes, circles and
                // polygon corners.
                if (!RayBox(origin, dir, s.min - half, s.max + half, out float t, out Vector2 normal) || t > distance || t >= bestT) continue;
                bestT = t;
                Vector2 centroid = origin + dir * t;
                Vector2 point = new Vector2(Mathf.Clamp(centroid.x, s.min.x, s.max.x), Mathf.Clamp(centroid.y, s.min.y, s.max.y));
                best = new RaycastHit2D(s.collider, point, centroid, normal, t, Fraction(t, distance));
            }
            return best;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => OverlapCircleAll(point, radius, DefaultRaycastLayers);
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var found = new List<Collider2D>();
            foreach (Shape s in QueryShapes(layerMask))
            {
                bool hit = s.collider is CircleCollider2D circle
                    ? ((Vector2)circle.WorldCenter() - point).sqrMagnitude <= (radius + circle.WorldRadius) * (radius + circle.WorldRadius)
                    : CircleTouchesBox(point, radius, s.min, s.max);
                if (hit) found.Add(s.collider);
            }
            return found.ToArray();
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircle(point, radius, DefaultRaycastLayers);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            var all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        static float Fraction(float t, float distance) => float.IsInfinity(distance) || distance <= 0f ? 0f : t / distance;

        // Slab test; a ray that starts inside hits at 0 (like queriesStartInColliders) with the normal against the ray.
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            if (o.x >= min.x && o.x <= max.x && o.y >= min.y && o.y <= max.y) return true;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector2 nmin = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = o[axis], da = d[axis], lo = min[axis], hi = max[axis];
                if (Math.Abs(da) < 1e-12f)
                {
                    if (oa < lo || oa > hi) return false;
                    continue;
                }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                Vector2 n = Vector2.zero;
                n[axis] = -Math.Sign(da);
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; nmin = n; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax || tmax < 0f) return false;
            }
            if (float.IsNegativeInfinity(tmin)) return false;
            t = tmin;
            normal = nmin;
            return true;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t, out Vector2 normal)
        {
            t = 0f;
            normal = -d;
            Vector2 m = o - c;
            float cc = Vector2.Dot(m, m) - r * r;
            if (cc <= 0f) return true;
            float b = Vector2.Dot(m, d);
            float disc = b * b - cc;
            if (d.sqrMagnitude == 0f || b > 0f || disc < 0f) return false;
            t = -b - (float)Math.Sqrt(disc);
            normal = (o + d * t - c).normalized;
            return true;
        }
    }

    public struct RaycastHit2D
    {
        Collider2D m_Collider;
        Vector2 m_Point, m_Centroid, m_Normal;
        float m_Distance, m_Fraction;

        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 centroid, Vector2 normal, float distance, float fraction)
        {
            m_Collider = collider; m_Point = point; m_Centroid = centroid; m_Normal = normal; m_Distance = distance; m_Fraction = fraction;
        }

        public Collider2D collider => m_Collider;
        public Vector2 point { get => m_Point; set => m_Point = value; }
        public Vector2 centroid { get => m_Centroid; set => m_Centroid = value; }
        public Vector2 normal { get => m_Normal; set => m_Normal = value; }
        public float distance { get => m_Distance; set => m_Distance = value; }
        public float fraction { get => m_Fraction; set => m_Fraction = value; }
        public Rigidbody2D rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.m_Collider != null;
    }

    /// <summary>Layers by number; the names are the project's layer table (Unity's built-in ones plus those the game names).</summary>
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[11] = "Rope";
            s_Names[12] = "Rocket";
            s_Names[13] = "PortalLayer";
            s_Names[14] = "StuntCollider";
        }

        int m_Mask;

        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int intVal) => new LayerMask { m_Mask = intVal };

        public static int NameToLayer(string layerName)
        {
            for (int i = 0; i < 32; i++) if (s_Names[i] != null && s_Names[i] == layerName) return i;
            return -1;
        }

        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? s_Names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException(nameof(layerNames));
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
