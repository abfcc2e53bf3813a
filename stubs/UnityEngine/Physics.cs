// Stand-in for the Unity engine: every collider is an axis-aligned box at its transform.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(Collider o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;

        /// <summary>Distance at which the ray enters the box, or -1 when it misses or starts inside.</summary>
        internal float Enter(Ray ray)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin.N[i], d = ray.direction.N[i], t1 = (min.N[i] - o) / d, t2 = (max.N[i] - o) / d;
                if (d == 0 && (o < min.N[i] || o > max.N[i])) return -1;
                if (d == 0) continue;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near > 0 && near <= far ? near : -1;
        }
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        /// <summary>Moves by motion; a move down stops where the bottom meets the first solid box below.</summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            transform.position = start + motion;
            // Level and upward moves pass through every box here, unlike Unity's
            // CharacterController, which blocks motion in all directions and returns
            // CollisionFlags.
            if (motion.y >= 0) return;
            RaycastHit[] below = Physics.Cast(new Ray(new Vector3(start.x + motion.x, start.y, start.z + motion.z) + center, Vector3.down), Mathf.Infinity, -1, false);
            float floor = below.Length > 0 ? below[0].point.y + size.y / 2 - center.y : float.NegativeInfinity;
            if (transform.position.y < floor)
                transform.position = new Vector3(transform.position.x, floor, transform.position.z);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
        /// <summary>
        /// The -1 mask here includes the Ignore Raycast layer, which Unity's default mask for this
        /// overload leaves out.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, Mathf.Infinity, -1);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = Cast(ray, maxDistance, layerMask, true).FirstOrDefault();
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Hits come back sorted by distance here, while Unity gives RaycastAll hits in no
        /// guaranteed order.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => Cast(new Ray(origin, direction), maxDistance, -1, true);

        internal static RaycastHit[] Cast(Ray ray, float maxDistance, int layerMask, bool triggers) =>
            Engine.scene.Where(g => g.Live && (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components.OfType<Collider>())
                .Where(c => c.enabled && (triggers || !c.isTrigger))
                .Select(c => (collider: c, distance: c.Enter(ray)))
                .Where(h => h.distance > 0 && h.distance <= maxDistance)
                .Select(h => new RaycastHit { collider = h.collider, distance = h.distance, point = ray.origin + ray.direction * h.distance })
                .OrderBy(h => h.distance).ToArray();
    }
}
