// Stand-in for the Unity engine (UnityEngine): colliders and ray casts against box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves by the full motion and returns None, whereas Unity's Move stops at colliders and
        /// reports what it touched.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            return CollisionFlags.None;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        // Nothing is simulated, so ignoring a pair of colliders changes nothing.
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }

        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in EngineHost.Objects)
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                // Only box colliders are tested, unlike Unity, which hits every collider shape.
                // The normal is the reversed ray direction, not the surface normal at the point.
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                    if (box.enabled && Hit(box, ray, out float d) && d <= distance)
                        hits.Add(new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d), normal = -ray.direction });
            }
            return hits.ToArray();
        }


        // Slab test in the box's own space; the ray parameter stays the world distance.
        private static bool Hit(BoxCollider box, Ray ray, out float dist)
        {
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin) - box.center;
            Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - box.center - o;
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            dist = 0;
            for (int i = 0; i < 3; i++)
            {
                float half = Math.Abs(box.size[i]) / 2;
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -half || o[i] > half) return false; continue; }
                float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
                tMin = Math.Max(tMin, Math.Min(a, b));
                tMax = Math.Min(tMax, Math.Max(a, b));
            }
            if (tMax < tMin || tMin < 0) return false;
            dist = tMin;
            return true;
        }
    }
}
