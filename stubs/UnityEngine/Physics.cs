// Stand-in for the Unity engine's physics: colliders as boxes around their objects, overlap and ray
// queries against them. Contacts are not simulated; the host sends OnTrigger*/OnCollision* itself.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public Vector3 center;
        internal virtual Vector3 Extents { get { return Vector3.zero; } }
        /// <summary>
        /// Boxes stay aligned with the world axes and ignore rotation, unlike Unity's colliders,
        /// which turn with their objects.
        /// </summary>
        internal Vector3 Min { get { return transform.position + center - Extents; } }
        internal Vector3 Max { get { return transform.position + center + Extents; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 Extents { get { return size / 2f; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Vector3 Extents { get { return new Vector3(radius, radius, radius); } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 Extents { get { return new Vector3(radius, Math.Max(radius, height / 2f), radius); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 relativeForce;
        public void AddRelativeForce(Vector3 force) { relativeForce += force; }
    }

    /// <summary>What the host hands to OnCollisionEnter/Exit.</summary>
    public class Collision
    {
        public Collision(Collider other) { collider = other; }
        public Collider collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static IEnumerable<Collider> All()
        {
            return Host.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return All().Where(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                var near = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                return (near - position).sqrMagnitude <= radius * radius;
            }).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = float.MaxValue;
            foreach (var c in All())
            {
                float near = 0f, far = maxDistance;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { c.Min.x, c.Min.y, c.Min.z }, hi = { c.Max.x, c.Max.y, c.Max.z };
                // Like Unity, a collider that holds the ray's origin is not reported.
                if (Enumerable.Range(0, 3).All(i => o[i] >= lo[i] && o[i] <= hi[i])) continue;
                bool hit = true;
                for (int i = 0; i < 3 && hit; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f) { hit = o[i] >= lo[i] && o[i] <= hi[i]; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit && near < best)
                {
                    best = near;
                    // Only collider is set here, where Unity also fills in the hit's point,
                    // distance and normal.
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Built-in names at their numbers; other names get the next free number on first use.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var n)) layers[layerName] = n = Math.Max(8, layers.Values.Max() + 1);
            return n;
        }
    }
}
