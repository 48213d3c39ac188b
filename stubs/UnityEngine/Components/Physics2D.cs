// Stand-in for the game engine's 2D physics (UnityEngine): colliders, Rigidbody2D, layers and Physics2D's queries.
// The queries test the enabled colliders of the active objects, each a box at its transform's position (plus
// offset, scaled by the transform, rotation ignored) on its object's layer. Bodies keep their velocity and the
// forces given to them; no simulation steps them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        // The collider's world box as min and max corners.
        internal abstract void GetBox(out Vector2 min, out Vector2 max);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override void GetBox(out Vector2 min, out Vector2 max)
        {
            Vector3 scale = transform.lossyScale, pos = transform.position;
            var half = new Vector2(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y)) * 0.5f;
            var center = new Vector2(pos.x + offset.x * scale.x, pos.y + offset.y * scale.y);
            min = center - half;
            max = center + half;
        }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool freezeRotation;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime) * Mathf.Rad2Deg;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public struct LayerMask
    {
        // The engine's built-in layers; the project's own layers take the free slots from 8 in the order first named.
        static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int layer = s_layers.IndexOf(layerName);
            if (layer < 0 && s_layers.Count < 32)
            {
                s_layers.Add(layerName);
                layer = s_layers.Count - 1;
            }
            return layer;
        }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(c =>
            {
                Vector2 min, max;
                c.GetBox(out min, out max);
                float dx = Mathf.Clamp(point.x, min.x, max.x) - point.x, dy = Mathf.Clamp(point.y, min.y, max.y) - point.y;
                return dx * dx + dy * dy <= radius * radius;
            }).ToArray();
        }

        public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
        {
            var lo = new Vector2(Mathf.Min(pointA.x, pointB.x), Mathf.Min(pointA.y, pointB.y));
            var hi = new Vector2(Mathf.Max(pointA.x, pointB.x), Mathf.Max(pointA.y, pointB.y));
            return Colliders(layerMask).Where(c =>
            {
                Vector2 min, max;
                c.GetBox(out min, out max);
                return min.x <= hi.x && max.x >= lo.x && min.y <= hi.y && max.y >= lo.y;
            }).ToArray();
        }

        // The nearest collider along the ray within distance; a ray starting inside a collider hits it at the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 min, max;
                c.GetBox(out min, out max);
                float enter = 0f, exit = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref enter, ref exit) || !Slab(origin.y, dir.y, min.y, max.y, ref enter, ref exit)) continue;
                if (hit.collider == null || enter < hit.distance)
                    hit = new RaycastHit2D { collider = c, distance = enter, point = origin + dir * enter };
            }
            return hit;
        }

        static bool Slab(float from, float dir, float min, float max, ref float enter, ref float exit)
        {
            if (dir == 0f) return from >= min && from <= max;
            float t1 = (min - from) / dir, t2 = (max - from) / dir;
            enter = Mathf.Max(enter, Mathf.Min(t1, t2));
            exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            return enter <= exit;
        }
    }
}
