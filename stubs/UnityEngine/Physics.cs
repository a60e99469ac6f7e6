// Stand-in for the Unity engine's physics (UnityEngine): colliders as boxes in world space (no rotation),
// trigger and collision messages at each fixed step, rays, and rigidbodies that move by their velocity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p)
        {
            Vector3 a = min, b = max;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z;
        }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }
        public Bounds bounds
        {
            get
            {
                // The box is the scaled size laid along world axes, ignoring the transform's
                // rotation, unlike Unity, whose bounds enclose the rotated collider.
                var s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        internal bool Live { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 LocalSize
        {
            get
            {
                var s = Vector3.one * radius * 2;
                s[direction] = Math.Max(height, radius * 2);
                return s;
            }
        }
    }
    /// <summary>A mesh collider's box is the unit cube, scaled by its transform.</summary>
    public class MeshCollider : Collider
    {
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public bool isKinematic;
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] public Vector3 angularVelocity;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// Velocity changes at once here, whereas Unity applies added forces at the next physics
        /// step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }
        public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
        // Torque acts on a unit inertia scaled by mass.
        public void AddTorque(Vector3 torque) { if (!isKinematic) angularVelocity += torque / mass * Time.fixedDeltaTime; }
        public void AddRelativeTorque(Vector3 torque) { AddTorque(transform.rotation * torque); }
        public void AddRelativeTorque(float x, float y, float z) { AddRelativeTorque(new Vector3(x, y, z)); }

        internal void Simulate(float dt)
        {
            if (isKinematic) return;
            // Gravity is fixed here, whereas Unity reads it from Physics.gravity.
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity *= 1f / (1f + angularDrag * dt);
            transform.position += velocity * dt;
            float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (angle > 1e-5f) transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
        }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        static readonly List<Collider> colliders = new List<Collider>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { colliders.Clear(); touching.Clear(); }
        internal static void Add(Collider c) { if (!colliders.Contains(c)) colliders.Add(c); }
        internal static void Remove(Collider c) { colliders.Remove(c); }

        internal static void Simulate(float dt)
        {
            foreach (var go in Host.Objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var rb in go.GetComponents<Rigidbody>()) rb.Simulate(dt);
            var live = colliders.Where(c => c.Live).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    // A trigger is paired with any collider even when neither has a Rigidbody,
                    // whereas Unity reports trigger contacts only when at least one has one;
                    // overlapping bodies are never pushed apart either, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger && !Dynamic(a) && !Dynamic(b)) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var p in now)
                Notify(p, touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in touching)
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Notify(p, "Exit");
            touching = now;
        }

        static bool Dynamic(Collider c) { var rb = c.attachedRigidbody; return rb != null && !rb.isKinematic; }

        static void Notify((Collider, Collider) p, string phase)
        {
            var (a, b) = p;
            if (a.isTrigger || b.isTrigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
            }
            else if (phase != "Stay")
            {
                // No OnCollisionStay is sent, unlike Unity, which sends it on every step a contact
                // lasts.
                Send(a, "OnCollision" + phase, new Collision { collider = b });
                Send(b, "OnCollision" + phase, new Collision { collider = a });
            }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (to.destroyed) return;
            // Only scripts on the collider's own object get the message; Unity also sends it to
            // the object holding the attached Rigidbody.
            foreach (var c in to.gameObject.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.Has(mb, message)) Messages.Call(mb, message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity); }
        // As in Unity, rays without a layer mask pass through the "Ignore Raycast" layer (2).
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            var dir = direction.normalized;
            if (dir.sqrMagnitude < 1e-9f) return false;
            float best = float.MaxValue;
            foreach (var c in colliders)
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                if (Slab(origin, dir, b, out float t, out Vector3 normal) && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
                }
            }
            return hit.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hit)
        {
            return Raycast(start, end - start, out hit, Vector3.Distance(start, end));
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tHit, out Vector3 normal)
        {
            float tMin = 0f, tMax = float.MaxValue;
            normal = Vector3.zero; tHit = 0;
            Vector3 mn = b.min, mx = b.max;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < mn[i] || o[i] > mx[i]) return false;
                    continue;
                }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                float sign = -1f;
                if (t1 > t2) { var tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tMin) { tMin = t1; normal = Vector3.zero; normal[i] = sign; }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax) return false;
            }
            tHit = tMin;
            return true;
        }

    }
}
