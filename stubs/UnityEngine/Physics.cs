// Stand-in for UnityEngine.Physics (engine not available here): rays against the colliders' planes.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] all = RaycastAll(new Ray(origin, direction), maxDistance, layerMask);
            hitInfo = all.Length > 0 ? all[0] : default(RaycastHit);
            return all.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // Every hit, nearest first: active, enabled colliders on a layer of the mask.
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float d;
                // The normal is always Vector3.back here, whatever surface is hit; Unity gives the
                // surface normal at the hit point.
                if (c.Intersect(ray, out d) && d <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(d), normal = Vector3.back, distance = d, collider = c });
            }
            // Unity's RaycastAll gives its hits in no guaranteed order, so only this stub can be
            // relied on to sort them.
            hits.Sort((p, q) => p.distance.CompareTo(q.distance));
            return hits.ToArray();
        }
    }
}
