// Stand-in for Unity's renderers, materials, shaders and meshes: data holders that keep what the code sets;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _found = new Dictionary<string, Shader>();

        /// <summary>
        /// This is always true here. Unity gives false for a shader that cannot run on the current
        /// hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
        public int renderQueue { get; set; } = 2000;
        public int maximumLOD { get; set; } = int.MaxValue;
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        /// <summary>
        /// The shader of that name; the same object for the same name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            lock (_found)
            {
                // Any name gets a shader here, made on first request. Unity's Shader.Find gives
                // null for a name with no matching shader in the build.
                if (!_found.TryGetValue(name, out s) || !s)
                {
                    s = new Shader { name = name };
                    _found[name] = s;
                }
            }
            return s;
        }
    }

    /// <summary>
    /// A material: its shader and the named properties set on it. HasProperty answers for the
    /// properties this material holds (color is "_Color", mainTexture and its offset "_MainTex").
    /// </summary>
    public class Material : Object
    {
        // Replaced, never changed in place, so a copy made by Instantiate does not share later changes.
        Dictionary<string, object> _props = new Dictionary<string, object>();
        int _renderQueue = -1;
        internal Renderer _owner; // the renderer that instanced it through Renderer.material

        Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }
        /// <summary>
        /// A material from shader source text; the shader takes the name given after "Shader".
        /// </summary>
        public Material(string contents)
        {
            Match m = Regex.Match(contents ?? "", "Shader\\s*\"([^\"]*)\"");
            shader = new Shader { name = m.Success ? m.Groups[1].Value : "" };
        }

        public Shader shader { get; set; }
        /// <summary>
        /// This is always 1, whatever the shader. Unity gives the number of passes the material's
        /// shader declares.
        /// </summary>
        public int passCount { get { return 1; } }
        public string[] shaderKeywords { get; set; } = new string[0];

        /// <summary>
        /// The queue set on the material, or the shader's queue.
        /// </summary>
        public int renderQueue
        {
            get { return _renderQueue >= 0 ? _renderQueue : shader != null ? shader.renderQueue : 2000; }
            set { _renderQueue = value; }
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public bool HasProperty(string propertyName) { return _props.ContainsKey(propertyName); }

        void Set(string key, object value)
        {
            lock (this)
            {
                Dictionary<string, object> next = new Dictionary<string, object>(_props);
                next[key] = value;
                _props = next;
            }
        }
        T Get<T>(string key, T fallback)
        {
            object v;
            return _props.TryGetValue(key, out v) && v is T ? (T)v : fallback;
        }

        public void SetFloat(string propertyName, float value) { Set(propertyName, value); }
        public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
        public void SetInt(string propertyName, int value) { Set(propertyName, (float)value); }
        public int GetInt(string propertyName) { return (int)Get(propertyName, 0f); }
        public void SetColor(string propertyName, Color value) { Set(propertyName, value); }
        public Color GetColor(string propertyName) { return Get(propertyName, default(Color)); }
        public void SetVector(string propertyName, Vector4 value) { Set(propertyName, value); }
        public Vector4 GetVector(string propertyName) { return Get(propertyName, default(Vector4)); }
        public void SetMatrix(string propertyName, Matrix4x4 value) { Set(propertyName, value); }
        public Matrix4x4 GetMatrix(string propertyName) { return Get(propertyName, Matrix4x4.identity); }
        public void SetTexture(string propertyName, Texture value) { Set(propertyName, value); }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }

        // A texture's offset (and scale) are kept as "<name>_ST" (scale in x,y, offset in z,w), as Unity's shaders see them.
        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            Set(propertyName + "_ST", new Vector4(st.x, st.y, offset.x, offset.y));
            if (!HasProperty(propertyName)) Set(propertyName, null);
        }
        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector4 st = Get(propertyName + "_ST", new Vector4(1f, 1f, 0f, 0f));
            return new Vector2(st.z, st.w);
        }
        public void EnableKeyword(string keyword)
        {
            if (Array.IndexOf(shaderKeywords, keyword) < 0)
            {
                List<string> list = new List<string>(shaderKeywords) { keyword };
                shaderKeywords = list.ToArray();
            }
        }
        public void DisableKeyword(string keyword)
        {
            shaderKeywords = Array.FindAll(shaderKeywords, k => k != keyword);
        }
        public bool IsKeywordEnabled(string keyword) { return Array.IndexOf(shaderKeywords, keyword) >= 0; }

        /// <summary>
        /// Draws nothing; true as for a shader with that pass.
        /// </summary>
        public bool SetPass(int pass) { return pass >= 0 && pass < passCount; }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            _props = mat._props;
            _renderQueue = mat._renderQueue;
            shaderKeywords = (string[])mat.shaderKeywords.Clone();
        }
    }

    /// <summary>
    /// A renderer keeps its materials and sorting. material/materials give this renderer its own copies
    /// the first time they are read (named "... (Instance)"), as in Unity; sharedMaterial(s) do not.
    /// </summary>
    public class Renderer : Component
    {
        protected Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        /// <summary>
        /// Here this follows only enabled and the object's activeInHierarchy. Unity's is true only
        /// while some camera, including the scene view, renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int lightmapIndex { get; set; } = -1;
        public bool useLightProbes { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                else m_Materials = (Material[])m_Materials.Clone();
                m_Materials[0] = value;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0 || !m_Materials[0]) return null;
                m_Materials[0] = Own(m_Materials[0]);
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i]) m_Materials[i] = Own(m_Materials[i]);
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Own(Material m)
        {
            if (m._owner == this) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            copy._owner = this;
            return copy;
        }

        /// <summary>
        /// The world-space box around the local bounds (the mesh's for a MeshRenderer); an empty box
        /// at the object's position when there are none.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!LocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 c = local.center, e = local.extents;
                Bounds world = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(m.MultiplyPoint3x4(c + corner));
                }
                return world;
            }
        }

        internal virtual bool LocalBounds(out Bounds local)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            if (filter != null && filter.sharedMesh != null)
            {
                local = filter.sharedMesh.bounds;
                return true;
            }
            local = default(Bounds);
            return false;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public bool updateWhenOffscreen { get; set; }
        Bounds _localBounds;
        bool _localBoundsSet;
        public Bounds localBounds
        {
            get { return _localBoundsSet ? _localBounds : sharedMesh != null ? sharedMesh.bounds : default(Bounds); }
            set { _localBounds = value; _localBoundsSet = true; }
        }
        /// <summary>
        /// The box is later placed by this object's own transform. Unity places a skinned
        /// renderer's localBounds relative to rootBone when one is set.
        /// </summary>
        internal override bool LocalBounds(out Bounds local)
        {
            local = localBounds;
            return _localBoundsSet || sharedMesh != null;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public bool autodestruct { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        /// <summary>
        /// The mesh, created empty on first read when there is none.
        /// </summary>
        public Mesh mesh
        {
            // An existing shared mesh comes back itself, not a copy, so changes made through it
            // reach every filter that shares it. Unity's mesh getter gives the filter its own copy
            // on first read.
            get
            {
                if (sharedMesh == null) sharedMesh = new Mesh();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector4[] tangents { get; set; } = new Vector4[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector2[] uv2 { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public Color32[] colors32 { get; set; } = new Color32[0];
        /// <summary>
        /// Assigning triangles leaves bounds as they were. Unity recalculates a mesh's bounds when
        /// its triangles are assigned.
        /// </summary>
        public int[] triangles { get; set; } = new int[0];
        public Bounds bounds { get; set; }
        public int subMeshCount { get; set; } = 1;
        public int vertexCount { get { return vertices.Length; } }

        public void Clear() { Clear(true); }
        public void Clear(bool keepVertexLayout)
        {
            vertices = new Vector3[0]; normals = new Vector3[0]; tangents = new Vector4[0];
            uv = new Vector2[0]; uv2 = new Vector2[0]; colors = new Color[0]; colors32 = new Color32[0];
            triangles = new int[0]; bounds = default(Bounds);
        }
        public void MarkDynamic() { }
        public void Optimize() { }
        /// <summary>
        /// This computes nothing, so normals stay as set. Unity derives them from the triangles.
        /// </summary>
        public void RecalculateNormals() { }

        public void RecalculateBounds()
        {
            Vector3[] v = vertices;
            if (v.Length == 0) { bounds = default(Bounds); return; }
            Bounds b = new Bounds(v[0], Vector3.zero);
            for (int i = 1; i < v.Length; i++) b.Encapsulate(v[i]);
            bounds = b;
        }

        /// <summary>
        /// Triangles for any submesh other than 0 are dropped, and GetTriangles gives an empty
        /// array for those, however large subMeshCount is. Unity keeps a separate triangle list for
        /// each submesh.
        /// </summary>
        public void SetTriangles(int[] triangles, int submesh) { if (submesh == 0) this.triangles = triangles; }
        public int[] GetTriangles(int submesh) { return submesh == 0 ? triangles : new int[0]; }
    }

    public sealed class ComputeShader : Object { }
}
