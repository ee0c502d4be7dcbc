// Engine stand-in: physics as plain geometry, no solver. Colliders are oriented boxes or spheres;
// rays, sphere casts and overlaps test them; a body that is not kinematic falls; triggers report
// enter, stay and exit each physics step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { Rigidbody rb = collider.attachedRigidbody; return rb != null ? rb.transform : collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool _enabled = true;
        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        public bool isTrigger;
        public Vector3 center;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        // The shape in world space: a box (center, rotation, half extents) or a sphere (radius > 0).
        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
        internal virtual float Radius { get { return 0; } }
        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal Vector3 WorldHalf { get { Vector3 s = Vector3.Scale(HalfSize, transform.lossyScale); return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Vector3 c = WorldCenter;
            if (Radius > 0)
            {
                Vector3 d = p - c;
                return d.magnitude <= WorldRadius ? p : c + d.normalized * WorldRadius;
            }
            Quaternion rot = transform.rotation;
            Vector3 l = Quaternion.Inverse(rot) * (p - c), h = WorldHalf;
            l = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return c + rot * l;
        }

        internal bool Contains(Vector3 p) { return (ClosestPoint(p) - p).sqrMagnitude < 1e-8f; }

        // The distance along a unit ray to the shape, or -1 when it misses or starts inside it.
        internal float RayDistance(Vector3 origin, Vector3 dir)
        {
            if (Contains(origin)) return -1;
            Vector3 c = WorldCenter;
            if (Radius > 0)
            {
                Vector3 oc = origin - c;
                float b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - WorldRadius * WorldRadius, disc = b * b - q;
                if (disc < 0) return -1;
                float t = -b - (float)Math.Sqrt(disc);
                return t >= 0 ? t : -1;
            }
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (origin - c), d = inv * dir, h = WorldHalf;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, hh = { h.x, h.y, h.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f) { if (Math.Abs(oo[i]) > hh[i]) return -1; continue; }
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmax >= tmin && tmin >= 0 ? tmin : -1;
        }

        internal Bounds WorldBounds
        {
            get
            {
                Vector3 c = WorldCenter;
                if (Radius > 0) { float r = WorldRadius; return new Bounds(c, new Vector3(r, r, r)); }
                Vector3 h = WorldHalf, e = Vector3.zero;
                Quaternion rot = transform.rotation;
                foreach (Vector3 axis in new[] { rot * new Vector3(h.x, 0, 0), rot * new Vector3(0, h.y, 0), rot * new Vector3(0, 0, h.z) })
                    e += new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
                return new Bounds(c, e);
            }
        }
    }

    internal struct Bounds
    {
        public Vector3 c, e;
        public Bounds(Vector3 c, Vector3 e) { this.c = c; this.e = e; }
        public bool Intersects(Bounds o)
        {
            return Math.Abs(c.x - o.c.x) <= e.x + o.e.x && Math.Abs(c.y - o.c.y) <= e.y + o.e.y && Math.Abs(c.z - o.c.z) <= e.z + o.e.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 HalfSize { get { return size * 0.5f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Radius { get { return radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        /// <summary>
        /// The capsule is taken as a box measuring radius by half height by radius, along local y
        /// only. Its rounded ends therefore act as square corners, unlike Unity's true capsule.
        /// </summary>
        internal override Vector3 HalfSize { get { return new Vector3(radius, height / 2, radius); } }
    }

    /// <summary>The stand-in takes a mesh collider as the unit box of its object.</summary>
    public class MeshCollider : Collider { }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public const int AllLayers = ~0;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders(int layerMask, QueryTriggerInteraction q)
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.GetComponents<Collider>()).Where(c => c.enabled && !(c.isTrigger && q == QueryTriggerInteraction.Ignore));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            foreach (Collider c in Colliders(layerMask, queryTriggerInteraction))
            {
                float t = c.RayDistance(origin, dir);
                if (t >= 0 && t <= best)
                {
                    best = t;
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            List<Collider> candidates = Colliders(layerMask, queryTriggerInteraction).Where(c => !Overlaps(c, origin, radius)).ToList();
            float step = Math.Max(0.01f, radius / 4);
            // The sphere advances in steps of a quarter radius, but at least 0.01, and the first
            // overlapping step is reported. The distance is therefore a multiple of the step
            // rather than Unity's exact contact distance. With an infinite maxDistance the search
            // stops after about 1000 units.
            for (float t = 0; t <= maxDistance; t += step)
            {
                Vector3 p = origin + dir * t;
                Collider c = candidates.FirstOrDefault(x => Overlaps(x, p, radius));
                if (c != null)
                {
                    hitInfo = new RaycastHit { collider = c, distance = t, point = c.ClosestPoint(p) };
                    return true;
                }
                if (float.IsInfinity(maxDistance) && t > 1000) break;
            }
            return false;
        }

        static bool Overlaps(Collider c, Vector3 p, float radius) { return (c.ClosestPoint(p) - p).sqrMagnitude <= radius * radius; }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Colliders(layerMask, queryTriggerInteraction).Where(c => Overlaps(c, position, radius)).ToArray();
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Collider[] all = OverlapSphere(position, radius, layerMask, queryTriggerInteraction);
            int n = Math.Min(all.Length, results.Length);
            Array.Copy(all, results, n);
            return n;
        }

        /// <summary>
        /// Non-kinematic bodies only gain gravity and move. Nothing stops them at other colliders
        /// and no OnCollision messages are sent, unlike Unity, which resolves contacts.
        /// </summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody>()).ToList())
            {
                if (rb.isKinematic) continue;
                rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = Colliders(AllLayers, QueryTriggerInteraction.Collide).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    // A pair counts as touching when the two world axis-aligned bounds overlap.
                    // Rotated boxes and spheres can therefore report a trigger contact before the
                    // shapes meet, unlike Unity's exact shape test.
                    if (a.WorldBounds.Intersects(b.WorldBounds)) now.Add((a, b));
                }
            foreach ((Collider a, Collider b) in now)
                Notify(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p)).ToList())
                if (!a.destroyed && !b.destroyed) Notify(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Notify(Collider a, Collider b, string message)
        {
            foreach (MonoBehaviour mb in a.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled && !mb.destroyed) Engine.Message(mb, message, b);
            foreach (MonoBehaviour mb in b.gameObject.GetComponents<MonoBehaviour>()) if (mb.enabled && !mb.destroyed) Engine.Message(mb, message, a);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
