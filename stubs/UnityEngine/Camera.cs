// Stand-in for UnityEngine.Camera (engine not available here): an orthographic view, nothing drawn.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        public float aspect => (float)Screen.width / Screen.height;

        // The first active, enabled camera tagged MainCamera, else the first active, enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        Vector3 Right => transform.rotation * Vector3.right;
        Vector3 Up => transform.rotation * Vector3.up;
        Vector3 Forward => transform.rotation * Vector3.forward;

        // Viewport (0..1, 0..1, z = distance ahead of the camera) to world.
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize, w = h * aspect;
            return transform.position + Right * ((v.x - 0.5f) * 2f * w) + Up * ((v.y - 0.5f) * 2f * h) + Forward * v.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(Vector3.Dot(d, Right) / (2f * w) + 0.5f, Vector3.Dot(d, Up) / (2f * h) + 0.5f, Vector3.Dot(d, Forward));
        }

        // Starts on the near plane at the viewport point and looks along the camera's forward.
        public Ray ViewportPointToRay(Vector3 v) => new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane)), Forward);

        // Whether a world point lies inside the view rectangle (used for visibility).
        public bool InView(Vector3 worldPos)
        {
            Vector3 v = WorldToViewportPoint(worldPos);
            return v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }
}
