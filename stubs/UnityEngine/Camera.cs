// Stand-in for the Unity engine (UnityEngine): Camera with a plain perspective or orthographic projection.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f, depth;
        public bool orthographic;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);

        public bool isOrthoGraphic { get => orthographic; set => orthographic = value; }
        public int pixelWidth => (int)(Screen.width * rect.width);
        public int pixelHeight => (int)(Screen.height * rect.height);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, pixelWidth, pixelHeight);
        /// <summary>
        /// Aspect follows the pixel size only and cannot be set, whereas Unity's Camera.aspect can
        /// be assigned.
        /// </summary>
        public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

        public static Camera[] allCameras =>
            EngineHost.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
        public static Camera main
        {
            get
            {
                Camera[] all = allCameras;
                // Falls back to any enabled camera when none is tagged MainCamera, unlike Unity,
                // which then gives null.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        // Half extents of the view at distance z from the camera.
        private Vector2 HalfSize(float z)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * z;
            return new Vector2(h * aspect, h);
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 half = HalfSize(v.z);
            if (half.y == 0) return new Vector3(0.5f, 0.5f, v.z);
            return new Vector3(0.5f + v.x / (2 * half.x), 0.5f + v.y / (2 * half.y), v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 half = HalfSize(v.z);
            Vector3 local = new Vector3((v.x - 0.5f) * 2 * half.x, (v.y - 0.5f) * 2 * half.y, v.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(pixelRect.x + v.x * pixelWidth, pixelRect.y + v.y * pixelHeight, v.z);
        public Vector3 ScreenToViewportPoint(Vector3 s) =>
            new Vector3(pixelWidth > 0 ? (s.x - pixelRect.x) / pixelWidth : 0, pixelHeight > 0 ? (s.y - pixelRect.y) / pixelHeight : 0, s.z);
        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : ViewportToWorldPoint(new Vector3(v.x, v.y, 1f)) - transform.position;
            return new Ray(near, dir);
        }
        public Ray ScreenPointToRay(Vector3 s) => ViewportPointToRay(ScreenToViewportPoint(s));
    }
}
