// Stand-in for the Unity engine (not the real thing): 2D physics bodies, colliders and queries.
// There is no physics step: bodies never move by themselves, and contacts are delivered by the host
// with SendMessage. Raycast and OverlapAreaAll work on the colliders' world boxes and circles.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Axes a body may not move or turn on.</summary>
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
        FreezeAll = 7
    }

    /// <summary>A body: holds its mass and velocity; forces change the velocity only.</summary>
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public bool isKinematic;
        public float gravityScale = 1f;
        public RigidbodyConstraints2D constraints;
        public Vector2 velocity;

        /// <summary>
        /// Adds force / mass × the fixed step to the velocity, except on frozen axes; a kinematic
        /// body ignores forces.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            if (isKinematic)
            {
                return;
            }
            Vector2 change = force / Math.Max(mass, 1e-4f) * Time.fixedDeltaTime;
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                change.x = 0f;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                change.y = 0f;
            }
            velocity += change;
        }
    }

    /// <summary>A steady force on the body (remembered; no physics step applies it).</summary>
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
    }

    /// <summary>
    /// Base of the colliders. The plain base has no shape: queries never find it.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal virtual Bounds WorldBounds()
        {
            return new Bounds(transform.TransformPoint(offset), Vector3.zero);
        }

        /// <summary>Distance along a unit direction to the shape (0 when the origin is inside).</summary>
        internal virtual bool RayDistance(Vector2 origin, Vector2 dir, out float distance)
        {
            distance = 0f;
            return false;
        }

        /// <summary>Whether the shape overlaps the rectangle lo..hi.</summary>
        internal virtual bool OverlapsRect(Vector2 lo, Vector2 hi)
        {
            return false;
        }

        /// <summary>Active in the hierarchy and enabled.</summary>
        internal bool IsLive()
        {
            return this && enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }

    /// <summary>
    /// A box: world shape is the axis-aligned box around the four corners of offset ± size/2
    /// taken through the transform.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override Bounds WorldBounds()
        {
            Vector2 half = size * 0.5f;
            Vector3 first = transform.TransformPoint(new Vector2(offset.x - half.x, offset.y - half.y));
            var box = new Bounds(first, Vector3.zero);
            box.Encapsulate(transform.TransformPoint(new Vector2(offset.x + half.x, offset.y - half.y)));
            box.Encapsulate(transform.TransformPoint(new Vector2(offset.x + half.x, offset.y + half.y)));
            box.Encapsulate(transform.TransformPoint(new Vector2(offset.x - half.x, offset.y + half.y)));
            return box;
        }

        internal override bool RayDistance(Vector2 origin, Vector2 dir, out float distance)
        {
            Bounds box = WorldBounds();
            Vector2 lo = box.min;
            Vector2 hi = box.max;
            distance = 0f;
            if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y)
            {
                return true;
            }
            // Slab test on x then y.
            float near = 0f;
            float far = float.PositiveInfinity;
            if (!Slab(origin.x, dir.x, lo.x, hi.x, ref near, ref far)
                || !Slab(origin.y, dir.y, lo.y, hi.y, ref near, ref far))
            {
                return false;
            }
            distance = near;
            return true;
        }

        internal override bool OverlapsRect(Vector2 lo, Vector2 hi)
        {
            Bounds box = WorldBounds();
            Vector3 bmin = box.min;
            Vector3 bmax = box.max;
            return bmin.x <= hi.x && bmax.x >= lo.x && bmin.y <= hi.y && bmax.y >= lo.y;
        }

        private static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= lo && o <= hi;
            }
            float t1 = (lo - o) / d;
            float t2 = (hi - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>
    /// A circle: centre is offset through the transform, radius scaled by the larger of the lossy
    /// scale's x and y.
    /// </summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal Vector2 WorldCenter()
        {
            return transform.TransformPoint(offset);
        }

        internal float WorldRadius()
        {
            Vector3 scale = transform.lossyScale;
            return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }

        internal override Bounds WorldBounds()
        {
            float r = WorldRadius();
            Vector3 centre = transform.TransformPoint(offset);
            return new Bounds(centre, new Vector3(2f * r, 2f * r, 0f));
        }

        internal override bool RayDistance(Vector2 origin, Vector2 dir, out float distance)
        {
            Vector2 m = origin - WorldCenter();
            float r = WorldRadius();
            float c = Vector2.Dot(m, m) - r * r;
            distance = 0f;
            if (c <= 0f)
            {
                return true;
            }
            float b = Vector2.Dot(m, dir);
            if (b > 0f)
            {
                return false;
            }
            float disc = b * b - c;
            if (disc < 0f)
            {
                return false;
            }
            distance = Math.Max(0f, -b - (float)Math.Sqrt(disc));
            return true;
        }

        internal override bool OverlapsRect(Vector2 lo, Vector2 hi)
        {
            Vector2 centre = WorldCenter();
            float r = WorldRadius();
            var nearest = new Vector2(Mathf.Clamp(centre.x, lo.x, hi.x), Mathf.Clamp(centre.y, lo.y, hi.y));
            return (centre - nearest).sqrMagnitude <= r * r;
        }
    }

    /// <summary>A contact as the receiving object sees it: the other collider and the speed between.</summary>
    public class Collision2D
    {
        private readonly Collider2D other;
        private readonly Vector2 relative;

        /// <summary>For the host delivering a contact: the other collider and the relative velocity.</summary>
        public Collision2D(Collider2D other, Vector2 relativeVelocity = default(Vector2))
        {
            this.other = other;
            relative = relativeVelocity;
        }

        /// <summary>The other collider.</summary>
        public Collider2D collider { get { return other; } }
        public GameObject gameObject { get { return other != null ? other.gameObject : null; } }
        public Transform transform { get { return other != null ? other.transform : null; } }
        public Vector2 relativeVelocity { get { return relative; } }
    }

    /// <summary>What a ray found; collider is null when it found nothing.</summary>
    public struct RaycastHit2D
    {
        private readonly Collider2D hitCollider;
        private readonly Vector2 hitPoint;

        internal RaycastHit2D(Collider2D collider, Vector2 point)
        {
            hitCollider = collider;
            hitPoint = point;
        }

        public Collider2D collider { get { return hitCollider; } }
        public Vector2 point { get { return hitPoint; } }
        public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
    }

    /// <summary>Queries over the active, enabled colliders (triggers included).</summary>
    public static class Physics2D
    {
        /// <summary>
        /// The nearest collider along the ray, within distance. A collider holding the origin is hit
        /// at distance 0, at the origin.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            Collider2D best = null;
            float bestDistance = float.PositiveInfinity;
            foreach (Collider2D c in LiveColliders())
            {
                float d;
                if (c.RayDistance(origin, dir, out d) && d <= distance && d < bestDistance)
                {
                    best = c;
                    bestDistance = d;
                }
            }
            if (best == null)
            {
                return new RaycastHit2D();
            }
            return new RaycastHit2D(best, origin + dir * bestDistance);
        }

        /// <summary>Every collider whose shape overlaps the axis-aligned rectangle with corners a and b.</summary>
        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB)
        {
            var lo = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            var hi = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            var found = new List<Collider2D>();
            foreach (Collider2D c in LiveColliders())
            {
                if (c.OverlapsRect(lo, hi))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        private static IEnumerable<Collider2D> LiveColliders()
        {
            // Snapshot first, so a caller reacting to results cannot disturb the walk.
            var list = new List<Collider2D>();
            foreach (GameObject go in Engine.AllObjects)
            {
                if (go == null || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider2D c in go.GetComponents<Collider2D>())
                {
                    if (c != null && c.IsLive())
                    {
                        list.Add(c);
                    }
                }
            }
            return list;
        }
    }
}
