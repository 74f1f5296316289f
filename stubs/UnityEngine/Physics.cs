// Stand-in for UnityEngine's physics, plain: every enabled collider on an active object is a
// sphere. Overlaps where either side is a trigger send OnTriggerEnter/Stay/Exit to the scripts on
// both objects; as in Unity, a collider disabled, deactivated or destroyed while overlapping gets
// no exit (its pairs are forgotten, and back while overlapping it gets a new enter). Raycast hits
// the same spheres. Rigidbody only keeps its values.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool isTrigger;
        public Vector3 center;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; if (!value) Physics.Forget(this); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual float LocalRadius { get { return 0.5f; } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return LocalRadius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float LocalRadius { get { return radius; } }
    }

    /// <summary>
    /// The height is ignored, so this capsule is a sphere of radius, unlike Unity's capsule shape.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override float LocalRadius { get { return radius; } }
    }

    /// <summary>
    /// Tested as a sphere of half the largest side, so size (1, 2, 4) gives radius 2, where Unity
    /// tests the box itself.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override float LocalRadius { get { return Mathf.Max(size.x, Mathf.Max(size.y, size.z)) / 2; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        /// <summary>
        /// Adds the force straight to velocity, with no mass or time step, unlike Unity's default
        /// ForceMode.Force.
        /// </summary>
        public void AddForce(Vector3 force) { velocity += force; }
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 impulse;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject g in Host.Objects())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is Collider && !c.destroyed && ((Collider)c).enabled) all.Add((Collider)c);
            return all;
        }

        /// <summary>
        /// No Rigidbody is needed on either side here, while Unity sends trigger messages only when
        /// one of the pair has one.
        /// </summary>
        static bool Overlap(Collider a, Collider b)
        {
            if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)) return false;
            Rigidbody ra = a.attachedRigidbody;
            // Colliders of one rigidbody are one body.
            if (ra != null && ra == b.attachedRigidbody) return false;
            float r = a.WorldRadius + b.WorldRadius;
            return (a.WorldCenter - b.WorldCenter).sqrMagnitude <= r * r;
        }

        internal static void Step()
        {
            List<Collider> all = Active();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (Overlap(all[i], all[j])) now.Add((all[i], all[j]));

            foreach ((Collider, Collider) p in touching.Where(p => !now.Contains(p)).ToList()) Send(p, "OnTriggerExit");
            foreach ((Collider, Collider) p in now)
            {
                if (!touching.Contains(p)) Send(p, "OnTriggerEnter");
                Send(p, "OnTriggerStay");
            }
            touching = now;
        }

        static void Send((Collider, Collider) pair, string message)
        {
            Message(pair.Item1, pair.Item2, message);
            Message(pair.Item2, pair.Item1, message);
        }

        static void Message(Collider self, Collider other, string message)
        {
            if (!self) return;
            foreach (MonoBehaviour b in self.GetComponents<MonoBehaviour>()) Host.Send(b, message, other);
        }

        internal static void Clear() { touching.Clear(); }

        // A collider that leaves the world (disabled, deactivated, destroyed) drops its pairs with
        // no OnTriggerExit.
        internal static void Forget(Collider c)
        {
            touching.RemoveWhere(p => ReferenceEquals(p.Item1, c) || ReferenceEquals(p.Item2, c));
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Active())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = ray.origin - c.WorldCenter;
                float r = c.WorldRadius, b = Vector3.Dot(oc, ray.direction), cc = oc.sqrMagnitude - r * r;
                // A ray that starts inside a collider does not hit it.
                if (cc <= 0) continue;
                float disc = b * b - cc;
                if (disc < 0) continue;
                float d = -b - Mathf.Sqrt(disc);
                if (d < 0 || d > maxDistance || d >= best) continue;
                best = d;
                hitInfo.point = ray.GetPoint(d);
                hitInfo.normal = (hitInfo.point - c.WorldCenter).normalized;
                hitInfo.distance = d;
                hitInfo.collider = c;
            }
            return hitInfo.collider != null;
        }
    }
}
