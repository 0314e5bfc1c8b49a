// Stand-in for Unity's 2D physics, not Unity itself: axis-aligned boxes and a ray against them,
// with only the members that the game's scripts call.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of size around its object's position; rotation and scale are not applied.</summary>
    public class BoxCollider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct RaycastHit2D
    {
        public BoxCollider2D collider;
        public Vector2 point;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest collider of an active object that the ray meets, with the point where it enters;
        /// a ray that starts inside a box hits it at the origin. collider is null when none is met.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D nearest = default;
            float best = float.PositiveInfinity;
            foreach (GameObject o in Engine.objects.Where(o => o.activeSelf))
            {
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                Vector2 centre = o.transform.position;
                float enter = 0, exit = float.PositiveInfinity;
                if (box && Slab(origin.x, direction.x, centre.x, box.size.x / 2, ref enter, ref exit)
                    && Slab(origin.y, direction.y, centre.y, box.size.y / 2, ref enter, ref exit) && enter < best)
                {
                    best = enter;
                    nearest = new RaycastHit2D { collider = box, point = origin + direction * enter };
                }
            }
            return nearest;
        }

        static bool Slab(float origin, float direction, float centre, float half, ref float enter, ref float exit)
        {
            if (direction == 0)
            {
                return Math.Abs(origin - centre) <= half;
            }
            float a = (centre - half - origin) / direction, b = (centre + half - origin) / direction;
            enter = Math.Max(enter, Math.Min(a, b));
            exit = Math.Min(exit, Math.Max(a, b));
            return enter <= exit;
        }
    }
}
