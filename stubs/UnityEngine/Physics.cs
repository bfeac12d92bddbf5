// Plain stand-in for the Unity engine: box colliders as axis-aligned boxes, rigidbodies moved by
// their velocity, trigger and collision messages, ray casts and sphere overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector3 h = new Vector3(Math.Abs(s.x * size.x), Math.Abs(s.y * size.y), Math.Abs(s.z * size.z)) * 0.5f;
                Vector3 ax = transform.right, ay = transform.up, az = transform.forward;
                Vector3 extent = new Vector3(
                    Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                    Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                    Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z) * 2f;
                return new Bounds(transform.TransformPoint(center), extent);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        public bool useGravity = true;
        public bool detectCollisions = true;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        /// <summary>
        /// The velocity changes at once in this stub, while Unity gathers the forces and applies
        /// them at the next physics step.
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
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 dir = transform.position - explosionPosition;
            float distance = dir.magnitude;
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
            // Here the upwards modifier is added to the push direction, while Unity moves the
            // explosion centre that many units down before it takes the direction.
            Vector3 push = (dir.normalized + Vector3.up * upwardsModifier).normalized;
            AddForce(push * explosionForce * falloff, mode);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Gravity is a fixed constant in this stub, unlike Unity, where Physics.gravity can be
        /// set.
        /// </summary>
        const float Gravity = -9.81f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        static List<Collider> Active()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Collider c in go.GetComponents<Collider>())
                        if (c.enabled && (c.attachedRigidbody == null || c.attachedRigidbody.detectCollisions)) list.Add(c);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Engine.AllObjects())
                if (go.activeInHierarchy)
                    foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
                        if (!rb.isKinematic)
                        {
                            if (rb.useGravity) rb.velocity += Vector3.up * Gravity * dt;
                            Vector3 p = rb.transform.position + rb.velocity * dt;
                            // The floor is flat at height 0 everywhere; a falling body stops on it.
                            if (rb.useGravity && p.y < 0) { p.y = 0; rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); }
                            rb.transform.position = p;
                        }

            List<Collider> colliders = Active();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
                    if (ra == null && rbb == null) continue;
                    if (ra != null && ra == rbb) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(Key(a, b));
                }
            foreach (var pair in now.ToList())
            {
                Collider a = pair.Item1, b = pair.Item2;
                bool trigger = a.isTrigger || b.isTrigger;
                bool fresh = !touching.Contains(pair);
                if (trigger)
                {
                    string message = fresh ? "OnTriggerEnter" : "OnTriggerStay";
                    Deliver(a, message, b);
                    Deliver(b, message, a);
                }
                else
                {
                    // Solid bodies are kept apart on every step; the message is for the first contact.
                    Resolve(a, b);
                    // This stub sends only OnCollisionEnter for solid contacts and never the
                    // OnCollisionStay or OnCollisionExit that Unity sends.
                    if (!fresh) continue;
                    Deliver(a, "OnCollisionEnter", MakeCollision(a, b));
                    Deliver(b, "OnCollisionEnter", MakeCollision(b, a));
                }
            }
            // A pair is told of its exit only when both colliders are still on and apart; one that is
            // turned off, deactivated or destroyed inside a trigger sends no OnTriggerExit.
            var on = new HashSet<Collider>(colliders);
            foreach (var pair in touching)
                if (!now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger) && on.Contains(pair.Item1) && on.Contains(pair.Item2))
                {
                    Deliver(pair.Item1, "OnTriggerExit", pair.Item2);
                    Deliver(pair.Item2, "OnTriggerExit", pair.Item1);
                }
            touching = now;
        }

        static (Collider, Collider) Key(Collider a, Collider b) { return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a); }

        static void Deliver(Collider target, string message, object argument)
        {
            if (!target || !target.gameObject.activeInHierarchy) return;
            foreach (Component c in target.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(c, message, argument);
            Rigidbody rb = target.attachedRigidbody;
            if (rb != null && rb.gameObject != target.gameObject)
                foreach (Component c in rb.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(c, message, argument);
        }

        /// <summary>The normal on self's side points away from the other collider, along the axis of least overlap.</summary>
        static Vector3 Normal(Collider self, Collider other)
        {
            Bounds s = self.bounds, o = other.bounds;
            float px = Math.Min(s.max.x - o.min.x, o.max.x - s.min.x);
            float pz = Math.Min(s.max.z - o.min.z, o.max.z - s.min.z);
            float py = Math.Min(s.max.y - o.min.y, o.max.y - s.min.y);
            if (px <= pz && px <= py) return new Vector3(s.center.x >= o.center.x ? 1 : -1, 0, 0);
            if (pz <= py) return new Vector3(0, 0, s.center.z >= o.center.z ? 1 : -1);
            return new Vector3(0, s.center.y >= o.center.y ? 1 : -1, 0);
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds s = self.bounds;
            var contact = new ContactPoint { point = other.bounds.ClosestPoint(s.center), normal = Normal(self, other) };
            // Each Collision carries a single contact point in this stub, while Unity can report
            // several.
            return new Collision { collider = other, contacts = new[] { contact } };
        }

        /// <summary>A moving body is pushed back out of what it hit.</summary>
        static void Resolve(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            // When both bodies are dynamic, only a is pushed out and mass plays no part, while
            // Unity's solver moves both bodies.
            Collider mover = ra != null && !ra.isKinematic ? a : rb != null && !rb.isKinematic ? b : null;
            if (mover == null) return;
            Collider other = mover == a ? b : a;
            Vector3 n = Normal(mover, other);
            Bounds m = mover.bounds, o = other.bounds;
            float depth = n.x != 0 ? Math.Min(m.max.x - o.min.x, o.max.x - m.min.x)
                : n.z != 0 ? Math.Min(m.max.z - o.min.z, o.max.z - m.min.z) : Math.Min(m.max.y - o.min.y, o.max.y - m.min.y);
            Rigidbody body = mover.attachedRigidbody;
            body.transform.position += n * depth;
            float into = Vector3.Dot(body.velocity, n);
            if (into < 0) body.velocity -= n * into;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            float best = float.PositiveInfinity;
            foreach (Collider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                if (!Slab(origin, dir, b, out float t, out Vector3 normal) || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = normal };
            }
            return hitInfo.collider != null;
        }

        static bool Slab(Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
        {
            tNear = float.NegativeInfinity; float tFar = float.PositiveInfinity; normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float min = b.min[axis], max = b.max[axis];
                if (Math.Abs(d[axis]) < 1e-8f)
                {
                    if (o[axis] < min || o[axis] > max) return false;
                    continue;
                }
                float t1 = (min - o[axis]) / d[axis], t2 = (max - o[axis]) / d[axis];
                float sign = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1; }
                if (t1 > tNear) { tNear = t1; normal = Vector3.zero; normal[axis] = sign; }
                tFar = Math.Min(tFar, t2);
                if (tNear > tFar || tFar < 0) return false;
            }
            return tNear >= 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, ~0);
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0
                && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }

    public struct RaycastHit2D
    {
        public Collider collider { get { return null; } }
        public Vector2 point { get { return Vector2.zero; } }
        public static implicit operator bool(RaycastHit2D hit) { return false; }
    }

    /// <summary>There are no 2D colliders, so 2D casts hit nothing.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return default(RaycastHit2D); }
    }
}
