/*
 * Loads assets through AssetMgr, keeps pools of spawned objects keyed by asset path, and spreads
 * asynchronous loading and cloning over frames. The plain getters load an asset and release their
 * AssetMgr use at once. The instance getters try the pool first, then load the prefab, clone it
 * and record the clone's path in _assets, so Recycle can later pool it or release the asset. Async
 * requests wait in parallel-list queues that Step drains at most one entry per frame, first
 * loading the prefab and then cloning it. Step must run every frame; it also counts down delayed
 * recycles and evicts pools left unused for clearCacheTime seconds.
 */
using UnityEngine;
using LitJson;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Debugger = AlvaNia.Utils.Logger;
using System;
using Object = UnityEngine.Object;
 
namespace Core.Utilities
{
	public class Resourcer
	{
		/// <summary>
		/// Builds "type/name" paths, e.g. ("Effect", "Fire") gives "Effect/Fire".
		/// </summary>
		public const string pathFormat = "{0}/{1}";
        /// <summary>
        /// GetAnim fills {0} with an empty string, so type "Hero" and name "Run" give
        /// "Animations/Hero/Animation/Run".
        /// </summary>
        public const string pathFormatAim = "Animations/{0}{1}/Animation/{2}";
		/// <summary>
		/// Created by AddToPool on first use as an inactive, DontDestroyOnLoad root; pooled
		/// GameObjects are parented under it, so they stay inactive in the hierarchy.
		/// </summary>
		public static Transform _gameObjectPool;

		/// <summary>
		/// Cap on distinct pooled paths; once it is reached, AddToPool evicts index 0, the oldest
		/// key added, before adding a new one.
		/// </summary>
		public static int maxNum = 128;
		/// <summary>
		/// _poolerKey, _pooler and _cacheUseTimes are parallel lists sharing one index, so every
		/// add or remove must touch all three at the same position.
		/// </summary>
		public static List<string> _poolerKey = new List<string>();
		public static List<List<Object>> _pooler = new List<List<Object>>();
		public static List<float> _cacheUseTimes = new List<float>(32); //缓存上一次使用的时间
		/// <summary>
		/// Pooled objects stay in this map while they wait in the pool, which is why a pool hit is
		/// not recorded again; Recycle pools only objects found here.
		/// </summary>
		public static IDictionary<Object, string> _assets = new Dictionary<Object, string>(); //记录对象和资源名字
		public static int clearCacheTime = 180; //过期时间（秒）
		/// <summary>
		/// Counted in Step calls, so CheckCacheUse runs on every 300th call.
		/// </summary>
		public static int checkCacheFrame = 300; //检测周期(frame)
		public static int _checkCacheFrameCount = 0;

		/// <summary>
		/// Pooled through ObjectPool; it holds the seconds left before recycling and the canPool
		/// flag for that recycle. Clear has nothing to reset because Init sets both fields.
		/// </summary>
		private class DelayDestroyInfo:IClear
		{
			public float delay;
			public bool canPool;

			public DelayDestroyInfo()
			{
			}

			public DelayDestroyInfo Init(float delay,bool canPool)
			{
				this.delay = delay;
				this.canPool = canPool;
				return this;
			}

			public void Clear()
			{
			}
		}

		/// <summary>
		/// Keyed by object, and RecycleDelay ignores a second request for the same object, so the
		/// first delay wins.
		/// </summary>
		private static IDictionary<Object, DelayDestroyInfo> _delayDestroy = new Dictionary<Object, DelayDestroyInfo> (); //延时删除 

		/// <summary>
		/// When true, GetPrefabAsync only queues the request and Step starts the load later.
		/// </summary>
		public static bool useQueueLoad = true;
		/// <summary>
		/// Step starts a queued load only while AssetMgr reports fewer loads in flight than this.
		/// </summary>
		public static int loadingMax = 3;
		public static int loadFrameDelay = 1;
		public static int loadCount = 0;
		/// <summary>
		/// Last id handed out by GetUID.
		/// </summary>
		public static int _uid = 0;

		/// <summary>
		/// _queueLoadPaths, _queueLoadActions and _queueLoadUID form one FIFO queue as parallel
		/// lists; Step pops index 0 of all three, and RemoveAsync removes matching indexes from all
		/// three.
		/// </summary>
		public static List<string> _queueLoadPaths = new List<string>();
		public static List<Action<GameObject>> _queueLoadActions = new List<Action<GameObject>>();
		public static List<int> _queueLoadUID = new List<int>();

        /// <summary>
        /// When the split app content is not loaded and the name is outside the in-app sources, it
        /// returns null and calls onComplete(null) at once. Without a callback it loads
        /// synchronously; with one it starts an async load and returns null, passing uid so
        /// RemoveAsync can cancel it.
        /// </summary>
        public static T GetAsset<T>(string name, Action<T> onComplete = null, int uid = -1) where T : Object
        {
            if (!VersionMgr.instance.AppSplitLoaded() && !VersionMgr.instance.InAppSource(name))
            {
                if (onComplete != null)
                    onComplete(null);
                return null;
            }

            if (onComplete == null)
                return AssetMgr.instance.GetAsset<T>(name, AssetType.def, false);

            AssetMgr.instance.GetAssetAsync<T>(name, AssetType.def, onComplete, null, false, uid);
            return null;
        }

        public static byte[] GetLua(string type,string name)
        {
            // Example: "ui.main.lua" loses ".lua", its dots become slashes, and the path becomes
            // "Lua/ui/main".
            string lpath = string.Format(pathFormat, "Lua", name.Replace(".lua", string.Empty).Replace(".", "/"));

            if (AssetMgr.useUpdate)
            {
                // The first call in update mode loads the whole Lua bundle once and caches every
                // TextAsset's decoded bytes. It then unloads the bundle, so later calls read only
                // the cache until ClearLuaBytes or Clear resets it.
                if (luaBytes == null)
                {
                    string abpath = AssetConst.GetAssetDir(AssetType.lua);
                    abpath += "Lua";
                    Resourcer.GetAsset<Object>(abpath);

                    AssetBundle ab = AssetMgr.instance.GetAssetsAB(abpath);

                    Object[] assets = ab.LoadAll(typeof(TextAsset));
                    ab = null;

                    int len = assets.Length;

                    luaBytes = new System.Collections.Generic.Dictionary<string, byte[]>();

                    for (var i = 0; i < len; i++)
                    {
                        Object tt = assets[i];
                        // Keys are lower-cased asset names without folders, so script names must
                        // be unique across folders; Dictionary.Add throws on a repeated key.
                        luaBytes.Add(tt.name.ToLower(), decode((tt as TextAsset).bytes));
                    }

                    assets = null;

                    AssetMgr.instance.UnLoadAsset(abpath, true);
                }

                // The lookup uses only the lower-cased file name, e.g. "Lua/UI/Main" gives "main",
                // which matches how the cache was keyed.
                string key = Path.GetFileName(lpath).ToLower();
                byte[] cachedBytes = null;

                // On a miss it logs an error and returns null.
                if (!luaBytes.TryGetValue(key, out cachedBytes))
                    Logger.LogError("not found lua:" + key);

                return cachedBytes;
            }

            var bytes = Resourcer.GetAsset<TextAsset>(lpath).bytes;

            AssetMgr.instance.UnLoadAsset(lpath,true);

            return decode(bytes);
        }

        public static Dictionary<string, byte[]> luaBytes;
         
        /// <summary>
        /// encode and decode both return the same array unchanged; every Lua byte path in this
        /// class passes through decode.
        /// </summary>
        public static byte[] encode(byte[] arr)
        {
            return arr;
        }

        public static byte[] decode(byte[] arr)
        {
            return arr;
        }
 

		public static Texture GetTexture(string type,string name)
		{
            string path = string.Format(pathFormat, type, name);
            return GetTexture(path);

		}
        /// <summary>
        /// The plain getters load the asset, call UnLoadAsset at once and return the loaded object;
        /// GetShader, GetMaterial, GetAnim, GetController and GetAudioClip repeat this pattern.
        /// </summary>
        public static Texture GetTexture(string path)
        {
            var t = Resourcer.GetAsset<Texture>(path);
            AssetMgr.instance.UnLoadAsset(path);
            return t;
        }

		/// <summary>
		/// Returns null when the asset is missing; the release passes true, as GetBytes does.
		/// </summary>
		public static string GetText(string type,string name)
		{
			string path = string.Format(pathFormat,type,name);
			TextAsset asset = GetAsset<TextAsset>(path);
			string text = asset != null ? asset.text : null;
            AssetMgr.instance.UnLoadAsset(path, true);
			return text;
		}

        public static Shader GetShader(string path)
		{
            var t = Resourcer.GetAsset<Shader>(path);
            AssetMgr.instance.UnLoadAsset(path);
            return t;
		}

		public static Material GetMaterial (string path)
		{
			//路径替换 区分美术资源和资源决定是否从AssetsBundle加载
			if (path.StartsWith("Texture/")) 
			{
				path = path.Replace ("Texture/", "TextureTH/");
			}
            Material m = Resourcer.GetAsset<Material>(path);
            AssetMgr.instance.UnLoadAsset(path);
            return m;
		}

		public static byte[] GetBytes(string type,string name)
		{
			string path = string.Format(pathFormat,type,name);
			TextAsset asset = GetAsset<TextAsset>(path);
			byte[] bytes = asset != null ? asset.bytes : null;
			AssetMgr.instance.UnLoadAsset(path, true);
			return bytes;
		}



        public static AnimationClip GetAnim(string type, string name, string animDir)
        {
            string clipFile = null;
            AnimationClip clip = null;

				clipFile = string.Format(pathFormatAim, string.Empty, type, name);
				clip = Resourcer.GetAsset<AnimationClip>(clipFile);

				AssetMgr.instance.UnLoadAsset(clipFile);
            return clip;

        }
		
		public static RuntimeAnimatorController GetController(string name)
		{
            var t = Resourcer.GetAsset<RuntimeAnimatorController>(name);
            AssetMgr.instance.UnLoadAsset(name);
            return t;
		}


		public static AudioClip GetAudioClip(string path)
		{
            // Records the resource with a null type and the whole path as the name.
            UIUtil.RecordResource(null, path);
            var t = Resourcer.GetAsset<AudioClip>(path);
            AssetMgr.instance.UnLoadAsset(path);
            return t;
		}


        /// <summary>
        /// Returns the loaded prefab itself, not a clone, and keeps its AssetMgr use; _Reuse
        /// releases that use after cloning.
        /// </summary>
        public static GameObject GetPrefab(string type, string name)
		{
			UIUtil.RecordResource(type,name);
			GameObject obj = GetAsset<GameObject>(string.Format(pathFormat,type,name));
			return obj;
		}
		
		
		public static int GetPrefabAsync(string type,string name,Action<GameObject> onComplete)
		{
			return GetPrefabAsync( type, name, onComplete, -1);
		}
		/// 返回一个uid(不能为小于0)
		public static int GetPrefabAsync(string type,string name,Action<GameObject> onComplete, int uid)
		{
			UIUtil.RecordResource(type,name);
			string path = string.Format(pathFormat,type,name);
			if (uid == -1) uid = GetUID();
            if (useQueueLoad)
            {
                _queueLoadPaths.Add(path);
                _queueLoadActions.Add(onComplete);
                _queueLoadUID.Add(uid);
            }
            else
            {
                GetAsset<GameObject>(path, onComplete, uid);
            }
            return uid;
		}

		//---------------实例化---------------------
		public static GameObject Get(string type, string name)
		{
			return Get(type, name, Vector3.zero, Quaternion.identity);
		}

		public static GameObject Get(string type, string name, Vector3 position, Quaternion rotation)
		{
			GameObject obj = _Reuse(type, name);

			if (obj != null)
			{
				Transform thisTransform = obj.transform;
				thisTransform.position = position;
				thisTransform.rotation = rotation;
				// Clearing the parent lifts a pooled object out of the inactive pool root while
				// keeping the world pose set above.
				thisTransform.parent = null;
			}
			return obj;
		}
		//从缓存取，不使用position
		public static GameObject GetPure(string type, string name)
		{
			GameObject obj = _Reuse(type, name);
			
			return obj;
		}

		public static GameObject Get(string type, string name, Transform parent)
		{
			return Get(type, name, parent, Vector3.zero, Quaternion.identity, Vector3.one);
		}

		public static GameObject Get(string type, string name, Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			return Get(type, name, parent, localPosition, localRotation, Vector3.one);
		}

		public static GameObject Get(string type, string name, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
		{
			GameObject obj = _Reuse(type, name);
			// When nothing loads and the split content is not loaded yet, the caller gets an empty
			// GameObject with that name; it is not in _assets, so Recycle destroys it instead of
			// pooling it.
			if(obj == null && !AssetsBehaviour.instance.AppSplitLoaded())
            {
				obj = new GameObject(name);
			}
			if (obj != null)
			{
				Transform thisTransform = obj.transform;
				thisTransform.parent = parent;
				thisTransform.localPosition = localPosition;
				thisTransform.localRotation = localRotation;
				thisTransform.localScale = localScale;
			}
			return obj;
		}

		/// <summary>
		/// Tries the pool first; on a miss it loads the prefab, clones it and strips "(Clone)" from
		/// the name. It releases the prefab use except for the "GUI" tag and records the clone in
		/// _assets.
		/// </summary>
		public static GameObject _Reuse(string tag, string name)
		{
			UIUtil.RecordResource(tag, name);
			string path = string.Format(pathFormat, tag, name);
            GameObject temp = GetForPool(path) as GameObject;

			if (temp != null) return temp;

			GameObject asset = GetPrefab(tag, name);

			if (asset != null)
			{
                temp = GameObject.Instantiate(asset) as GameObject;
                temp.name = temp.name.Replace("(Clone)",string.Empty);
				if (tag != "GUI")
				{
					AssetMgr.instance.UnLoadAsset(path);
				}
				AddAssetRef(path, temp);
				return temp;
			}
			return null;
		}

		public static int GetAsync(string type, string name, Action<GameObject> onComplete)
		{
			return GetAsync(type, name, null, onComplete);
		}

		public static int GetAsync(string type, string name, Transform parent, Action<GameObject> onComplete)
		{
			return GetAsync(type, name, parent, Vector3.zero, Quaternion.identity, Vector3.one, onComplete);
		}

		public static int GetAsync(string type, string name, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale, Action<GameObject> onComplete)
		{
            if (type == "Effect/SkillEffect") //增加个特殊休整方法
                onComplete += _effectLoadCompleteDel;
			return _ReuseAsync(type, name, onComplete, parent, localPosition, localRotation, localScale);
		}

        //---用来判断特效是特效节点
        public static Action<GameObject> _effectLoadCompleteDel = (effectObj) =>
            {
                if (effectObj == null) return;
                // Adds EffectNodeControl only when it is missing, so running the delegate twice is
                // harmless.
                EffectNodeControl effecNode = effectObj.GetComponent<EffectNodeControl>();
                if (effecNode == null)
                    effectObj.AddComponent<EffectNodeControl>();	//特效做特殊处理
            };

        public static int GetEffectAsync(string type, string name, Transform parent, Action<GameObject> onComplete)
        {
            // For type "Effect/SkillEffect", GetAsync appends the delegate a second time; that
            // second run finds the component and does nothing.
            onComplete += _effectLoadCompleteDel;
            return GetAsync(type, name, parent, Vector3.zero, Quaternion.identity, Vector3.one, onComplete);
        }

        /// <summary>
        /// Wraps from int.MaxValue back to 1, so it never returns 0 or a negative value, and -1
        /// stays free to mean no request.
        /// </summary>
        public static int GetUID()
        {
            if (_uid == int.MaxValue)
            {
                _uid = 0;
            }
            _uid++;
            return _uid;
        }

		/// <summary>
		/// A pool hit calls onComplete synchronously, with no null check, and returns -1, which
		/// RemoveAsync ignores. A miss returns a uid whose prefab load later queues a LoadInfo for
		/// Instantiate, while a failed load calls onComplete(null).
		/// </summary>
		public static int _ReuseAsync(string type, string name, Action<GameObject> onComplete, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
		{
			UIUtil.RecordResource(type, name);
			string path = string.Format(pathFormat, type, name);
			GameObject temp = GetForPool(path) as GameObject;

			if (temp != null)
			{
				Transform thisTransform = temp.transform;
				thisTransform.parent = parent;
				thisTransform.localPosition = localPosition;
				thisTransform.localRotation = localRotation;
				thisTransform.localScale = localScale;

				onComplete(temp);

				return -1;
			}

			// The same uid tags the load-queue entry and the later LoadInfo, so RemoveAsync can
			// cancel at either stage.
			int uid = GetUID(); 

			Action<GameObject> getObj = delegate (GameObject prefab) 
			{ 
				if (prefab != null)
				{
					LoadInfo info = ObjectPool.GetInstance<LoadInfo>();
					info.path = path;
					info.parent = parent;
					info.onComplete = onComplete;
					info.prefab = prefab;
					info.localPosition = localPosition;
					info.localRotation = localRotation;
					info.localScale = localScale;
					info.uid = uid;
                    _queueInstancesInfos.Add(info);
				}
				else
				{
					onComplete(null);
				}
			};

			GetPrefabAsync(type, name, getObj, uid);

			return uid;
		}

		//实例化对象
		public static int instancesFrameDelay = 1;
		public static int instancesCount = 0;
		private static List<LoadInfo> _queueInstancesInfos = new List<LoadInfo>();
		/// <summary>
		/// Runs only when its counter exceeds instancesFrameDelay times delayRate. With both at 1,
		/// the first call counts 1 and returns, and the second counts 2 and clones, so one instance
		/// is made every other frame.
		/// </summary>
		public static void Instantiate()
		{
			instancesCount++;
			if (instancesCount <= instancesFrameDelay * delayRate) return;

			instancesCount = 0;

			LoadInfo info = _queueInstancesInfos[0];
			_queueInstancesInfos.RemoveAt(0);

			// Copied out first because ReturnInstance clears info, which nulls onComplete before
			// the callback runs.
			Action<GameObject> onComplete = info.onComplete;

			GameObject temp = null;

			if (info.prefab != null)
			{
                temp = GameObject.Instantiate(info.prefab) as GameObject;
                temp.name = temp.name.Replace("(Clone)", string.Empty);

				Transform thisTransform = temp.transform;
				
				thisTransform.parent = info.parent;
				thisTransform.localPosition = info.localPosition;
				thisTransform.localRotation = info.localRotation;
				thisTransform.localScale = info.localScale;

				// Mirrors the "GUI" tag check in _Reuse: "GUI/Bag" keeps its prefab use, while
				// "Effect/Fire" releases it.
				if (info.path.IndexOf("GUI") != 0)
				{
					AssetMgr.instance.UnLoadAsset(info.path);
				}


				AddAssetRef(info.path, temp);
			}

			//回收info
			ObjectPool.ReturnInstance<LoadInfo>(info);

			//回调
			onComplete(temp);

		}

		//资源回收
		public static void Recycle(string path, int num)
		{
            // Releases num uses of the path in one call.
            AssetMgr.instance.UnLoadAsset(path, true, num);
		}

		public static void Recycle(string path)
		{
            AssetMgr.instance.UnLoadAsset(path, true);
		}

		public static void Recycle(string path, bool full)
		{
            AssetMgr.instance.UnLoadAsset(path, full);
		}

		public static void Recycle(Object go)
		{
			Recycle(go, true);
		}

		public static void RecycleDelay(Object go, float delay)
		{
			RecycleDelay(go, delay, true);
		}
		/// <summary>
		/// Null objects are ignored, and so is a repeat request for an object already waiting.
		/// </summary>
		public static void RecycleDelay(Object go, float delay, bool canPool)
		{
            if (go == null) return;
			if (!_delayDestroy.ContainsKey(go))
				_delayDestroy.Add(go, ObjectPool.GetInstance<DelayDestroyInfo>().Init(delay, canPool));
        }

        public static void Recycle(Object go, bool canPool)
        {
            Recycle(go, canPool,true);
        }

		/// <summary>
		/// Does nothing while the engine is quitting. With canPool, recorded objects go back to
		/// their path's pool and unrecorded ones are destroyed. Without it, the asset use is
		/// released through RemoveAssetRef and the object is destroyed unless destroy is false.
		/// </summary>
		public static void Recycle (Object go, bool canPool,bool destroy)
		{
            if (Engine.isQuitting || go == null) return;
            if (canPool)
            {
                var str = "";
                if (_assets.TryGetValue(go, out str))
                {
                    AddToPool(go, str);
                }
                else
                {
                    GameObject.Destroy(go);
                }
            }
			else
			{
				RemoveAssetRef(go);
			
				if (destroy)
					GameObject.Destroy(go);
			}

		}

        /// <summary>
        /// Works on a snapshot of the keys, since removing entries while enumerating the dictionary
        /// would throw. Example: a delay of 0.5 with t of 0.2 is stored as 0.3, and a later t of
        /// 0.4 takes it to -0.1, so the object is recycled.
        /// </summary>
        public static void timerHandler(float t)
        {
            int l = _delayDestroy.Count;
            if(l == 0)
            {
                return;
            }

            List<Object> list = new List<Object>(_delayDestroy.Keys);

            for (int i = 0; i < l; i++)
            {
                var go = list[i];
                DelayDestroyInfo info = _delayDestroy[go];
                float delay = info.delay;
                delay -= t;
                if (delay <= 0)
                {
                    // The entry is removed before Recycle runs, so the recycle cannot find it
                    // still waiting.
                    _delayDestroy.Remove(go);
                    Resourcer.Recycle(go,info.canPool);
					ObjectPool.ReturnInstance<DelayDestroyInfo>(info);
                }
                else
                {
					info.delay = delay;
                }
            }
        }
        //资源引用计数
        public static void AddAssetRef(string path, Object go)
        {
            // Dictionary.Add throws if the object is already recorded.
            _assets.Add(go, path);
        }
        /// <summary>
        /// Releases one full use of the recorded path and forgets the object; an unrecorded object
        /// is a no-op.
        /// </summary>
        public static void RemoveAssetRef(Object go)
        {
            var str = "";
            if (_assets.TryGetValue(go, out str))
            {
                AssetMgr.instance.UnLoadAsset(str, true);
                _assets.Remove(go);
            }
        }

        //单纯克隆
		public static GameObject Clone(GameObject prefab, Transform parent)
		{
			return Clone(prefab, parent, Vector3.zero, Quaternion.identity, Vector3.one);
		}

		public static GameObject Clone(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			return Clone(prefab, parent, localPosition, localRotation, Vector3.one);
		}
		
		public static GameObject Clone(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
		{
			if (prefab != null)
			{
				var temp =GameObject.Instantiate(prefab) as GameObject;
				temp.name = temp.name.Replace("(Clone)", string.Empty);
				
				if (temp != null)
				{
					Transform thisTransform = temp.transform;
					thisTransform.parent = parent;
					thisTransform.localPosition = localPosition;
					thisTransform.localRotation = localRotation;
					thisTransform.localScale = localScale;
				}
				return temp;
			}
			return null;
		}

		public static GameObject Clone(GameObject prefab)
		{
			return Clone(prefab, Vector3.zero, Quaternion.identity);
		}

		public static GameObject Clone(GameObject prefab, Vector3 position, Quaternion rotation)
		{
			if (prefab != null)
			{
				var temp = GameObject.Instantiate(prefab) as GameObject;
				temp.name = temp.name.Replace("(Clone)", string.Empty);
				
				if (temp != null)
				{
					Transform thisTransform = temp.transform;
					thisTransform.position = position;
					thisTransform.rotation = rotation;
				}
				return temp;
			}
			return null;
		}
		
		//------------对象池------------
		public static void AddToPool(Object go, string path)
		{
			if (go  == null)  return;
			
            List<Object> list = null; 

			int index = GetCacheIndex(path);
            if(index != -1)
            {
                list = _pooler[index];
                _cacheUseTimes[index] = Time.realtimeSinceStartup;
            }
            else
            {
				list = new List<Object> ();

				if (_poolerKey.Count >= maxNum)
				{
					ClearCache(0);
				}

				_pooler.Add(list);
				_poolerKey.Add(path);
				_cacheUseTimes.Add(Time.realtimeSinceStartup);
			}

			list.Add(go);

			if (_gameObjectPool == null) 
			{
                GameObject poolObj = new GameObject("_gameObjectPool");
                poolObj.SetActive(false);
				GameObject.DontDestroyOnLoad(poolObj);
				_gameObjectPool = poolObj.transform;
				// The root is inactive anyway; this moves it far out of view.
				_gameObjectPool.position = new Vector3 (0f, -10000f, 0f);
			}
			
			if (go is GameObject) {
				var tempgo = go as GameObject;
				tempgo.transform.parent = _gameObjectPool;
			}
            
		}
		
		/// <summary>
		/// Pops the most recently pooled object and refreshes the use time even when the list is
		/// empty. An entry already destroyed reads as false, so the recursion skips it until it
		/// finds a live object or the list runs out.
		/// </summary>
		public static Object GetForPool(string path)
		{
			List<Object> list = null;
			int index = GetCacheIndex(path);
            
            if (index == -1)
            { 
                return null;
            }

			list = _pooler[index];
			
            _cacheUseTimes[index] = Time.realtimeSinceStartup;
			int count = list.Count-1;
            Object asset = null;
			if(count >= 0)
            {
				asset = list[count];
				list.RemoveAt(count);
                if (!asset)
                {
                    return GetForPool(path);
                }
			}
			return asset;
		}

        private static int GetCacheIndex(string name)
        {
            // A linear search; -1 means the path has no pool.
            return _poolerKey.IndexOf(name);
        }

        /// <summary>
        /// Computed once at startup, e.g. a target of 30 fps gives 1/30 + 0.01, about 0.043 s.
        /// </summary>
        public static float frameDelay = 1.0f / Application.targetFrameRate + 0.01f;//每帧的延迟

		public static int delayRate = 1;

        /// <summary>
        /// Each call runs delayed recycles, updates delayRate, starts at most one queued load,
        /// makes at most one queued instance, and every checkCacheFrame calls checks pool ages.
        /// </summary>
        public static void Step()
        {
			float t = Time.deltaTime;
			timerHandler (t);
            // Example: with deltaTime 0.1 and frameDelay 0.043, 0.1/0.043 is about 2.3, which
            // truncates to 2, plus 1 gives 3, so slow frames wait more frames between queued loads
            // and clones.
            delayRate = (int)(t / frameDelay) + 1;

			int count = _queueLoadPaths.Count;
			if (count > 0)
			{
				loadCount++;
                if (loadCount >= loadFrameDelay * delayRate)
				{
					// The counter resets even when loadingMax blocks the load, so the head request
					// waits a full delay before the next try.
					loadCount = 0;
					if(AssetMgr.instance.loadingCount < loadingMax)
					{
						string path = _queueLoadPaths[0];
						Action<GameObject> onComplete = _queueLoadActions[0];
						int uid = _queueLoadUID[0];

						_queueLoadPaths.RemoveAt(0);
						_queueLoadActions.RemoveAt(0);
						_queueLoadUID.RemoveAt(0);

						GetAsset<GameObject>(path, onComplete, uid);
					}
				}
			}

			count = _queueInstancesInfos.Count;
			if (count > 0)
			{
				Instantiate();
			}

			_checkCacheFrameCount++;
			if (_checkCacheFrameCount >= checkCacheFrame)
			{
				CheckCacheUse();
				_checkCacheFrameCount = 0;
			}
        }
		
        //检查缓存使用时间
		private static void CheckCacheUse()
		{
			float cur = Time.realtimeSinceStartup;
			for (int i = _cacheUseTimes.Count - 1; i >= 0; i--)
			{
				if (cur - _cacheUseTimes[i] > clearCacheTime)
				{
					ClearCache(i);
				}
			}
		}
		
        //清理某个名称的缓存
		public static void ClearCache(string name)
		{
			List<string> list = _poolerKey;
			for (int i = list.Count-1; i >= 0; i--)
			{
				if (list[i] == name)
				{
					ClearCache(i);
					break;
				}
			}
		}
		//清理某个缓存
		private static void ClearCache(int i)
		{
            List<Object> list = _pooler[i];
            string name = _poolerKey[i];

			_pooler.RemoveAt(i);
			_poolerKey.RemoveAt(i);
			_cacheUseTimes.RemoveAt(i);

			int count = list.Count;

            for (int j = count - 1; j >= 0; j--)
            {
                var go = list[j];
                _assets.Remove(go);
                Object.Destroy(go);
            }
            list.Clear();
			AssetMgr.instance.UnLoadAsset(name,true,count);
		}
		
		//清理所有缓存
		public static void ClearCacheAll()
		{
            // Delayed objects are flushed first; those with canPool land in the pools and are
            // destroyed by the loop below.
            if(_delayDestroy.Count > 0)
            {
				List<Object> keys = new List<Object> (_delayDestroy.Keys);
				for (int i = keys.Count - 1; i >= 0; i--)
				{
					var go = keys[i];
                    DelayDestroyInfo info = _delayDestroy[go];
					Resourcer.Recycle(go, info.canPool);
					ObjectPool.ReturnInstance<DelayDestroyInfo>(info);
                }
				_delayDestroy.Clear();
			}

			for(int i = _poolerKey.Count -1; i >= 0; i--)
			{
				ClearCache(i);
			}

			_poolerKey.Clear();
			_pooler.Clear();
			_cacheUseTimes.Clear();
		}

		//清理排队加载的资源
		public static void ClearQueueLoad()
		{
			// Pending requests are dropped without calling their callbacks.
			_queueLoadPaths.Clear();
			_queueLoadUID.Clear();
			_queueLoadActions.Clear();
		}
		//清理排队实例化的资源
		public static void ClearQueueInstance()
		{
			// Queued instances are dropped without calling their callbacks.
			_queueInstancesInfos.Clear();
		}

        public static void ClearAsset()
        {
            _assets.Clear();
        }

        public static void ClearLuaBytes()
        {
            if (luaBytes != null)
            {
                luaBytes.Clear();
                luaBytes = null;
            }
        }
		
		public static void RemoveAsync(int uid)
		{
			// -1 comes from pool hits, which have nothing left to cancel.
			if (uid == -1) return;
			int i = _queueInstancesInfos.Count;
			for (int j = i - 1; j >= 0; j--)
			{
				LoadInfo info = _queueInstancesInfos[j];
				if (info.uid == uid)
				{
					_queueInstancesInfos.RemoveAt(j);
					// The loaded prefab's use goes back, as an instance's would when recycled.
					AssetMgr.instance.UnLoadAsset(info.path, true);
					ObjectPool.ReturnInstance<LoadInfo>(info);
				}
			}
			
			int len = _queueLoadPaths.Count;
			// Load-queue entries have no loaded asset yet, so they are removed without a release.
			for (int j = len - 1; j >= 0; j--)
			{
				int _uid = _queueLoadUID[j];
				if (_uid == uid)
				{
					_queueLoadUID.RemoveAt(j);
					_queueLoadPaths.RemoveAt(j);
					_queueLoadActions.RemoveAt(j);
				}
			}
			
			AssetMgr.instance.RemoveAsync(uid);
		}

		public static void Clear()
		{
			// Destroying the root also destroys every pooled GameObject under it; _delayDestroy is
			// left untouched.
			if (_gameObjectPool != null) UnityEngine.Object.Destroy(_gameObjectPool.gameObject);

			_poolerKey.Clear();
			_pooler.Clear();
			_cacheUseTimes.Clear();

			_queueLoadPaths.Clear();
			_queueLoadActions.Clear();
			_queueLoadUID.Clear();
			_queueInstancesInfos.Clear();

            if(luaBytes != null)
            {
                luaBytes.Clear();
                luaBytes = null;
            }

            _assets.Clear();
		}


		/// <summary>
		/// Pooled through ObjectPool; Clear nulls only the references, and _ReuseAsync rewrites the
		/// value fields on each use.
		/// </summary>
		private class LoadInfo:IClear
		{
			public string path;
			public Action<GameObject> onComplete;
			public GameObject prefab;
			public Transform parent;
			public Vector3 localPosition;
			public Quaternion localRotation;
			public Vector3 localScale;
			public int uid;

			public void Clear()
			{
				path = null;
				onComplete = null;
				prefab = null;
				parent = null;
			}
		}

        public static Dictionary<string, string> aimDirMap = null;
	}
}
