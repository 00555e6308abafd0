// Stand-in for Unity's Camera and Ray (engine, not rebuilt): every camera is orthographic (half-height
// orthographicSize, 5 by default) and fills the screen (Screen.width x Screen.height pixels); it looks
// along its transform's forward axis from its transform's position. Camera.main is the first enabled
// camera tagged "MainCamera", or a default one (at 0, 0, -10) made on demand.
namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin
        {
            get { return m_Origin; }
        }

        public Vector3 direction
        {
            get { return m_Direction; }
        }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public class Camera : Behaviour
    {
        private const float NearClipPlane = 0.3f;

        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged "MainCamera"; a default one is made when there is none.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                GameObject go = new GameObject("Main Camera");
                go.tag = "MainCamera";
                go.transform.position = new Vector3(0f, 0f, -10f);
                return go.AddComponent<Camera>();
            }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        private float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        private Vector3 Right
        {
            get { return transform.rotation * Vector3.right; }
        }

        private Vector3 Up
        {
            get { return transform.rotation * Vector3.up; }
        }

        private Vector3 Forward
        {
            get { return transform.rotation * Vector3.forward; }
        }

        /// <summary>Screen pixels (x, y) and distance z in front of the camera -> world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float vx = position.x / Screen.width;
            float vy = position.y / Screen.height;
            return FromView(vx, vy, position.z);
        }

        /// <summary>World point -> screen pixels (x, y) and distance z in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        /// <summary>World point -> viewport (0..1 across the screen) and distance z in front of the camera.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            float x = Vector3.Dot(d, Right);
            float y = Vector3.Dot(d, Up);
            float z = Vector3.Dot(d, Forward);
            return new Vector3(x / (2f * HalfWidth) + 0.5f, y / (2f * orthographicSize) + 0.5f, z);
        }

        /// <summary>A ray from the near plane at the screen point, along the camera's forward axis.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = FromView(position.x / Screen.width, position.y / Screen.height, NearClipPlane);
            return new Ray(origin, Forward);
        }

        private Vector3 FromView(float vx, float vy, float depth)
        {
            return transform.position
                + Right * ((vx - 0.5f) * 2f * HalfWidth)
                + Up * ((vy - 0.5f) * 2f * orthographicSize)
                + Forward * depth;
        }
    }
}
