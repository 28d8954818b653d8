// Stand-in for the Unity engine: Camera. Nothing is drawn; it keeps its settings and maps points between world,
// viewport and screen with plain orthographic (or perspective) maths, ignoring a custom projectionMatrix.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        bool customProjection;
        Matrix4x4 projection;

        /// <summary>
        /// A new camera here is orthographic with orthographicSize 5, unlike Unity, where a camera
        /// added to an object starts in perspective.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        public Rect pixelRect
        {
            get
            {
                float sw = screenWidth, sh = screenHeight;
                if (targetTexture != null) { sw = targetTexture.width; sh = targetTexture.height; }
                return new Rect(rect.x * sw, rect.y * sh, rect.width * sw, rect.height * sh);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        /// <summary>
        /// Unlike Unity, where aspect can also be set, here it is read-only and always the pixel
        /// width over the pixel height, or 1 when that height is 0.
        /// </summary>
        public float aspect { get { Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; } }

        public Matrix4x4 projectionMatrix
        {
            get { return customProjection ? projection : computeProjection(); }
            set { projection = value; customProjection = true; }
        }
        public void ResetProjectionMatrix() { customProjection = false; }

        Matrix4x4 computeProjection()
        {
            if (!orthographic) return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            float h = orthographicSize, w = h * aspect;
            return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
        }

        // Half the view's height at a distance in front of the camera.
        float halfHeight(float distance)
        {
            return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float hh = halfHeight(c.z), hw = hh * aspect;
            if (hh == 0f) return new Vector3(0.5f, 0.5f, c.z);
            return new Vector3(0.5f + c.x / (2f * hw), 0.5f + c.y / (2f * hh), c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float hh = halfHeight(position.z), hw = hh * aspect;
            Vector3 c = new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z);
            return transform.position + transform.rotation * c;
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3(r.width > 0f ? (p.x - r.x) / r.width : 0f, r.height > 0f ? (p.y - r.y) / r.height : 0f, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 far = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        /// <summary>Renders nothing: there is no image here.</summary>
        public void Render() { }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                // One tagged camera in the scene is the answer whatever the order.
                List<Component> tagged = Engine.Live(typeof(Camera), false).FindAll(c => c.CompareTag("MainCamera"));
                if (tagged.Count <= 1) return tagged.Count == 1 ? (Camera)tagged[0] : null;
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Object o in FindObjectsOfType(typeof(Camera))) list.Add((Camera)o);
                return list.OrderBy(c => c.depth).ToArray();
            }
        }

        static float screenWidth { get { return Screen.width; } }
        static float screenHeight { get { return Screen.height; } }
    }
}
