// Stand-in for Unity's physics: colliders keep their shape, LayerMask names layers, and Physics.Raycast hits
// nothing (there is no physics scene).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial sharedMaterial { get; set; }
        /// <summary>
        /// This reads and writes the same object as sharedMaterial. Unity's material getter gives
        /// this collider its own copy on first read.
        /// </summary>
        public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }

        /// <summary>
        /// The world-space box around the collider's local box.
        /// </summary>
        public Bounds bounds
        {
            // The box is computed whether or not the collider or its object is enabled. Unity
            // gives an empty box for a disabled collider or an inactive object.
            get
            {
                Bounds local = LocalBounds();
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 c = local.center, e = local.extents;
                Bounds world = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    world.Encapsulate(m.MultiplyPoint3x4(c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                return world;
            }
        }
        internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.zero); }

        /// <summary>
        /// Hits nothing, like Physics.Raycast.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// The sphere is boxed as a cube, so under rotation its world bounds grow up to about 1.7
        /// times wider. Unity keeps a sphere's box tight at the radius times the largest scale
        /// axis.
        /// </summary>
        internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
    }

    public class PhysicMaterial : Object { }
    public class PhysicsMaterial2D : Object { }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return false;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default(RaycastHit);
            return false;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit[0];
        }
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return new RaycastHit[0];
        }
    }

    /// <summary>
    /// A set of layers as a bit mask. Layer names start as Unity's built-in ones; the host may name others.
    /// </summary>
    public struct LayerMask
    {
        static readonly Dictionary<int, string> _names = new Dictionary<int, string>
        {
            { 0, "Default" }, { 1, "TransparentFX" }, { 2, "Ignore Raycast" }, { 4, "Water" }, { 5, "UI" },
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

        public static void SetLayerName(int layer, string layerName)
        {
            lock (_names) _names[layer] = layerName;
        }
        public static string LayerToName(int layer)
        {
            string n;
            lock (_names) return _names.TryGetValue(layer, out n) ? n : "";
        }
        public static int NameToLayer(string layerName)
        {
            lock (_names) foreach (KeyValuePair<int, string> kv in _names) if (kv.Value == layerName) return kv.Key;
            return -1;
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
