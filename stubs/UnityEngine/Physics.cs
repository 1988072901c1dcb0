// Stand-in for the Unity engine (not Unity's code): physics without forces. Every collider is an
// axis-aligned box from its transform's position and localScale; rotation is ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        internal Vector3 center { get; }
        public Vector3 size { get; }
        public Vector3 min => center - size / 2f;
        internal Vector3 max => center + size / 2f;
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);
        public override Bounds bounds => new Bounds(transform.position + Vector3.Scale(center, transform.localScale), Vector3.Scale(size, transform.localScale));
    }

    public class CharacterController : Collider
    {
        private const float Touch = 1e-4f;

        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public bool isGrounded { get; private set; }
        public override Bounds bounds => new Bounds(transform.position, Vector3.Scale(new Vector3(2 * radius, height, 2 * radius), transform.localScale));

        // Moves along y, then x, then z, each stopped where the box would enter another box. A box
        // that it already overlaps, or touches across another axis, does not stop it.
        public void Move(Vector3 motion)
        {
            isGrounded = false;
            foreach (int a in new[] { 1, 0, 2 })
            {
                float d = motion[a];
                if (d == 0) continue;
                Bounds own = bounds;
                foreach (Bounds b in Physics.Colliders().Where(c => c != this).Select(c => c.bounds))
                {
                    bool across = Enumerable.Range(0, 3).All(i => i == a || (own.min[i] < b.max[i] - Touch && own.max[i] > b.min[i] + Touch));
                    if (!across) continue;
                    if (d > 0 && own.max[a] <= b.min[a] + Touch) d = Math.Min(d, b.min[a] - own.max[a]);
                    if (d < 0 && own.min[a] >= b.max[a] - Touch) d = Math.Max(d, b.max[a] - own.min[a]);
                }
                if (a == 1 && d > motion.y) isGrounded = true;
                Vector3 p = transform.position;
                p[a] += d;
                transform.position = p;
            }
        }
    }

    /// <summary>
    /// Only Impulse exists here, and AddForce ignores the mode; Unity also has Force, Acceleration
    /// and VelocityChange.
    /// </summary>
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        // Mass 1: an impulse adds itself to the velocity. Nothing else moves bodies.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider collider { get; internal set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Knows only these two names; Unity also defines TransparentFX as 1, Water as 4 and UI as
        /// 5, which give -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Ignore Raycast" ? 2 : -1;
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() => GameObject.Active<Collider>(Engine.objects).Where(c => c.enabled);

        // Without a mask, the Ignore Raycast layer is skipped.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, ~(1 << 2));

        // The nearest box that the ray enters within maxDistance; a box that holds the origin is skipped.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 o = ray.origin, dir = ray.direction;
            foreach (Collider c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Bounds b = c.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (dir[i] == 0)
                    {
                        if (o[i] < b.min[i] || o[i] > b.max[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (b.min[i] - o[i]) / dir[i], t2 = (b.max[i] - o[i]) / dir[i];
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        axis = i;
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (axis < 0 || enter < 0 || enter > exit || enter > maxDistance) continue;
                maxDistance = enter;
                Vector3 normal = Vector3.zero;
                normal[axis] = -Math.Sign(dir[axis]);
                hitInfo = new RaycastHit { point = o + dir * enter, normal = normal, collider = c };
            }
            return hitInfo.collider is not null;
        }
    }
}
