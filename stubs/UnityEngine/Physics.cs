// Stand-in for the Unity engine, not the engine: a plain physics step with axis-aligned boxes and spheres.
// Colliders under one root object never touch: this stands in for the layer collision matrix a project would set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        [SerializeField] bool isKinematicValue;
        Vector3 velocityValue, angularVelocityValue;
        /// <summary>As in Unity, a body made kinematic stops, and ignores the velocities written to it.</summary>
        public bool isKinematic { get => isKinematicValue; set { isKinematicValue = value; if (value) velocityValue = angularVelocityValue = Vector3.zero; } }
        public Vector3 velocity { get => velocityValue; set { if (!isKinematic) velocityValue = value; } }
        public Vector3 angularVelocity { get => angularVelocityValue; set { if (!isKinematic) angularVelocityValue = value; } }
        internal Vector3 force, velocityChange;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        internal bool Moving => !isKinematic && (constraints & RigidbodyConstraints.FreezeAll) != RigidbodyConstraints.FreezeAll;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: force += f; break;
                case ForceMode.Acceleration: force += f * mass; break;
                case ForceMode.Impulse: velocityChange += f / mass; break;
                default: velocityChange += f; break;
            }
        }

        /// <summary>Falls off linearly to nothing at the radius; upwardsModifier lowers the centre for the direction only.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0, ForceMode mode = ForceMode.Force)
        {
            float dist = Vector3.Distance(position, explosionPosition);
            // A radius of 0 returns early for any body away from the centre here, unlike Unity,
            // which applies the full force at any distance when the radius is 0.
            if (dist > explosionRadius) return;
            Vector3 dir = (position - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
            AddForce(dir * explosionForce * (1 - dist / explosionRadius), mode);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool enabledValue = true;
        public bool isTrigger;
        public bool enabled { get => enabledValue; set => enabledValue = value; }
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody>(); if (rb != null) return rb; } return null; }
        }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), half = Vector3.Scale(transform.lossyScale, size) / 2;
                Quaternion r = transform.rotation;
                Vector3 ext = Vector3.zero;
                foreach (var axis in new[] { new Vector3(half.x, 0, 0), new Vector3(0, half.y, 0), new Vector3(0, 0, half.z) })
                {
                    Vector3 a = r * axis;
                    ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
                }
                return new Bounds(c, ext * 2);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2);
            }
        }
    }

    public struct ContactPoint { public Vector3 point; }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 impulse { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public const int IgnoreRaycastLayer = 1 << 2;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching = new HashSet<(Collider, Collider)>();

        static List<T> SceneComponents<T>() where T : Component =>
            Host.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(c => !c.destroyed).ToList();

        static List<Collider> LiveColliders() => SceneComponents<Collider>().Where(c => c.enabled).ToList();

        /// <summary>The step after FixedUpdate: bodies move, then contacts are found, resolved and reported.</summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in SceneComponents<Rigidbody>()) Integrate(rb, dt);

            var colliders = LiveColliders();
            var boundsOf = colliders.ToDictionary(c => c, c => c.bounds);
            var rbOf = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
            var now = new HashSet<(Collider, Collider)>();
            var messages = new List<Action>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = rbOf[a], rbb = rbOf[b];
                    if (ra == null && rbb == null) continue;
                    if (a.transform.root == b.transform.root) continue;
                    if (!boundsOf[a].Intersects(boundsOf[b])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool moving = (ra != null && ra.Moving) || (rbb != null && rbb.Moving);
                    if (!trigger && !moving) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool first = !touching.Contains(key);
                    if (trigger)
                        messages.Add(() => TriggerMessages(a, b, first ? "OnTriggerEnter" : "OnTriggerStay"));
                    else
                    {
                        var (ca, cb) = Resolve(a, b, ra, rbb, boundsOf[a], boundsOf[b]);
                        string msg = first ? "OnCollisionEnter" : "OnCollisionStay";
                        messages.Add(() => { SendTo(a, ra, msg, ca); SendTo(b, rbb, msg, cb); });
                    }
                }
            foreach (var key in touching)
            {
                if (now.Contains(key)) continue;
                var (a, b) = key;
                if (a == null || b == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                if (a.isTrigger || b.isTrigger) messages.Add(() => TriggerMessages(a, b, "OnTriggerExit"));
                else messages.Add(() =>
                {
                    SendTo(a, a.attachedRigidbody, "OnCollisionExit", new Collision { gameObject = b.gameObject, contacts = new ContactPoint[0] });
                    SendTo(b, b.attachedRigidbody, "OnCollisionExit", new Collision { gameObject = a.gameObject, contacts = new ContactPoint[0] });
                });
            }
            touching = now;
            foreach (var m in messages) m();
            Step2D();
        }

        static void Integrate(Rigidbody rb, float dt)
        {
            if (rb.Moving)
            {
                var c = rb.constraints;
                Vector3 v = rb.velocity + (rb.force / rb.mass + (rb.useGravity ? gravity : Vector3.zero)) * dt + rb.velocityChange;
                v *= Math.Max(0, 1 - rb.drag * dt);
                if ((c & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
                if ((c & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
                if ((c & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
                rb.velocity = v;
                Vector3 w = rb.angularVelocity * Math.Max(0, 1 - rb.angularDrag * dt);
                if ((c & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
                if ((c & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
                if ((c & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
                if (w.magnitude > rb.maxAngularVelocity) w = w.normalized * rb.maxAngularVelocity;
                rb.angularVelocity = w;
                rb.position += v * dt;
                if (w.sqrMagnitude > 0)
                {
                    Vector3 axis = w.normalized;
                    float deg = w.magnitude * dt * Mathf.Rad2Deg;
                    rb.rotation = Quaternion.Axis(axis, deg) * rb.rotation;
                }
            }
            rb.force = Vector3.zero;
            rb.velocityChange = Vector3.zero;
        }

        /// <summary>Pushes moving bodies apart along the axis of least overlap and takes their velocity into each other.</summary>
        static (Collision, Collision) Resolve(Collider a, Collider b, Rigidbody ra, Rigidbody rb, Bounds ba, Bounds bb)
        {
            bool ma = ra != null && ra.Moving, mb = rb != null && rb.Moving;
            Vector3 va = ma ? ra.velocity : Vector3.zero, vb = mb ? rb.velocity : Vector3.zero;
            int axis = 0; float best = float.MaxValue;
            for (int k = 0; k < 3; k++)
            {
                float overlap = Math.Min(ba.max[k], bb.max[k]) - Math.Max(ba.min[k], bb.min[k]);
                if (overlap < best) { best = overlap; axis = k; }
            }
            float sign = ba.center[axis] < bb.center[axis] ? -1 : 1; // direction that moves a away from b
            Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
            n *= sign;
            float shareA = ma && mb ? 0.5f : ma ? 1 : 0;
            if (ma) ra.position += n * best * shareA;
            if (mb) rb.position -= n * best * (1 - shareA);
            // Only the closing speed along the normal is removed, with no bounce or friction, so
            // touching bodies slide freely; Unity's default material still applies friction to the
            // sliding velocity.
            float closing = Vector3.Dot(va - vb, n);
            Vector3 impulse = Vector3.zero;
            if (closing < 0)
            {
                if (ma) { Vector3 dv = -n * closing * shareA; ra.velocity += dv; impulse = dv * ra.mass; }
                if (mb) { Vector3 dv = n * closing * (1 - shareA); rb.velocity += dv; impulse = -dv * rb.mass; }
                if (ma && !mb) impulse = -n * closing * ra.mass;
                if (mb && !ma) impulse = -n * closing * rb.mass;
            }
            Vector3 lo = new Vector3(Math.Max(ba.min.x, bb.min.x), Math.Max(ba.min.y, bb.min.y), Math.Max(ba.min.z, bb.min.z));
            Vector3 hi = new Vector3(Math.Min(ba.max.x, bb.max.x), Math.Min(ba.max.y, bb.max.y), Math.Min(ba.max.z, bb.max.z));
            var contacts = new[] { new ContactPoint { point = (lo + hi) / 2 } };
            return (new Collision { gameObject = rb != null ? rb.gameObject : b.gameObject, contacts = contacts, impulse = impulse },
                    new Collision { gameObject = ra != null ? ra.gameObject : a.gameObject, contacts = contacts, impulse = impulse });
        }

        static void TriggerMessages(Collider a, Collider b, string message)
        {
            SendTo(a, a.attachedRigidbody, message, b);
            SendTo(b, b.attachedRigidbody, message, a);
        }

        static void SendTo(Collider self, Rigidbody rb, string message, object arg)
        {
            SendToObject(self.gameObject, message, arg);
            if (rb != null && rb.gameObject != self.gameObject) SendToObject(rb.gameObject, message, arg);
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            // Only active, enabled behaviours get the message here, unlike Unity, which also sends
            // collision and trigger messages to disabled MonoBehaviours so that they can enable
            // themselves in response.
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour m && m.isActiveAndEnabled && !m.destroyed) Host.Send(m, message, arg);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal) =>
            Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);

        /// <summary>The nearest collider bounds along the ray; a collider that holds the origin is skipped.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            foreach (var c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                // Each collider is tested by its axis-aligned bounds, so a sphere or rotated box
                // is hit at the corners of its bounding box, unlike Unity, which tests the
                // collider's actual shape.
                Bounds b = c.bounds;
                if (b.Contains(origin)) continue;
                float tmin = 0, tmax = nearest;
                bool hit = true;
                for (int k = 0; k < 3 && hit; k++)
                {
                    if (Math.Abs(d[k]) < 1e-8f) { hit = origin[k] >= b.min[k] && origin[k] <= b.max[k]; continue; }
                    float t1 = (b.min[k] - origin[k]) / d[k], t2 = (b.max[k] - origin[k]) / d[k];
                    tmin = Math.Max(tmin, Math.Min(t1, t2));
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    hit = tmin <= tmax;
                }
                if (hit && tmin <= nearest)
                {
                    nearest = tmin; found = true;
                    hitInfo = new RaycastHit { point = origin + d * tmin, distance = tmin, collider = c };
                }
            }
            return found;
        }

        /// <summary>OnTriggerStay2D to both sides while a circle touches an edge, in the XY plane.</summary>
        static void Step2D()
        {
            // Only circles against edges are checked and only OnTriggerStay2D is sent, with no
            // Enter or Exit, whether or not either collider is a trigger and with no Rigidbody2D;
            // Unity sends OnTriggerEnter2D first and needs a trigger and a Rigidbody2D.
            var all = SceneComponents<Collider2D>().Where(c => c.enabled).ToList();
            var edges = all.OfType<EdgeCollider2D>().ToList();
            foreach (var circle in all.OfType<CircleCollider2D>())
            {
                Vector2 centre = circle.transform.position;
                foreach (var edge in edges)
                {
                    var pts = edge.points.Select(p => (Vector2)edge.transform.TransformPoint(p)).ToArray();
                    bool hit = false;
                    // The radius is used as written and the circle's transform scale is ignored,
                    // unlike Unity, which scales a CircleCollider2D's radius by the larger of its
                    // X and Y scale.
                    for (int i = 0; i + 1 < pts.Length && !hit; i++)
                        hit = SegmentDistance(centre, pts[i], pts[i + 1]) <= circle.radius;
                    if (!hit) continue;
                    SendToObject(circle.gameObject, "OnTriggerStay2D", edge);
                    SendToObject(edge.gameObject, "OnTriggerStay2D", circle);
                }
            }
        }

        static float SegmentDistance(Vector2 p, Vector2 a, Vector2 b)
        {
            Vector2 ab = b - a;
            float t = ab.sqrMagnitude == 0 ? 0 : Mathf.Clamp(((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / ab.sqrMagnitude, 0, 1);
            return (p - (a + ab * t)).magnitude;
        }
    }

    public class Collider2D : Behaviour { public bool isTrigger; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class EdgeCollider2D : Collider2D { public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) }; }
}
