// Stand-in for Unity's 2D rigidbodies and joints (Rigidbody2D, ForceMode2D, RigidbodyConstraints2D, Joint2D,
// AnchoredJoint2D, HingeJoint2D). Plain physics, no solver: Physics2D.Simulate integrates each awake, simulated body
// into its transform (a non-kinematic one first takes gravity * gravityScale, forces and drag into its velocity; a
// kinematic one moves only by the velocity it is given), then pulls every joined body so that its anchor sits on the
// connected body's connectedAnchor. The body's position and rotation are its transform's.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezePosition = FreezePositionX | FreezePositionY,
        FreezeAll = FreezePosition | FreezeRotation
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] Vector2 m_Velocity;
        [SerializeField] float m_AngularVelocity;   // degrees per second, like Unity
        [SerializeField] float m_Mass = 1f;
        [SerializeField] float m_Drag;
        [SerializeField] float m_AngularDrag = 0.05f;
        [SerializeField] float m_GravityScale = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_Simulated = true;
        [SerializeField] RigidbodyConstraints2D m_Constraints;
        [SerializeField] float m_Rotation;          // unwrapped angle, kept in step with the transform
        bool m_Asleep;
        Vector2 m_Force;
        float m_Torque;
        bool m_HasMovePosition, m_HasMoveRotation;
        Vector2 m_MovePosition;
        float m_MoveRotation;

        public Vector2 position
        {
            get => transform.position;
            set { var t = transform; t.position = new Vector3(value.x, value.y, t.position.z); }
        }

        // Unity's body angle is not wrapped to 0..360; it follows the transform's z angle by the shortest turn.
        public float rotation
        {
            get
            {
                float z = transform.eulerAngles.z;
                m_Rotation += Mathf.DeltaAngle(m_Rotation, z);
                return m_Rotation;
            }
            set
            {
                m_Rotation = value;
                var t = transform;
                Vector3 e = t.eulerAngles;
                t.rotation = Quaternion.Euler(e.x, e.y, value);
            }
        }

        public Vector2 velocity { get => m_Velocity; set { m_Velocity = value; if (value.sqrMagnitude > 0f) m_Asleep = false; } }
        public float angularVelocity { get => m_AngularVelocity; set { m_AngularVelocity = value; if (value != 0f) m_Asleep = false; } }
        public float mass { get => m_Mass; set => m_Mass = Math.Max(value, 0.0001f); }
        public float drag { get => m_Drag; set => m_Drag = Math.Max(value, 0f); }
        public float angularDrag { get => m_AngularDrag; set => m_AngularDrag = Math.Max(value, 0f); }
        public float gravityScale { get => m_GravityScale; set => m_GravityScale = value; }
        /// <summary>Kinematic bodies ignore gravity and forces and move only by the velocity they are given; switching
        /// to kinematic stops the body.</summary>
        public bool isKinematic
        {
            get => m_IsKinematic;
            set
            {
                if (value && !m_IsKinematic) { m_Velocity = Vector2.zero; m_AngularVelocity = 0f; }
                m_IsKinematic = value;
            }
        }
        public bool simulated { get => m_Simulated; set => m_Simulated = value; }
        public RigidbodyConstraints2D constraints { get => m_Constraints; set => m_Constraints = value; }

        /// <summary>Rotational inertia from the attached colliders' extent (a box or disc of the body's mass).</summary>
        public float inertia
        {
            get
            {
                float best = 0f;
                foreach (var c in gameObject.GetComponentsInChildren<Collider2D>(true))
                {
                    if (c.attachedRigidbody != this) continue;
                    Vector2 size = c.LocalSize(), arm = (Vector2)c.WorldCenter() - position;
                    float i = c is CircleCollider2D ? 0.5f * Sq(size.x * 0.5f) : (Sq(size.x) + Sq(size.y)) / 12f;
                    i += arm.sqrMagnitude;
                    best = Math.Max(best, i);
                }
                return m_Mass * (best > 0f ? best : 1f / 6f);
            }
        }

        static float Sq(float f) => f * f;

        public bool IsSleeping() => m_Asleep;
        public bool IsAwake() => !m_Asleep;
        public void Sleep() { m_Asleep = true; m_Velocity = Vector2.zero; m_AngularVelocity = 0f; m_Force = Vector2.zero; m_Torque = 0f; }
        public void WakeUp() { m_Asleep = false; }

        /// <summary>Moves the body to the position during the next physics step.</summary>
        public void MovePosition(Vector2 position) { m_MovePosition = position; m_HasMovePosition = true; m_Asleep = false; }
        /// <summary>Turns the body to the angle (degrees) during the next physics step.</summary>
        public void MoveRotation(float angle) { m_MoveRotation = angle; m_HasMoveRotation = true; m_Asleep = false; }

        public void AddForce(Vector2 force) => AddForce(force, ForceMode2D.Force);
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_IsKinematic) return;
            m_Asleep = false;
            if (mode == ForceMode2D.Impulse) m_Velocity += force / m_Mass;
            else m_Force += force;
        }
        public void AddRelativeForce(Vector2 relativeForce) => AddRelativeForce(relativeForce, ForceMode2D.Force);
        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode) => AddForce(transform.rotation * (Vector3)relativeForce, mode);

        public void AddTorque(float torque) => AddTorque(torque, ForceMode2D.Force);
        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (m_IsKinematic) return;
            m_Asleep = false;
            if (mode == ForceMode2D.Impulse) m_AngularVelocity += torque / inertia * Mathf.Rad2Deg;
            else m_Torque += torque;
        }

        /// <summary>A force at a world point: the force on the body plus the turn it gives around the body's position.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => AddForceAtPosition(force, position, ForceMode2D.Force);
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode)
        {
            if (m_IsKinematic) return;
            Vector2 r = position - this.position;
            AddForce(force, mode);
            AddTorque(r.x * force.y - r.y * force.x, mode);
        }

        public Vector2 GetPoint(Vector2 point) => transform.InverseTransformPoint(point);
        public Vector2 GetRelativePoint(Vector2 relativePoint) => transform.TransformPoint(relativePoint);

        internal bool Live => !destroyed && gameObject != null && gameObject.activeInHierarchy && m_Simulated;

        // One fixed step: forces, gravity and drag into velocity, velocity into the transform; MovePosition/MoveRotation
        // requested since the last step replace the integrated pose.
        internal void Integrate(float dt, Vector2 gravity)
        {
            if (m_Asleep) { m_Force = Vector2.zero; m_Torque = 0f; m_HasMovePosition = m_HasMoveRotation = false; return; }
            Vector2 start = position, pos = start;
            float startRot = rotation, rot = startRot;
            if (!m_IsKinematic)
            {
                m_Velocity += (gravity * m_GravityScale + m_Force / m_Mass) * dt;
                m_Velocity *= 1f / (1f + m_Drag * dt);
                if (m_Torque != 0f) m_AngularVelocity += m_Torque / inertia * Mathf.Rad2Deg * dt;
                m_AngularVelocity *= 1f / (1f + m_AngularDrag * dt);
            }
            m_Force = Vector2.zero;
            m_Torque = 0f;
            bool freezeX = (m_Constraints & RigidbodyConstraints2D.FreezePositionX) != 0;
            bool freezeY = (m_Constraints & RigidbodyConstraints2D.FreezePositionY) != 0;
            bool freezeR = (m_Constraints & RigidbodyConstraints2D.FreezeRotation) != 0;
            if (freezeX) m_Velocity.x = 0f;
            if (freezeY) m_Velocity.y = 0f;
            if (freezeR) m_AngularVelocity = 0f;
            pos += m_Velocity * dt;
            rot += m_AngularVelocity * dt;
            if (m_HasMovePosition)
            {   // a kinematic body goes exactly there; a dynamic one keeps its frozen axes
                pos = new Vector2(freezeX && !m_IsKinematic ? start.x : m_MovePosition.x, freezeY && !m_IsKinematic ? start.y : m_MovePosition.y);
                m_HasMovePosition = false;
            }
            if (m_HasMoveRotation)
            {
                if (!freezeR || m_IsKinematic) rot = m_MoveRotation;
                m_HasMoveRotation = false;
            }
            if (pos != start) position = pos;
            if (rot != startRot) rotation = rot;
        }

        internal bool Movable => !m_IsKinematic && !m_Asleep && (m_Constraints & RigidbodyConstraints2D.FreezePosition) != RigidbodyConstraints2D.FreezePosition;
    }

    [RequireComponent(typeof(Rigidbody2D))]
    public class Joint2D : Behaviour
    {
        Rigidbody2D m_ConnectedBody;   // not [SerializeField]: a joint without a body must stay without one
        [SerializeField] bool m_EnableCollision;

        public Rigidbody2D connectedBody
        {
            get => m_ConnectedBody;
            set
            {
                m_ConnectedBody = value;
                if (this is AnchoredJoint2D a) a.m_NeedsConfigure = true;
                // Joining bodies wakes them, as in Unity.
                if (value != null) value.WakeUp();
                if (attachedRigidbody != null) attachedRigidbody.WakeUp();
            }
        }
        public bool enableCollision { get => m_EnableCollision; set => m_EnableCollision = value; }
        public Rigidbody2D attachedRigidbody => gameObject.GetComponents<Rigidbody2D>() is var a && a.Length > 0 ? a[0] : null;
    }

    public class AnchoredJoint2D : Joint2D
    {
        [SerializeField] Vector2 m_Anchor;
        [SerializeField] Vector2 m_ConnectedAnchor;
        [SerializeField] bool m_AutoConfigureConnectedAnchor = true;
        [SerializeField] internal bool m_NeedsConfigure = true;

        public Vector2 anchor { get => m_Anchor; set { m_Anchor = value; m_NeedsConfigure = true; } }
        public Vector2 connectedAnchor { get { Configure(); return m_ConnectedAnchor; } set { m_ConnectedAnchor = value; m_NeedsConfigure = false; } }
        public bool autoConfigureConnectedAnchor
        {
            get => m_AutoConfigureConnectedAnchor;
            set { m_AutoConfigureConnectedAnchor = value; m_NeedsConfigure = true; }
        }

        // With autoConfigureConnectedAnchor the connected anchor is put where the anchor is now, so the joint holds
        // the bodies as they stand.
        void Configure()
        {
            if (!m_AutoConfigureConnectedAnchor || !m_NeedsConfigure || destroyed) return;
            m_NeedsConfigure = false;
            Vector3 world = transform.TransformPoint(m_Anchor);
            Rigidbody2D other = connectedBody;
            m_ConnectedAnchor = other != null ? (Vector2)other.transform.InverseTransformPoint(world) : (Vector2)world;
        }

        /// <summary>The connected anchor in world space (a world point when there is no connected body).</summary>
        internal Vector2 ConnectedWorldPoint()
        {
            Vector2 ca = connectedAnchor;
            Rigidbody2D other = connectedBody;
            return other != null ? (Vector2)other.transform.TransformPoint(ca) : ca;
        }

        // Plain position constraint: the own body is moved so its anchor lands on the connected anchor; its velocity
        // follows the connected body's so the pull does not build up.
        internal void Solve()
        {
            Rigidbody2D body = attachedRigidbody;
            if (body == null || !body.Live || !body.Movable) return;
            Rigidbody2D other = connectedBody;
            if (other != null && !other.Live) return;
            Vector2 delta = ConnectedWorldPoint() - (Vector2)transform.TransformPoint(m_Anchor);
            if (delta.sqrMagnitude < 1e-12f) return;
            body.position = body.position + delta;
            Vector2 v = body.velocity;
            Vector2 target = other != null ? other.velocity : Vector2.zero;
            float len = delta.magnitude;
            Vector2 n = delta / len;
            float along = Vector2.Dot(v - target, n);
            if (along < 0f) body.velocity = v - n * along;   // no speed away from the connected anchor
        }
    }

    public class HingeJoint2D : AnchoredJoint2D { }
}
