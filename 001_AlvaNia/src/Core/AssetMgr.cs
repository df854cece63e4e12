/*
 * Caches Unity assets and asset bundles by path with a reference count, loading them on demand
 * from update bundles, Resources, bundles packed in Resources as TextAssets, or a local cache
 * folder. GetAsset loads at once, while GetAssetAsync queues one LoadInfo per path so that every
 * request for that path shares one load and adds its own callback. Each cache hit or store raises
 * the entry's count, and UnLoadAsset lowers it, releasing the entry at zero. Step must run
 * regularly: it finishes pending loads and runs their callbacks, frees data of newly cached
 * bundles after a number of steps that depends on the type, and runs a requested collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Text;
using LuaInterface;

namespace Core
{
	/// <summary>
	/// Used through the static instance; Clear tears down pools, resident objects, pending loads
	/// and the whole cache, in that order.
	/// </summary>
	public class AssetMgr : IClear
	{
		/// <summary>
		/// When false, assets come straight from Resources; when true, from VersionMgr update
		/// bundles, bundles packed in Resources, or the local cache.
		/// </summary>
		public static bool useUpdate = false;
		/// <summary>
		/// When set, synchronous Resources loads are cached too, and a forced GC_ing logs the cache
		/// contents.
		/// </summary>
		public static bool debugFlg = Logger.isDebugBuild;
		public static readonly AssetMgr instance = new AssetMgr();

		/// <summary>
		/// Path to cache entry; each entry's cite counts acquisitions not yet released.
		/// </summary>
		private Dictionary<string, AssetInfo> _assets = new Dictionary<string, AssetInfo>();

		/// <summary>
		/// Real time of the last GC_ing run; a run that isn't forced is skipped within 2 seconds of
		/// it.
		/// </summary>
		public float _lastUnloadTime = 0f;
		public string _sceneDir = AssetConst.GetAssetDir(AssetType.scene);

        /// <summary>
        /// Scene bundle path recorded by LoadUpdateScene or LoadUpdateSceneEx; DestroyLastScene and
        /// CleanSceneBundle act on it and on the group path.
        /// </summary>
        public string _lastBundleLevel = null;

        public string _lastBundleLevelGroup = null;

		/// <summary>
		/// Names are unique: a second registration under the same name is rejected, not replaced.
		/// </summary>
		public IDictionary<string, UnityEngine.Object> _resdientObjects = new Dictionary<string, UnityEngine.Object>();

		/// <summary>
		/// Newly cached entries that hold a bundle, waiting for CheckClearMirror to free its data.
		/// </summary>
		private List<AssetInfo> _bundleHandleWaits = new List<AssetInfo>();

		/// <summary>
		/// At most one pending load per path; AsyncLoadHandler removes an entry before running its
		/// callbacks.
		/// </summary>
		private Dictionary<string, LoadInfo> _loadingInfo = new Dictionary<string, LoadInfo>();

		public int loadingCount
		{
			get { return _loadingInfo.Count; }
		}
		
		/// <summary>
		/// Returns null while the file is still being decompressed. Every non-null result counts as
		/// an acquisition, so each should be matched by UnLoadAsset(path, true).
		/// </summary>
		public T GetAsset<T> (string path, AssetType type, bool isPack = false) where T: UnityEngine.Object
		{	
			if(RarCompress.IsFileDeCompressing(path))
			{
				return null;
			}

			// Debug aid: logs the sorted list of every distinct path requested so far.
			if (printUseAssets && !useAssets.Contains(path))
			{
				useAssets.Add(path);
				useAssets.Sort();
				Debug.LogWarning(string.Join("\n", useAssets.ToArray()));
			}

			// Caching and pack detection use the type derived from the path; the type parameter is
			// not read here.
			AssetType astype = AssetConst.GetAssetType (path);
			AssetInfo info = GetAssetIn (path);
		
			// 只特殊处理了PackBundle,是因为传入的类型有问题
			if(isPack || AssetConst.IsPackBundle (astype))
			{
				if(info != null){
					// Pack bundles hand back the bundle's main asset, whatever T was asked for; one
					// cached from Resources has no bundle and hands back its object.
					return (info.ab != null ? info.ab.mainAsset : info.obj) as T;
				}
			}

			// A cached object of another type yields null here and falls through to loading.
			T res = info != null ? info.obj as T : null;
            if (res == null)
			{
				AssetBundle ab = useUpdate ? VersionMgr.instance.GetUpdateAssets<T>(path, astype) : null;
				if (ab != null)
				{
					res = ab.mainAsset as T;
					UpdateAsset (path, ab, res, astype);
				}
				else if(!useUpdate)
				{//编辑器加载
					// In this branch the result is cached only when debugFlg is set, so otherwise
					// each call loads from Resources again.
					res = Resources.Load<T>(path);
					if (debugFlg && res != null)
					{
						UpdateAsset(path, null, res, astype);
					}
					if(res == null){
						Debugger.LogWarning("getAsset Resources not load:type={0},path={1},resType={2}",astype,path,typeof(T));
					}
				} else if (AssetConst.InResoures(astype))
                {// 下载本地包
					
					// For these types the local cache file is tried first, then a bundle stored in
					// Resources as TextAsset bytes.
					res = GetAssetsFromAB<T>(path, astype);

					if (res != null)
						return res;
					TextAsset ta = Resources.Load<TextAsset>(path);
					byte[] bytes = ta != null ? ta.bytes : null;
					// The TextAsset is released once its bytes are taken; the bundle is then built
					// from that array.
					if (ta != null)
						Resources.UnloadAsset(ta);
					AssetBundle bundle = bytes != null?AssetBundle.CreateFromMemoryImmediate(bytes):null;

					if (bundle != null)
					{
						res = bundle.mainAsset as T;
						UpdateAsset(path, bundle, res, astype);
					}else{
						Debugger.LogWarning("getAsset not find:type={0},path={1},ta={2},bytes={3},ab={4},resType={5}",astype,path,ta,bytes,bundle,typeof(T));
					}
					ta = null;
					bytes = null;
				}else{
					// Other types come only from the local cache file.
					res = GetAssetsFromAB<T>(path, astype);
				}
            }
            return res;
        }

        /// <summary>
        /// Opens localCacheURI + path + ".unity3d" synchronously, e.g. path "ui/main" gives
        /// localCacheURI + "ui/main.unity3d", and caches the bundle with its main asset. Returns
        /// null with a warning when the file can't be opened.
        /// </summary>
        public T GetAssetsFromAB<T>(string path, AssetType t) where T : UnityEngine.Object
        {
			string fn = string.Format("{0}{1}{2}", AssetConst.localCacheURI, path, ".unity3d");
			AssetBundle ab = AssetBundle.CreateFromFile(fn);

			T res = null;

			if (ab != null)
			{
				res = ab.mainAsset as T;
				UpdateAsset(path, ab, res, t);
			}else{
				Debugger.LogWarning("getAsset not find:type={0},path={1},fn={2},res={3},ab={4},resType={5}",t,path,fn,res,ab,typeof(T));
			}

			return res;
        }

		/// <summary>
		/// Returns without calling cb while the file is decompressing. A cache hit calls cb before
		/// returning; otherwise cb runs from Step once the shared load for this path is done. A uid
		/// lets RemoveAsync silence cb; -1 cannot be removed.
		/// </summary>
		public void GetAssetAsync<T> (string path, AssetType type, Action<T> cb, Action<float> progress = null,bool isPack = false, int uid = -1) where T: UnityEngine.Object
		{
			if(RarCompress.IsFileDeCompressing(path))
			{
				return;
			}

			if (printUseAssets && !useAssets.Contains(path))
			{
				useAssets.Add(path);
				useAssets.Sort();
				Debug.LogWarning(string.Join("\n", useAssets.ToArray()));
			}
			
			AssetType t = AssetConst.GetAssetType (path);
			AssetInfo info = GetAssetIn (path);
			
			// 只特殊处理了PackBundle,是因为传入的类型有问题
			if(isPack || AssetConst.IsPackBundle (t))
			{
				if(info != null)
				{
					// As in GetAsset, a pack bundle in the cache hands back its main asset.
					if(cb != null) cb((info.ab != null ? info.ab.mainAsset : info.obj) as T);
					return;
				}
			}

			T res = info != null ? info.obj as T : null;

			if(res == null)
			{
				// This message is for joining a running load; each load source replaces it, so a
				// failure logs which source was used.
				string err = "repeat load _____:type={0},path={1},resType={2}";
				LoadInfo load;
				// A load already running for this path is reused and only a callback is added, so
				// the file is fetched once.
				_loadingInfo.TryGetValue(path,out load);
				if(load == null)
				{
					load = new LoadInfo();
				
					string assetUpdatePath = useUpdate ? VersionMgr.instance.GetUpdateAssetsPath(path) : null;
					load.path = path;

					if(assetUpdatePath != null)
					{
						err = "GetUpdateAssetsAsycn not found:type={0},path={1},resType={2}";
						string fileName = string.Format("{0}{1}{2}", assetUpdatePath, path, ".unity3d");
						load.isTextAsset = false;
						load.www = new WWW (fileName);
					} else if(!useUpdate || AssetConst.IsAppSources(path))
					{
						err = "Resources.LoadAsync not found:type={0},path={1},resType={2}";
						// With updates on, Resources holds the bundle packed as a TextAsset.
						load.isTextAsset = useUpdate;
						load.rr = useUpdate ? Resources.LoadAsync<TextAsset>(path) : Resources.LoadAsync<T>(path);
						// Activation stays on: with it off the request would never report done.
						// Step reads isDone and hands the asset to onDone.
						load.rr.allowSceneActivation = true;
					} else
					{
						err = "www_localCacheURI not found:type={0},path={1},resType={2}";
						string fn2 = string.Format("{0}{1}{2}", AssetConst.www_localCacheURI, path, ".unity3d");
						load.isTextAsset = false;
						load.www = new WWW(fn2);
					}

					// Scenes count as found only when a bundle arrived; other types accept a
					// bundle or an object. On success UpdateAsset caches the entry or raises its
					// count. If this uid was removed, cb is skipped and the acquisition goes into
					// removeCount for onDone to roll back.
					load.AddCallback(delegate(AssetBundle ab, UnityEngine.Object obj)
					{
						bool isFind = false;
						if(t == AssetType.scene)
						{
							if(ab != null)
							{
								isFind = true;
								UpdateAsset(path, ab, res, t);
							}
							else{
								Debugger.LogError(err,t,path,typeof(T));
							}
						}else
						{
							if(ab != null || obj != null)
							{
								res = obj as T;
								UpdateAsset(path, ab, res, t);
								isFind = true;
							}else{
								Debugger.LogError(err,t,path,typeof(T));
							}
						}
						
						// NeedCallback fails once RemoveAsync has swapped this uid for -1.
						if(load != null){
							if(load.NeedCallback(uid))
							{
								if (cb != null) cb(res);
							}else{
								if(isFind)
									load.removeCount++;
							}
						}
					},
					uid
					);
					// Only the request that starts the load sets the progress callback; requests
					// that join later get no progress.
					load.progress = progress;
					_loadingInfo.Add(path,load);
				}else{
					// Same handling as for a new load, appended to the load already running.
					load.AddCallback(delegate(AssetBundle ab, UnityEngine.Object obj)
					{
						bool isFind = false;
						if(t == AssetType.scene)
						{
							if(ab != null)
							{
								isFind = true;
								UpdateAsset(path, ab, res, t);
							}else{
								Debugger.LogError(err,t,path,typeof(T));
							}
						}else
						{
							if(ab != null || obj != null)
							{
								res = obj as T;
								UpdateAsset(path, ab, res, t);
								isFind = true;
							}else{
								Debugger.LogError(err,t,path,typeof(T));
							}
						}

						if(load != null){
							if(load.NeedCallback(uid))
							{
								if (cb != null) cb(res);
							}else{
								if(isFind)
									load.removeCount++;
							}
						}
					},
					uid
					);
				}
			}else
			{
				if(cb != null) cb(res);
			}
		}


		/// <summary>
		/// In each pending load the last callback registered with uid is silenced; the load goes on
		/// and its asset is still cached.
		/// </summary>
		public void RemoveAsync(int uid)
		{
			foreach(LoadInfo info in _loadingInfo.Values)
			{
				info.RemoveCallback(uid);
			}
		}

		/// <summary>
		/// Empty body: cb is never called.
		/// </summary>
		public void GetStreamAssetAsycn<T> (string subPath, AssetType type, Action<T> cb, Action<float> progress = null) where T: UnityEngine.Object
		{
		}

		/// <summary>
		/// Every hit counts as an acquisition; LoadInfo.onDone uses it too.
		/// </summary>
		private AssetInfo GetAssetIn (string path)
		{
			AssetInfo asset = null;
			_assets.TryGetValue(path, out asset);
			if (asset != null)
			{
				asset.cite ++;
			}

			return asset;
		}

		/// <summary>
		/// A new path gets a pooled AssetInfo; for a known path the stored bundle and object are
		/// kept and only the count rises. E.g. the first store gives cite 1, a later hit 2.
		/// </summary>
		public void UpdateAsset (string path, AssetBundle ab, UnityEngine.Object obj, AssetType t)
		{
			AssetInfo asset = null;
			_assets.TryGetValue(path, out asset);
			
			if (asset == null)
			{
				asset = ObjectPool.GetInstance<AssetInfo>();
				asset.ab = ab;
				asset.obj = obj;
				asset.type = t;
				_assets.Add(path, asset);
				// CheckClearMirror frees the new bundle's data after a few steps.
				if (ab != null) _bundleHandleWaits.Add(asset);
			}

			asset.cite ++;
		}

		/// <summary>
		/// Plain lookup; the count is left unchanged.
		/// </summary>
		public AssetBundle GetAssetsAB (string path)
		{
			AssetInfo info = null;
			_assets.TryGetValue(path, out info);
			if (info != null)
			{
				return info.ab;
			}
			
			return null;
		}

		/// <summary>
		/// Iterates over a key snapshot because entries are removed in the loop and callbacks may
		/// start new loads; loads added meanwhile wait for the next call. Removing before onDone
		/// keeps a callback asking for the same path from joining the finished load.
		/// </summary>
		public void AsyncLoadHandler ()
		{
			int _loadingInfoLength = _loadingInfo.Count;
			if(_loadingInfoLength < 1) return;
			List<string> keysCopy = new List<string>(_loadingInfo.Keys);
			string key = null;
			for(int i = 0; i < _loadingInfoLength; i++)
			{
				key = keysCopy[i];
				LoadInfo info = _loadingInfo[key];
				info.Step();
				if(info.isDone)
				{
					_loadingInfo.Remove(key);
					info.onDone();
				}
			}
		}

		/// <summary>
		/// Pending downloads are disposed and callbacks dropped without being called.
		/// </summary>
		public void ClearLoaders()
		{
			int _loadingInfoLength = _loadingInfo.Count;
			if(_loadingInfoLength < 1) return;

			foreach(LoadInfo info in _loadingInfo.Values){
				info.Clear();
			}
		
			_loadingInfo.Clear();
		}
		
		/// <summary>
		/// Loads go on and cache their assets, but callbacks registered with a uid other than -1
		/// are silenced; those with -1 still run, as NeedCallback accepts -1.
		/// </summary>
		public void ClearLoadersCallback()
		{
			int _loadingInfoLength = _loadingInfo.Count;
			if(_loadingInfoLength < 1) return;
			
			foreach(LoadInfo info in _loadingInfo.Values){
				info.ClearAllCallback();
			}
		}

		/// <summary>
		/// Walks back to front so RemoveAt skips nothing.
		/// </summary>
		public void CheckClearMirror ()
		{
			if (_bundleHandleWaits.Count > 0)
			{
				for (int i = _bundleHandleWaits.Count - 1; i > -1; i--)
				{
					AssetInfo asset = _bundleHandleWaits[i];
					// Entries already unloaded have left the cache and are dropped from the list.
					if (!_assets.ContainsValue(asset))
					{
						_bundleHandleWaits.RemoveAt(i);
						continue;
					}
					
					AssetBundle thisAB = asset.ab;
					int step = -1;
					switch (asset.type)
					{
					case AssetType.lua:
					case AssetType.terrain:
						_bundleHandleWaits.RemoveAt(i);
						// Lua and terrain bundles are unloaded with their loaded objects right
						// away; the entry stays cached.
						asset.DestroyBundle(true);
						continue;
					case AssetType.scene:
					case AssetType.texture:
					case AssetType.sound:
					case AssetType.anim:
					case AssetType.textureTH:
						// createStep starts at 0: the first call raises it to 1, the second to 2,
						// the third frees the bundle data.
						step = 2;
						break;
					default:
						// Types with -1 never match createStep and stay in the list until their
						// entry leaves the cache.
						step = -1;
						break;
					}

					if (asset.createStep == step)
					{
						_bundleHandleWaits.RemoveAt(i);
						// Frees the bundle's own data but keeps objects already loaded from it.
						asset.DestroyBundle(false);
					}
					else
					{
						asset.createStep++;
					}
				}
			}
		}

		/// <summary>
		/// With full, the count drops by num; at zero or below, and unless the path is in
		/// stayMemery, the entry is removed, fully unloaded and pooled. E.g. cite 3, num 2 keeps it
		/// at 1. Without full, only bundle data is freed; count and entry stay.
		/// </summary>
		public void UnLoadAsset (string path, bool full = false, int num = 1)
		{
            if(string.IsNullOrEmpty(path))
            {
                return;
            }
			AssetInfo asset = null;
			_assets.TryGetValue(path, out asset);
			if (asset != null)
			{
				if(full)
				{
					asset.cite -= num;
		
					if(asset.cite <= 0 && !AssetConst.stayMemery.Contains(path))
					{
						_assets.Remove(path);
						UnloadAsset (asset, true);
					}
				}else{
					asset.DestroyBundle(false);
				}
			}
		}

		/// <summary>
		/// The instance goes back to the pool, so callers take it out of _assets first or clear the
		/// map afterwards.
		/// </summary>
		private void UnloadAsset (AssetInfo info, bool full)
		{
			info.DestroyBundle(full);
			ObjectPool.ReturnInstance<AssetInfo>(info);
		}
		
		/// <summary>
		/// Ignores counts and stayMemery.
		/// </summary>
		public void UnloadAll ()
		{
			foreach (AssetInfo item in _assets.Values)
            {
                UnloadAsset(item, true);
			}
			
			_assets.Clear();
		}

		/// <summary>
		/// GC sets 1; Step counts it down and runs GC_ing at 0, so the collection happens on the
		/// next Step.
		/// </summary>
		public int gcFlg = 0;
		/// <summary>
		/// Asks for a collection: the next Step calls GC_ing.
		/// </summary>
		public void GC(bool force = false)
		{
			gcFlg = 1;
		}
		/// <summary>
		/// With last run at 10.0 s, a call at 11.5 s is skipped and one at 12.1 s runs; Step calls
		/// it without force.
		/// </summary>
		public void GC_ing(bool force = false)
		{
			float now = Time.realtimeSinceStartup;

			if (!force && now - _lastUnloadTime < 2f)
				return;
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			
			_lastUnloadTime = now;
			
			if (force && debugFlg)
				Debugger.Log(GetCacheInfo());
		}

		/// <summary>
		/// One line per entry as "path:[AssetInfo:...]".
		/// </summary>
		public string GetCacheInfo()
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, AssetInfo> kv in _assets)
			{
				builder.Append(kv.Key).Append(':').Append(kv.Value).Append('\n');
			}
			return builder.ToString();
		}

        public bool printUseAssets = false;
        private List<string> useAssets = new List<string>();
        
		public bool HasSceneUpdate(string level)
		{
			return VersionMgr.instance.HasUpdate(_sceneDir + level);
		}

		/// <summary>
		/// Loads the group bundle, then the level bundle, and records both paths. Progress maps the
		/// group to 0 to 0.5 and the level to 0.5 to 1, e.g. level at 0.4 reports 0.7. The group
		/// path is sceneDir + name + "/" + name.
		/// </summary>
		public void LoadUpdateScene(string level, Action<float> onProgress, Action<UnityEngine.Object> onCompleted)
        {
			_lastBundleLevel = _sceneDir + level;
			string i = AssetConst.GetSceneCom(AssetConst.GetSceneGroup(level));
			_lastBundleLevelGroup = string.Format("{0}{1}/{2}", _sceneDir, i, i);
			
			GetAssetAsync<UnityEngine.Object> (_lastBundleLevelGroup, AssetType.scene, delegate(UnityEngine.Object obj)
			{
				GetAssetAsync<UnityEngine.Object>(_lastBundleLevel, AssetType.scene, onCompleted, delegate(float pre)
			    {
					if (onProgress != null) onProgress(0.5f + pre * 0.5f);
				});
			}, delegate(float pre)
			{
				if (onProgress != null)
					onProgress(pre * 0.5f);

            });
        }

		/// <summary>
		/// Synchronous form: both bundles are loaded now and onCompleted gets the level result; the
		/// group result is kept only in the cache.
		/// </summary>
		public void LoadUpdateSceneEx(string level, Action<float> onProgress, Action<UnityEngine.Object> onCompleted)
        {
            _lastBundleLevel = _sceneDir + level;

            string cName = AssetConst.GetSceneCom(AssetConst.GetSceneGroup(level));

            _lastBundleLevelGroup = string.Format("{0}{1}/{2}", _sceneDir, cName, cName);

			UnityEngine.Object obj = GetAsset<UnityEngine.Object>(_lastBundleLevelGroup, AssetType.scene);
			UnityEngine.Object obj2 = GetAsset<UnityEngine.Object>(_lastBundleLevel, AssetType.scene);
			if (onCompleted != null)
				onCompleted (obj2);

        } 

		/// <summary>
		/// Releases one count of each path, then forgets them, so a second call does nothing.
		/// </summary>
		public void DestroyLastScene()
		{
			if(!string.IsNullOrEmpty(_lastBundleLevel))
			{
				UnLoadAsset (_lastBundleLevel, true);
				UnLoadAsset (_lastBundleLevelGroup, true);
                _lastBundleLevel = null;
                _lastBundleLevelGroup = null;
			}
		}

		/// <summary>
		/// For paths the caller kept, e.g. from GetSceneLevel before loading another scene.
		/// </summary>
		public void DestroyScene(string bundleLevel,string bundleLevelGroup)
		{
			UnLoadAsset (bundleLevel, true);
			UnLoadAsset (bundleLevelGroup, true);
		}

        public string GetSceneLevel()
		{
			return _lastBundleLevel;
		}

        public string GetSceneLevelGroup()
		{
			return _lastBundleLevelGroup;
		}
		
		/// <summary>
		/// Frees bundle data only; entries, counts and recorded paths stay for DestroyLastScene.
		/// </summary>
		public void CleanSceneBundle()
		{
			if(!string.IsNullOrEmpty(_lastBundleLevel))
			{
				UnLoadAsset (_lastBundleLevel, false);
				UnLoadAsset (_lastBundleLevelGroup, false);
			}
		}
		
		/// <summary>
		/// Returns false and leaves the object alone for a null name or object or a name already
		/// used.
		/// </summary>
		public bool RegisterDontDestroyObject(string name, UnityEngine.Object o)
		{
			if(name == null || o == null){
				return false;
			}
			
			if(_resdientObjects.ContainsKey(name)){
				return false;
			}
			
			UnityEngine.Object.DontDestroyOnLoad(o);
			_resdientObjects.Add(name, o);
			
			return true;
		}
		
		public void DestroyDontDestroyObject(string name)
		{
			if(_resdientObjects.ContainsKey(name)){
				UnityEngine.Object.Destroy(_resdientObjects[name]);
				_resdientObjects.Remove(name);
			}
		}
		
		/// <summary>
		/// Values are copied and the map cleared before destroying.
		/// </summary>
		public void DestroyAllDontDestroyObject()
		{
			if(_resdientObjects.Count > 0){
				IList<UnityEngine.Object> _objs = new List<UnityEngine.Object>(_resdientObjects.Values);
				_resdientObjects.Clear();
				foreach(UnityEngine.Object o in _objs){
					UnityEngine.Object.Destroy(o);
				}
				_objs.Clear();
			}
		}
		
		/// <summary>
		/// Pending loads are cleared before UnloadAll so none of them caches into the emptied map;
		/// the collection runs on the next Step.
		/// </summary>
		public void Clear()
		{
			Avtar.Clear ();
			ObjectPool.Clear ();
			Utilities.Resourcer.Clear ();
			DestroyAllDontDestroyObject();
			_bundleHandleWaits.Clear();
			ClearLoaders();
			UnloadAll();
			GC(true);
		}
		
		public void Init()
		{
		}
		
		public void Step()
		{
			AsyncLoadHandler();
			
			CheckClearMirror();
			
			if(gcFlg>0){
				if(--gcFlg==0)
					GC_ing();
			}
		}

		/// <summary>
		/// One pending load for a path, through either rr or www; cbs and uids are parallel lists
		/// with matching indexes.
		/// </summary>
		class LoadInfo : IClear
		{
			public string path;
			public ResourceRequest rr;
			public bool isTextAsset;
			public WWW www;
			public Action<float> progress;
			public float lastProgress = 0f;
			public bool isDone = false;
			public List<Action<AssetBundle, UnityEngine.Object>> cbs = new List<Action<AssetBundle, UnityEngine.Object>>();
			public List<int> uids = new List<int>();
			/// <summary>
			/// Acquisitions made by callbacks whose uid was removed; onDone releases them.
			/// </summary>
			public int removeCount = 0;

			public void Clear()
			{
				path = null;
				rr = null;
				// A download still pending is released with its request.
				if (www != null) www.Dispose();
				www = null;
				cbs.Clear();
				uids.Clear();
				this.progress = null;
				this.lastProgress = 0f;
				this.isDone = false;
			}

			public void AddCallback(Action<AssetBundle, UnityEngine.Object> cb, int uid)
			{
				cbs.Add(cb);
				uids.Add(uid);
			}

			public bool NeedCallback(int uid)
			{
				if(uid == -1) return true;
				int leng = uids.Count;

				for(int i=leng-1;i>=0;--i)
				{
					if(uids[i] == uid)
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Replaces the last matching uid with -1; the callback still runs and caches, only its
			/// cb is skipped. Duplicates need one call each.
			/// </summary>
			public void RemoveCallback(int uid)
			{
				if(uid == -1) return ;
				int leng = uids.Count;
				for(int i=leng-1;i>=0;--i)
				{
					if(uids[i] == uid)
					{
						uids[i] = -1;
						break;
					}
				}
			}

			public void ClearAllCallback()
			{
				int leng = uids.Count;
				for(int i=leng-1;i>=0;--i)
				{
					uids[i] = -1;
				}
			}


			/// <summary>
			/// For packed and WWW bundles the cache is checked first, so an entry stored meanwhile
			/// is reused instead of opening the file twice. Each callback then records its own
			/// acquisition.
			/// </summary>
			public void onDone ()
			{
				AssetBundle ab = null;
				UnityEngine.Object obj = null;

				if(rr != null)
				{
					obj = rr.asset;
					rr = null;

					if(isTextAsset)
					{
						TextAsset ta = null;

						ta = obj as TextAsset;

						byte[] bytes = ta != null ? ta.bytes : null;

						AssetInfo info = AssetMgr.instance.GetAssetIn(path);
						if(info != null)
						{
							ab = info.ab;
							obj = info.obj;
						}else{
							ab = bytes != null ? AssetBundle.CreateFromMemoryImmediate(bytes) : null;
							if(ab != null)
							{
								obj = ab.mainAsset;
							}
						}
						ta = null;
						bytes = null;
					}
				}else{

					// A WWW error leaves ab and obj null, so each callback logs its err message.
					if(www.error == null)
					{
						AssetInfo info = AssetMgr.instance.GetAssetIn(path);
						if(info != null)
                        {
							ab = info.ab;
							obj = info.obj;
						} else
                        {
							ab = www.assetBundle;
							if(ab != null) {
								obj = ab.mainAsset;
							} else
                            {
								Debugger.LogError ("LoadInfo.onDone:www.assetBundle err" + www.url);
                            }
						}
					}
					www.Dispose();
					www = null;
				}

				// Each callback has its own try so one that throws doesn't stop the rest.
				for (int i = 0, iMax = cbs.Count; i < iMax; i++) try 
				{
					cbs[i](ab, obj);
				} catch (System.Exception ex) 
				{
					Debugger.LogError(ex);
				}

				cbs.Clear();
				uids.Clear();

				// E.g. two of three callbacks removed after a found asset give UnLoadAsset(path,
				// true, 2).
				if(removeCount>0)
				{	
					// Rolls back the counts of the dropped callbacks.
					AssetMgr.instance.UnLoadAsset(this.path,true,removeCount);
				}
			}

			/// <summary>
			/// Progress is reported only for WWW loads; the Resources branch returns before
			/// reporting.
			/// </summary>
			public void Step ()
			{
				float thisPro = 0;
				if(rr != null)
				{
					if(rr.isDone)
					{
						isDone = true;
					} else
					{
						thisPro = rr.progress;
					}

					return ;
				}

				if(www != null)
				{
					
					// An error also ends the load; onDone checks it.
					if(www.isDone || www.error != null)
					{
						isDone = true;
					} else
					{
						thisPro = www.progress;
					}
				}

				updateProgress(thisPro);
			}

			/// <summary>
			/// Only changes are reported: 0.25 seen twice calls progress once.
			/// </summary>
			public void updateProgress(float p)
			{
				if(this.progress == null || p == this.lastProgress)
				{
					return;
				}
				
				this.progress(p);
				this.lastProgress = p;
			}
		}
		/// <summary>
		/// Pooled cache entry; createStep counts CheckClearMirror calls since caching.
		/// </summary>
		class AssetInfo : IClear
		{			
			public int cite;
			public AssetBundle ab;
			public UnityEngine.Object obj;
			public AssetType type;
			public int createStep;

			public void Clear (){
				cite = 0;
				obj = null;
				ab = null;
				type = AssetType.def;
				createStep = 0;
			}
			
			/// <summary>
			/// Without full, the bundle reference is kept after its data is freed. With full,
			/// loaded objects go too, and obj is unloaded unless it is a GameObject, which
			/// Resources.UnloadAsset doesn't accept.
			/// </summary>
			public void DestroyBundle (bool full)
			{
				if(ab != null)
				{
					ab.Unload(full);
					if(full)
					{
						ab = null;
					}
				}

				if(full && !(obj is GameObject))
				{
					Resources.UnloadAsset(obj);
				}
			}
			
			public override string ToString ()
			{
				return "[AssetInfo:ab=" + ab + ",obj=" + obj + ",type=" + type + ",cite=" + cite + "]";
			}
		}
	}
}
