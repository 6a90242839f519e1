// Stand-in for UnityEngine.Ray and RaycastHit (engine not available here).
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Direction;
        public Vector3 origin;
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; m_Direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + m_Direction * distance;
        public override string ToString() => "Origin: " + origin + ", Dir: " + m_Direction;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This is always the collider's transform; Unity gives the attached rigidbody's transform
        /// when there is one.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }
}
