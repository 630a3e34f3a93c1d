// Stand-in for Unity: colliders as axis-aligned boxes centred on their objects, rays and the character controller.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>
        /// Every collider here is a box of this size around its object's position that ignores
        /// rotation; Unity's Collider has no size, which belongs to BoxCollider.
        /// </summary>
        public Vector3 size = Vector3.one;

        internal bool Overlaps(Collider other)
        {
            Vector3 gap = transform.position - other.transform.position, reach = (size + other.size) / 2;
            return Math.Abs(gap.x) < reach.x && Math.Abs(gap.y) < reach.y && Math.Abs(gap.z) < reach.z;
        }

        // how far along the ray it enters the box; no entry when the box holds the origin or the ray misses it
        internal float Entry(Vector3 origin, Vector3 direction)
        {
            Vector3 centre = transform.position;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float from = origin[axis] - centre[axis], half = size[axis] / 2, step = direction[axis];
                if (step == 0)
                {
                    if (Math.Abs(from) >= half)
                    {
                        return float.NaN;
                    }
                    continue;
                }
                float near = (-half - from) / step, far = (half - from) / step;
                enter = Math.Max(enter, Math.Min(near, far));
                exit = Math.Min(exit, Math.Max(near, far));
            }
            return enter >= 0 && enter <= exit ? enter : float.NaN;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 velocity;

        // moves without colliding
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 position
        {
            get => transform.position;
            set => transform.position = value;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 ray = direction.normalized;
            float nearest = maxDistance;
            foreach (var collider in Engine.Live())
            {
                float entry = collider.Entry(origin, ray);
                if (entry <= nearest)
                {
                    nearest = entry;
                    hitInfo = new RaycastHit { collider = collider, point = origin + ray * entry };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
