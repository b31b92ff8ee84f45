// Stand-in for the Unity engine: box colliders, bodies, rays and navigation agents, with no navigation mesh.
using System;

namespace UnityEngine
{
    /// <summary>A box of its size around its transform's position.</summary>
    public class Collider2D : Behaviour
    {
        public Vector2 size = Vector2.one;

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>Moves its transform by velocity each physics step.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled collider the ray meets within distance, skipping the "Ignore Raycast" layer.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            direction = direction.normalized;
            var hit = new RaycastHit2D();
            foreach (var c in Engine.All<Collider2D>())
            {
                float near = 0f, far = distance;
                Vector2 center = c.transform.position;
                if (c.enabled && c.gameObject.layer != 2 && Slab(origin.x, direction.x, center.x, c.size.x / 2, ref near, ref far)
                    && Slab(origin.y, direction.y, center.y, c.size.y / 2, ref near, ref far))
                {
                    hit.collider = c;
                    distance = near;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float direction, float center, float half, ref float near, ref float far)
        {
            if (direction == 0) return Math.Abs(origin - center) <= half;
            float t1 = (center - half - origin) / direction, t2 = (center + half - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Walks straight toward its destination at its speed while enabled and updatePosition is set,
    /// halting stoppingDistance short of it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance;
        public bool updatePosition = true, updateRotation = true, updateUpAxis = true;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance => destination == null ? 0f : Vector2.Distance(transform.position, destination.Value);

        internal void Move()
        {
            if (!enabled || !updatePosition || remainingDistance <= stoppingDistance) return;
            var step = Math.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            transform.position += ((Vector3)(Vector2)(destination.Value - transform.position)).normalized * step;
        }
    }
}
