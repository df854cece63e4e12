// Stand-in for UnityEngine.Camera: keeps its settings and computes Unity's view/projection matrices and the
// screen/viewport/world conversions; Render draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    [Flags] public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float depth;
        public int cullingMask = -1;
        public int eventMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
        public bool useOcclusionCulling = true;
        public bool hdr;

        float _aspect;
        bool _aspectSet;
        Matrix4x4 _projection;
        bool _projectionSet;
        Matrix4x4 _worldToCamera;
        bool _worldToCameraSet;

        /// <summary>
        /// The camera being rendered by Render (null outside of it).
        /// </summary>
        public static Camera current { get; private set; }

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera".
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        /// <summary>
        /// Every enabled camera on an active object, ordered by depth.
        /// </summary>
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>(FindObjectsOfType<Camera>());
                List<Camera> sorted = new List<Camera>(list.Count);
                foreach (Camera c in list)
                {
                    int i = sorted.Count;
                    while (i > 0 && sorted[i - 1].depth > c.depth) i--;
                    sorted.Insert(i, c);
                }
                return sorted.ToArray();
            }
        }
        public static int allCamerasCount { get { return allCameras.Length; } }

        /// <summary>
        /// The camera's area in pixels: rect scaled by the target texture size, or the screen size.
        /// </summary>
        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
            }
            set
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        /// <summary>
        /// Width over height of pixelRect unless set; ResetAspect goes back to that.
        /// </summary>
        public float aspect
        {
            get
            {
                if (_aspectSet) return _aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set { _aspect = value; _aspectSet = true; }
        }
        public void ResetAspect() { _aspectSet = false; }

        /// <summary>
        /// World to view space from the transform's position and rotation (scale ignored); view space
        /// looks down -Z, as in OpenGL and Unity.
        /// </summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                if (_worldToCameraSet) return _worldToCamera;
                Transform t = transform;
                Matrix4x4 world = Matrix4x4.TRS(t.position, t.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * world.inverse;
            }
            set { _worldToCamera = value; _worldToCameraSet = true; }
        }
        public void ResetWorldToCameraMatrix() { _worldToCameraSet = false; }
        public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (_projectionSet) return _projection;
                if (orthographic)
                {
                    float h = orthographicSize, w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -h, h, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { _projection = value; _projectionSet = true; }
        }
        public void ResetProjectionMatrix() { _projectionSet = false; }

        public Vector3 velocity { get { return Vector3.zero; } }

        /// <summary>
        /// x and y run 0..1 across the camera's area; z is the distance in front of the camera in world units.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w == 0f ? 1e-7f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        /// <summary>
        /// The point at viewport x, y that lies position.z world units in front of the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Matrix4x4 inv = projectionMatrix.inverse;
            float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
            Vector3 near = inv.MultiplyPoint(new Vector3(nx, ny, -1f));
            Vector3 far = inv.MultiplyPoint(new Vector3(nx, ny, 1f));
            float targetZ = -position.z;
            float dz = far.z - near.z;
            float t = dz == 0f ? 0f : (targetZ - near.z) / dz;
            Vector3 view = near + (far - near) * t;
            view.z = targetZ;
            return cameraToWorldMatrix.MultiplyPoint3x4(view);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        /// <summary>
        /// A ray from the near plane through the viewport point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 a = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 b = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(a, b - a);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

        /// <summary>
        /// Draws nothing; Camera.current is this camera while it runs. As in Unity's culling, the scripts on
        /// each object whose enabled renderer is in view and in the culling mask get OnWillRenderObject.
        /// </summary>
        public void Render()
        {
            Camera previous = current;
            current = this;
            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(this);
            foreach (Renderer r in FindObjectsOfType<Renderer>())
            {
                if (!r.enabled || (cullingMask & (1 << r.gameObject.layer)) == 0 || !GeometryUtility.TestPlanesAABB(planes, r.bounds)) continue;
                foreach (MonoBehaviour b in r.GetComponents<MonoBehaviour>())
                    if (b.isActiveAndEnabled) LifeCycle.Call(b, "OnWillRenderObject");
            }
            current = previous;
        }
    }
}
