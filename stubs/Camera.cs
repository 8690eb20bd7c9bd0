// Stand-in for Unity's Camera (UnityEngine): perspective/orthographic projection, a settable projection matrix, screen <-> world.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private static Camera cachedMain;

        public float fieldOfView = 60f;
        public bool orthographic;
        // Unity's defaults.
        internal float orthographicSize = 5f;
        internal float nearClipPlane = 0.3f;
        internal float farClipPlane = 1000f;
        [System.NonSerialized] private bool customProjection;
        [System.NonSerialized] private Matrix4x4 custom;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                if (cachedMain != null && cachedMain.enabledFlag && cachedMain.go.LiveAndActive && cachedMain.go.tag == "MainCamera")
                    return cachedMain;
                cachedMain = null;
                foreach (Component c in Engine.SceneComponents(typeof(Camera), false))
                {
                    Camera cam = (Camera)c;
                    if (cam.enabledFlag && cam.go.tag == "MainCamera") { cachedMain = cam; break; }
                }
                return cachedMain;
            }
        }

        internal static void ResetStatics() { cachedMain = null; }

        internal float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection) return custom;
                if (orthographic)
                {
                    float h = orthographicSize, w = h * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set
            {
                custom = value;
                customProjection = true;
            }
        }

        public void ResetProjectionMatrix() { customProjection = false; }

        // View space is right-handed: the camera looks down its -z.
        internal Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Transform t = transform;
                return Matrix4x4.Multiply(Matrix4x4.Scale(new Vector3(1f, 1f, -1f)), Matrix4x4.Inverse(Matrix4x4.TRS(t.position, t.rotation, Vector3.one)));
            }
        }

        // Screen pixels (x, y) and z = distance in front of the camera along its view direction.
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(p);
            Vector4 clip = Matrix4x4.Multiply(projectionMatrix, new Vector4(view.x, view.y, view.z, 1f));
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f * Screen.width, (clip.y / w + 1f) * 0.5f * Screen.height, -view.z);
        }

        // The ray through a screen pixel: from the near plane towards the far plane, under whatever projection is in force.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float nx = Screen.width == 0 ? 0f : pos.x / Screen.width * 2f - 1f;
            float ny = Screen.height == 0 ? 0f : pos.y / Screen.height * 2f - 1f;
            Matrix4x4 inv = Matrix4x4.Inverse(Matrix4x4.Multiply(projectionMatrix, worldToCameraMatrix));
            Vector3 a = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
            Vector3 b = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
            return new Ray(a, b - a);
        }
    }
}
