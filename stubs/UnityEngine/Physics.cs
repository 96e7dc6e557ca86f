// Stand-in for Unity: plain physics (bodies under gravity, axis-aligned colliders, trigger
// contacts, ray and sphere queries, the character controller) and the camera's projection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool freezeRotation;
        internal Vector3 force;

        public void AddForce(Vector3 force) { this.force += force; }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }

        /// <summary>Pushes away from the centre, lowered by upwardsModifier, fading to nothing at radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = transform.position - explosionPosition;
            float falloff = explosionRadius > 0 ? 1f - away.magnitude / explosionRadius : 1f;
            if (falloff <= 0) return;
            Vector3 lifted = transform.position - (explosionPosition - Vector3.up * upwardsModifier);
            AddForce(lifted.normalized * explosionForce * falloff);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        internal virtual Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds bounds
        {
            get
            {
                Vector3 s = transform.localScale;
                return new Bounds(transform.position + center, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        /// <summary>
        /// This stub models the sphere as an axis-aligned cube of side 2 * radius scaled by
        /// localScale.x alone, so its corners touch things a sphere would miss. Unity uses a true
        /// sphere scaled by the largest scale component.
        /// </summary>
        internal override Bounds bounds { get { return new Bounds(transform.position + center, Vector3.one * radius * 2 * transform.localScale.x); } }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;
        internal override Bounds bounds { get { return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2)); } }

        /// <summary>Moves by motion; coming down onto a solid collider it stops on top and reports Below.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // Unity's Move sweeps a capsule and slides along surfaces; this stub moves first and
            // then only lifts the controller onto a collider it comes down on. Above is never
            // reported.
            transform.position += motion;
            CollisionFlags flags = CollisionFlags.None;
            foreach (Collider other in Physics.Colliders())
            {
                if (other == this || other.isTrigger) continue;
                Bounds me = bounds, it = other.bounds;
                if (!me.Intersects(it)) continue;
                if (motion.y <= 0 && me.center.y >= it.max.y)
                {
                    transform.position += new Vector3(0, it.max.y - me.min.y, 0);
                    flags |= CollisionFlags.Below;
                }
                else flags |= CollisionFlags.Sides;
            }
            return flags;
        }
    }

    internal struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 min { get { return center - size / 2; } }
        public Vector3 max { get { return center + size / 2; } }
        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }
        public float DistanceTo(Vector3 p)
        {
            float dx = Math.Max(Math.Max(min.x - p.x, 0), p.x - max.x);
            float dy = Math.Max(Math.Max(min.y - p.y, 0), p.y - max.y);
            float dz = Math.Max(Math.Max(min.z - p.z, 0), p.z - max.z);
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
        /// <summary>Slab test: distance along the ray to the box, or -1.</summary>
        public float Hit(Ray ray)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return -1; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        internal static List<Collider> Colliders()
        {
            return Host.Live().SelectMany(o => o.GetComponents<Collider>()).Where(c => c.enabled).ToList();
        }

        /// <summary>One fixed step: bodies move, then triggers that start touching hear OnTriggerEnter on both sides.</summary>
        internal static void Step(float dt)
        {
            // In this stub, bodies only take gravity and added force: solid colliders do not stop
            // them, and no OnCollision, OnTriggerStay or OnTriggerExit messages are sent, unlike
            // Unity.
            foreach (GameObject go in Host.Live())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null) continue;
                body.velocity += (body.force + (body.useGravity ? gravity : Vector3.zero)) * dt;
                body.force = Vector3.zero;
                body.transform.position += body.velocity * dt;
            }
            List<Collider> all = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || (a.rigidbody == null && b.rigidbody == null)) continue;
                    if (!a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) entered.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                if (a && b) foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>()) Host.Call(m, "OnTriggerEnter", b);
                if (a && b) foreach (MonoBehaviour m in b.GetComponents<MonoBehaviour>()) Host.Call(m, "OnTriggerEnter", a);
            }
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            float best = distance;
            foreach (Collider c in Colliders())
            {
                // A ray that starts inside a box hits it at distance 0 here, whereas Unity does
                // not report colliders that a ray starts inside.
                float t = c.bounds.Hit(ray);
                if (t < 0 || t > best) continue;
                best = t;
                hitInfo = new RaycastHit { point = ray.GetPoint(t), distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => c.bounds.DistanceTo(position) <= radius).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        float Scale { get { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float vx = (2f * position.x / Screen.width - 1f) * Scale * Aspect;
            float vy = (2f * position.y / Screen.height - 1f) * Scale;
            return new Ray(transform.position, transform.rotation * new Vector3(vx, vy, 1f));
        }

        /// <summary>Pixels from the bottom left, z the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            // This stub returns (-1, -1, z) for points at or behind the camera, while Unity still
            // projects them.
            if (local.z <= 1e-5f) return new Vector3(-1, -1, local.z);
            float x = (local.x / local.z / (Scale * Aspect) + 1f) / 2f * Screen.width;
            float y = (local.y / local.z / Scale + 1f) / 2f * Screen.height;
            return new Vector3(x, y, local.z);
        }
    }
}
