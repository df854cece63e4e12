// Stand-in for UnityEngine.GeometryUtility: camera frustum planes and the box-in-frustum test.
namespace UnityEngine
{
    public sealed class GeometryUtility
    {
        /// <summary>
        /// Six planes with normals pointing into the frustum, in Unity's order: left, right,
        /// bottom, top, near, far.
        /// </summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            return CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
        }

        public static Plane[] CalculateFrustumPlanes(Matrix4x4 worldToProjectionMatrix)
        {
            Matrix4x4 m = worldToProjectionMatrix;
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            Plane[] planes = new Plane[6];
            planes[0] = FromRow(r3 + r0);
            planes[1] = FromRow(r3 - r0);
            planes[2] = FromRow(r3 + r1);
            planes[3] = FromRow(r3 - r1);
            planes[4] = FromRow(r3 + r2);
            planes[5] = FromRow(r3 - r2);
            return planes;
        }

        static Plane FromRow(Vector4 v)
        {
            Vector3 n = new Vector3(v.x, v.y, v.z);
            float len = n.magnitude;
            Plane p = new Plane();
            if (len > 0f)
            {
                p.normal = n / len;
                p.distance = v.w / len;
            }
            return p;
        }

        /// <summary>
        /// True when the box is inside or touches every plane's positive side (a box that straddles
        /// a frustum corner outside all planes can still pass, as in Unity).
        /// </summary>
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            if (planes == null) return false;
            Vector3 c = bounds.center, e = bounds.extents;
            for (int i = 0; i < planes.Length; i++)
            {
                Vector3 n = planes[i].normal;
                float dist = n.x * c.x + n.y * c.y + n.z * c.z + planes[i].distance;
                float radius = Mathf.Abs(n.x) * e.x + Mathf.Abs(n.y) * e.y + Mathf.Abs(n.z) * e.z;
                if (dist + radius < 0f) return false;
            }
            return true;
        }
    }
}
