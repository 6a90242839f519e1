// Stand-in for UnityEngine.Collider and BoxCollider (engine not available here).
namespace UnityEngine
{
    // A plain collider is an endless plane at its transform's z, facing -z.
    public class Collider : Component
    {
        public bool enabled = true;

        internal bool Intersect(Ray ray, out float distance)
        {
            distance = 0f;
            Vector3 p = PlanePoint();
            if (System.Math.Abs(ray.direction.z) < 1e-6f) return false;
            distance = (p.z - ray.origin.z) / ray.direction.z;
            return distance >= 0f && Inside(ray.GetPoint(distance));
        }

        protected virtual Vector3 PlanePoint() => transform.position;
        protected virtual bool Inside(Vector3 point) => true;
    }

    // A box collider is the same plane (through the box's centre) bounded by the box's x/y extent.
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        protected override Vector3 PlanePoint() => transform.position + Vector3.Scale(center, transform.lossyScale);
        protected override bool Inside(Vector3 point)
        {
            Vector3 c = PlanePoint(), half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
            return System.Math.Abs(point.x - c.x) <= System.Math.Abs(half.x) && System.Math.Abs(point.y - c.y) <= System.Math.Abs(half.y);
        }
    }
}
