// Stand-in for Unity's engine (UnityEngine): Resources (files under <Application.dataPath>/Resources), TextAsset,
// AssetBundle (a zip of asset files, or one bare asset file; mainAsset is the first), WWW (http and file:// on a
// worker thread) and the async operations. Asset files become objects by extension: .prefab through Prefab,
// images as Texture2D, sounds (.wav .ogg .mp3) as a silent AudioClip, .mat as a Material whose text is its shader's
// name, .shader, .anim and .controller as a blank Shader, AnimationClip and RuntimeAnimatorController, anything else
// as a TextAsset. A bundle that is one bare file has no file name to tell its kind: a prefab's text is known as one
// (see Prefab.BareName), anything else is read by the bundle's own name.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
        public override string ToString() { return text; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get { return isDone ? 1f : _progress; } internal set { _progress = value; } }
        float _progress;
        /// <summary>
        /// priority is only stored in this stub and never changes the order in which operations
        /// finish, unlike Unity, where it does.
        /// </summary>
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        // Completes at the next frame, as Unity's loads do at the earliest; with allowSceneActivation off it waits
        // unfinished at 0.9, as Unity's do.
        internal static AsyncOperation NextFrame(Action work) { return NextFrame(new AsyncOperation(), work); }
        internal static T NextFrame<T>(T op, Action work) where T : AsyncOperation
        {
            GameObject host = new GameObject("AsyncOperation");
            host.hideFlags = HideFlags.HideAndDontSave;
            host.AddComponent<AsyncRunner>().Begin(op, work);
            return op;
        }
        class AsyncRunner : MonoBehaviour
        {
            AsyncOperation _op; Action _work;
            internal void Begin(AsyncOperation op, Action work) { _op = op; _work = work; }
            void Update()
            {
                if (!_op.allowSceneActivation) { _op.progress = 0.9f; return; }
                _work(); _op.isDone = true; Destroy(gameObject);
            }
        }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
        public Object[] allAssets { get; internal set; }
    }
    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle { get; internal set; } }

    public static class Resources
    {
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static string root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            string key = root + "|" + path + "|" + type.FullName;
            Object found;
            if (_loaded.TryGetValue(key, out found) && found) return found;
            string file = FindFile(path, type);
            if (file == null) return null;
            found = Assets.Read(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file), type);
            if (found != null) _loaded[key] = found;
            return found;
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            return AsyncOperation.NextFrame(r, () => r.asset = Load(path, type));
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return Array.ConvertAll(LoadAll(path, typeof(T)), o => (T)o); }
        public static Object[] LoadAll(string path, Type type)
        {
            List<Object> all = new List<Object>();
            string dir = Path.Combine(root, path);
            // A path naming one asset rather than a folder gives an empty array in this stub,
            // whereas Unity returns that single asset.
            if (!Directory.Exists(dir)) return all.ToArray();
            foreach (string file in Directory.GetFiles(dir))
            {
                string rel = Path.GetRelativePath(root, file);
                Object o = Load(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).Replace('\\', '/'), type);
                if (o != null) all.Add(o);
            }
            return all.ToArray();
        }

        /// <summary>
        /// This only drops the asset from the load cache, so a later Load builds a new object, and
        /// the object itself stays live, whereas Unity unloads the asset.
        /// </summary>
        public static void UnloadAsset(Object asset)
        {
            foreach (KeyValuePair<string, Object> kv in new List<KeyValuePair<string, Object>>(_loaded))
                if (kv.Value == (object)asset) _loaded.Remove(kv.Key);
        }
        /// <summary>
        /// Nothing is freed here and the operation just completes next frame, unlike Unity, which
        /// unloads assets no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.NextFrame(() => { }); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.AllLive().FindAll(type.IsInstanceOfType).ToArray(); }

        static string FindFile(string path, Type type)
        {
            string exact = Path.Combine(root, path);
            string dir = Path.GetDirectoryName(exact);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(exact);
            string fallback = File.Exists(exact) ? exact : null;
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != name || file.EndsWith(".meta")) continue;
                if (Assets.Fits(Path.GetExtension(file), type)) return file;
                if (fallback == null) fallback = file;
            }
            return fallback;
        }
    }

    internal static class Assets
    {
        static readonly string[] Images = { ".png", ".jpg", ".jpeg", ".tga" };
        static readonly string[] Sounds = { ".wav", ".ogg", ".mp3" };

        internal static bool Fits(string ext, Type type)
        {
            ext = ext.ToLowerInvariant();
            if (type == typeof(TextAsset)) return ext != ".prefab" && Array.IndexOf(Images, ext) < 0;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return ext == ".prefab";
            if (typeof(Texture).IsAssignableFrom(type)) return Array.IndexOf(Images, ext) >= 0;
            return true;
        }

        /// <summary>
        /// Image files give a blank 2x2 texture and sound files a clip with no samples, whatever
        /// their bytes hold, unlike Unity, which yields the imported pixels and audio.
        /// </summary>
        internal static Object Read(string name, string ext, byte[] bytes, Type type)
        {
            ext = ext.ToLowerInvariant();
            Object o;
            if (type == typeof(TextAsset)) o = new TextAsset(bytes);
            else if (ext == ".prefab") o = Prefab.Read(Encoding.UTF8.GetString(bytes));
            else if (Array.IndexOf(Images, ext) >= 0) o = new Texture2D(2, 2);
            else if (Array.IndexOf(Sounds, ext) >= 0) o = AudioClip.Create(name, 0, 1, 44100, false, false);
            else if (ext == ".mat") o = new Material(Shader.Find(Encoding.UTF8.GetString(bytes).Trim()));
            else if (ext == ".shader") o = new Shader();
            else if (ext == ".anim") o = new AnimationClip();
            else if (ext == ".controller") o = new RuntimeAnimatorController();
            else o = new TextAsset(bytes);
            o.name = name;
            if (typeof(Component).IsAssignableFrom(type) && o is GameObject) o = ((GameObject)o).GetComponent(type);
            return type.IsInstanceOfType(o) ? o : null;
        }
    }

    public class AssetBundle : Object
    {
        readonly List<KeyValuePair<string, byte[]>> _files = new List<KeyValuePair<string, byte[]>>();
        readonly Dictionary<string, Object> _assets = new Dictionary<string, Object>();
        internal static readonly List<AssetBundle> _open = new List<AssetBundle>();

        AssetBundle(byte[] data, string name)
        {
            this.name = name;
            if (data.Length > 4 && data[0] == 'P' && data[1] == 'K')
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        if (e.FullName.EndsWith("/")) continue;
                        using (Stream s = e.Open()) { MemoryStream m = new MemoryStream(); s.CopyTo(m); _files.Add(new KeyValuePair<string, byte[]>(e.FullName, m.ToArray())); }
                    }
            else _files.Add(new KeyValuePair<string, byte[]>(Prefab.BareName(data) ?? name, data));
            // Nothing checks _open first, so the same bundle data can be opened twice, whereas
            // Unity refuses to load a bundle that is already loaded and gives null.
            _open.Add(this);
        }

        public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path), Path.GetFileName(path)) : null; }
        public static AssetBundle LoadFromFile(string path) { return CreateFromFile(path); }
        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return binary == null ? null : new AssetBundle(binary, "bundle"); }
        public static AssetBundle LoadFromMemory(byte[] binary) { return CreateFromMemoryImmediate(binary); }
        public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            return AsyncOperation.NextFrame(r, () => r.assetBundle = CreateFromMemoryImmediate(binary));
        }

        public Object mainAsset { get { return _files.Count > 0 ? Get(0, typeof(Object)) : null; } }
        public bool Contains(string name) { return IndexOf(name) >= 0; }
        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type) { int i = IndexOf(name); return i < 0 ? null : Get(i, type); }
        public T LoadAsset<T>(string name) where T : Object { return Load(name, typeof(T)) as T; }
        public Object LoadAsset(string name, Type type) { return Load(name, type); }
        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            return AsyncOperation.NextFrame(r, () => r.asset = Load(name, type));
        }
        public Object[] LoadAll() { return LoadAll(typeof(Object)); }
        public Object[] LoadAll(Type type)
        {
            List<Object> all = new List<Object>();
            for (int i = 0; i < _files.Count; i++) { Object o = Get(i, type); if (o != null) all.Add(o); }
            return all.ToArray();
        }
        public Object[] LoadAllAssets() { return LoadAll(); }
        public string[] GetAllAssetNames() { return _files.ConvertAll(f => f.Key).ToArray(); }

        // Unload(true) destroys the loaded assets too; Unload(false) only frees the bundle.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in _assets.Values) if (o) o.DestroyNow();
            _assets.Clear();
            _open.Remove(this);
            DestroyNow();
        }

        int IndexOf(string name)
        {
            for (int i = 0; i < _files.Count; i++)
            {
                string file = _files[i].Key;
                if (string.Equals(file, name, StringComparison.OrdinalIgnoreCase) || string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.ChangeExtension(file, null), name, StringComparison.OrdinalIgnoreCase)) return i;
            }
            return -1;
        }
        Object Get(int i, Type type)
        {
            string key = i + "|" + type.FullName;
            Object o;
            if (_assets.TryGetValue(key, out o) && o) return o;
            string file = _files[i].Key;
            if (type != typeof(Object) && !Assets.Fits(Path.GetExtension(file), type)) return null;
            o = Assets.Read(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), _files[i].Value, type);
            if (o != null) _assets[key] = o;
            return o;
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient _http = new HttpClient();
        readonly CancellationTokenSource _cancel = new CancellationTokenSource();
        volatile bool _done;
        byte[] _bytes;
        string _error;
        AssetBundle _bundle;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            Thread worker = new Thread(() => Fetch(postData, headers));
            worker.IsBackground = true;
            worker.Start();
        }
        /// <summary>
        /// The version is ignored and nothing is cached, so every call downloads again, unlike
        /// Unity's cache lookup.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

        public string url { get; private set; }
        public bool isDone { get { return _done; } }
        /// <summary>
        /// This stays 0 until the fetch ends and then jumps to 1, whereas Unity reports progress as
        /// the download proceeds.
        /// </summary>
        public float progress { get; private set; }
        public int bytesDownloaded { get { return _bytes == null ? 0 : _bytes.Length; } }
        public string error { get { return _done ? _error : null; } }
        public byte[] bytes { get { return _done && _bytes != null ? _bytes : new byte[0]; } }
        public int size { get { return bytes.Length; } }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public AssetBundle assetBundle { get { if (_bundle == null && _done && _error == null) _bundle = AssetBundle.CreateFromMemoryImmediate(_bytes); return _bundle; } }
        /// <summary>
        /// This is always a new blank 2x2 texture, whatever was downloaded, unlike Unity, which
        /// decodes the fetched image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(2, 2); } }
        public void Dispose() { _cancel.Cancel(); }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (url.StartsWith("file://"))
                {
                    string path = Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                    else _error = "Couldn't open file " + path;
                    return;
                }
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null) foreach (KeyValuePair<string, string> h in headers) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using (HttpResponseMessage resp = _http.Send(req, _cancel.Token))
                {
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                    using (Stream s = resp.Content.ReadAsStream(_cancel.Token))
                    {
                        MemoryStream m = new MemoryStream();
                        s.CopyTo(m);
                        _bytes = m.ToArray();
                    }
                    if (!resp.IsSuccessStatusCode) _error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { _error = e is OperationCanceledException ? "aborted" : e.Message; }
            finally { progress = 1f; _done = true; }
        }
    }
}
