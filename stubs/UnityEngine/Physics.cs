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
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only these two names are known, and every other name gives -1. That includes Unity's
        /// other built-in layers, such as Water (4) and UI (5).
        /// </summary>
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
        internal static void Clear() { ignored.Clear(); touching.Clear(); }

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

        /// <summary>
        /// No layer mask is applied, so colliders on the Ignore Raycast layer (2) are hit too;
        /// Unity's RaycastAll leaves that layer out by default.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float? t = Enter(ray, c);
                if (t.HasValue && t.Value <= distance)
                    hits.Add(new RaycastHit { collider = c, distance = t.Value });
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

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Moves each group of bodies joined by hinge joints as one under the forces added to its
        /// members, with drag and no gravity; pushes groups out of the level (colliders tagged
        /// LevelObject); and raises OnCollisionEnter on both sides when colliders of different
        /// bodies come to overlap. No rotation.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var objects = Engine.SceneObjects();
            var bodies = objects.Select(g => g.rigidbody).Where(b => b != null && !b.isKinematic).ToList();
            var group = bodies.ToDictionary(b => b, b => b);
            Rigidbody Root(Rigidbody b) { while (group[b] != b) b = group[b]; return b; }
            foreach (HingeJoint j in objects.SelectMany(g => g.components.OfType<HingeJoint>()))
            {
                Rigidbody a = j.rigidbody, b = j.connectedBody;
                if (a != null && b != null && group.ContainsKey(a) && group.ContainsKey(b)) group[Root(a)] = Root(b);
            }
            var groups = bodies.GroupBy(Root).ToList();
            if (dt > 0f)
                foreach (var g in groups)
                {
                    float mass = g.Sum(b => b.mass);
                    Vector3 momentum = Vector3.zero, force = Vector3.zero;
                    foreach (Rigidbody b in g) { momentum += b.velocity * b.mass; force += b.force; }
                    Vector3 v = (momentum + force * dt) / mass * Mathf.Clamp01(1f - g.Average(b => b.drag) * dt);
                    Move(g, v * dt);
                    foreach (Rigidbody b in g) b.velocity = v;
                }
            foreach (Rigidbody b in objects.Select(g => g.rigidbody).Where(b => b != null)) b.force = Vector3.zero;

            var colliders = objects.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
            Rigidbody BodyOf(Collider c) { Rigidbody b = c.rigidbody; return b != null && group.ContainsKey(b) && c.tag != "LevelObject" ? b : null; }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int k = i + 1; k < colliders.Count; k++)
                {
                    Collider a = colliders[i], c = colliders[k];
                    Rigidbody ba = BodyOf(a), bc = BodyOf(c);
                    if (ba == null && bc == null || Ignored(a, c)) continue;
                    if (ba != null && bc != null && Root(ba) == Root(bc)) continue;
                    if (ba == null && a.tag != "LevelObject" || bc == null && c.tag != "LevelObject") continue;
                    if (!Overlap(a, c)) continue;
                    now.Add((a, c));
                    Vector3 va = ba == null ? Vector3.zero : ba.velocity, vc = bc == null ? Vector3.zero : bc.velocity;
                    float ma = ba == null ? 0f : ba.mass, mc = bc == null ? 0f : bc.mass;
                    float reduced = ba == null ? mc : bc == null ? ma : ma * mc / (ma + mc);
                    if (!touching.Contains((a, c)))
                    {
                        Vector3 impact = (va - vc) * reduced;
                        Raise(a, c.gameObject, impact);
                        Raise(c, a.gameObject, impact);
                    }
                    if (ba == null) PushOut(c, a, bodies.Where(b => Root(b) == Root(bc)));
                    else if (bc == null) PushOut(a, c, bodies.Where(b => Root(b) == Root(ba)));
                }
            touching = now;
        }

        /// <summary>Moves every body of a group; parents first, so that nested bodies are not moved twice.</summary>
        static void Move(IEnumerable<Rigidbody> members, Vector3 delta)
        {
            var targets = members.Select(b => (b, to: b.transform.position + delta)).ToList();
            foreach (var (b, to) in targets.OrderBy(t => Depth(t.b.transform))) b.transform.position = to;
        }

        static int Depth(Transform t) => t.parent == null ? 0 : 1 + Depth(t.parent);

        static bool Overlap(Collider a, Collider b)
        {
            var (amin, amax) = a.Bounds;
            var (bmin, bmax) = b.Bounds;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Pushes a group out of a level collider along the shallowest axis and stops it moving into it.</summary>
        static void PushOut(Collider moving, Collider level, IEnumerable<Rigidbody> members)
        {
            var (amin, amax) = moving.Bounds;
            var (lmin, lmax) = level.Bounds;
            float[] push = { lmax.x - amin.x, lmin.x - amax.x, lmax.y - amin.y, lmin.y - amax.y };
            int best = 0;
            for (int i = 1; i < push.Length; i++) if (Math.Abs(push[i]) < Math.Abs(push[best])) best = i;
            Vector3 delta = best < 2 ? new Vector3(push[best], 0, 0) : new Vector3(0, push[best], 0);
            Move(members.ToList(), delta);
            foreach (Rigidbody b in members)
            {
                Vector3 v = b.velocity;
                if (best < 2 && v.x * delta.x < 0) v.x = 0;
                if (best >= 2 && v.y * delta.y < 0) v.y = 0;
                b.velocity = v;
            }
        }

        static void Raise(Collider self, GameObject other, Vector3 impact)
        {
            var collision = new Collision { gameObject = other, impactForceSum = impact };
            foreach (Component c in self.gameObject.components.ToList()) Engine.Call(c, "OnCollisionEnter", collision);
        }
    }
}
