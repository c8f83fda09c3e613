// Stand-in for the engine's physics (UnityEngine): rigidbodies, box and capsule colliders tested
// by their bounds, hinge joints, collisions and raycasts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0 }
    public enum CollisionDetectionMode { Discrete, Continuous }

    public class Rigidbody : Component
    {
        public float mass = 1f, drag;
        public Vector3 velocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public CollisionDetectionMode collisionDetectionMode;
        internal Vector3 force;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public void AddForce(Vector3 f) => force += f;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        internal virtual Vector3 LocalExtents => Vector3.zero;

        /// <summary>World-space box: centre and half sizes; rotation is left out.</summary>
        internal (Vector3 min, Vector3 max) Bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(center), s = transform.lossyScale, e = LocalExtents;
                Vector3 h = new Vector3(Math.Abs(e.x * s.x), Math.Abs(e.y * s.y), Math.Abs(e.z * s.z));
                return (c - h, c + h);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents => size * 0.5f;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 LocalExtents
        {
            get
            {
                float half = Math.Max(height * 0.5f, radius);
                return new Vector3(direction == 0 ? half : radius, direction == 1 ? half : radius, direction == 2 ? half : radius);
            }
        }
    }

    public struct JointSpring
    {
        public float spring, damper, targetPosition;
    }

    public class HingeJoint : Component
    {
        public Rigidbody connectedBody;
        public Vector3 axis;
        public bool useSpring;
        public JointSpring spring;
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Vector3 impactForceSum { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name) => name == "Ignore Raycast" ? 2 : name == "Default" ? 0 : -1;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
            else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
        }
        internal static bool Ignored(Collider a, Collider b) => ignored.Contains((a, b));
        internal static void Clear() => ignored.Clear();

        static IEnumerable<Collider> Colliders() =>
            Engine.SceneObjects().SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();

        /// <summary>Entry distance of the ray into the box, or null; a ray that starts inside does not hit.</summary>
        static float? Enter(Ray ray, Collider c)
        {
            var (min, max) = c.Bounds;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return tmax >= tmin && tmin >= 0f ? tmin : (float?)null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float? t = Enter(ray, c);
                if (t.HasValue && t.Value <= distance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value, point = ray.origin + ray.direction * t.Value });
            }
            return hits.ToArray();
        }

        /// <summary>The nearest hit on a layer in the mask; a miss leaves hit.distance 0.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (RaycastHit h in RaycastAll(new Ray(origin, direction), distance))
                if ((layerMask & (1 << h.collider.gameObject.layer)) != 0 && (!found || h.distance < hit.distance))
                {
                    hit = h;
                    found = true;
                }
            return found;
        }

        /// <summary>The physics step; bodies keep their values until the fight's step is added.</summary>
        internal static void Step() { }
    }
}
