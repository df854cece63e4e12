using UnityEngine;
using System.Collections;
using System;
using Core;
using Core.Utilities;

/// <summary>
/// Persistent singleton that switches scenes and reports load progress to callers as a value from 0
/// to 1.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    private static SceneLoader _instance = null;
    private AsyncOperation asyncObject = null;
	private float process = 0f;
	private static bool _isNewProgressType = true;
	public static bool IsCombineScene = true;
	private GameObject _goLight = default(GameObject);
	public static SceneLoader instance
	{
		get
		{
			return _instance;
		}
	}

	protected void Awake()
	{
		// A second instance removes itself, so _instance keeps pointing at the first one.
		if(_instance != null)
		{
			GameObject.Destroy(this);
			return;
		}
		_instance = this;
		GameObject.DontDestroyOnLoad(this);
	}

	private Action loadingAction = null;
	private bool checkLoading = false;
	private void Update()
	{
		// The pending callback fires once, on the first frame after Unity stops loading a level.
		// It is cleared before the call, so a callback that starts another load can set a new one.
		if(checkLoading && !Application.isLoadingLevel)
		{
			checkLoading = false;
			if(loadingAction != null)
			{
				var action = loadingAction;
				loadingAction = null;
				action();
			}
		}
	}
    /// <summary>
    /// 加载场景.
    /// </summary>
    /// <param name="levelName">Level name.</param>
	public void GotoScene(string levelName, Action callBack, Action<float> onProgress)
	{
        // Shows the "Loading" scene first. The target scene is then loaded additively in
        // _LoadScene, and the callback runs from Update.
        Application.LoadLevel("Loading");
        loadingAction = callBack;

        StartCoroutine(_LoadScene(levelName, onProgress));
	}
	/// <summary>
	/// 加载场景的入口.
	/// </summary>
	/// <param name="levelName">Level name.</param>
	/// <param name="callBack">Call back.</param>
	public void GotoSceneEx(string levelName, Action callBack)
	{
		// With local assets no scene bundle is loaded and the level loads at once.
		loadingAction = callBack;
		
		// 使用本地资源以及本地模式不执行加载场景资源包操作
		if(GameConfig.instance.useLocalAssets == false)
		{
			AssetMgr.instance.DestroyLastScene();

			// 加载场景资源包
			AssetMgr.instance.LoadUpdateSceneEx(levelName, delegate (float bundleProgress) {
				
			}, delegate (UnityEngine.Object obj) {
			
				StartCoroutine(_SceneBundleLoaded(levelName));
			});
		}
		else
		{
			StartCoroutine(_SceneBundleLoaded(levelName));
		}
	}
	/// <summary>
	/// 销毁场景.
	/// </summary>
	public void DestroyScene(string bundleLevel, string bundleLevelGroup) {

		AssetMgr.instance.DestroyScene(bundleLevel, bundleLevelGroup);
	}
	
	public string GetSceneLevel() {

		return AssetMgr.instance.GetSceneLevel();
	}
	
	public string GetSceneLevelGroup() {

		return AssetMgr.instance.GetSceneLevelGroup();
	}

	/// <summary>
	/// 场景资源包加载完成处理.
	/// </summary>
	/// <param name="levelName">Level name.</param>
	IEnumerator _SceneBundleLoaded(string levelName)
	{
		// 加载场景
		Application.LoadLevel(levelName);
		// The level loads at the end of this frame, so its root is looked up on the next one.
		yield return null;

        CombineGO(GameObject.Find("Scene"));

        AssetMgr.instance.GC(true);

		// Runs the callback directly here instead of through Update. It is cleared before the call,
		// so a callback that starts another load can set a new one.
		if(loadingAction != null) {
			var action = loadingAction;
			loadingAction = null;
			action();
		}
	}
	/// <summary>
	/// Static, so it applies to every later load.
	/// </summary>
	public static void SetProgressType (bool isNewType)
	{
		_isNewProgressType = isNewType;
	}
	/// <summary>
	/// 加载场景.
	/// </summary>
	/// <returns>The scene.</returns>
	/// <param name="levelName">Level name.</param>
	IEnumerator _LoadScene(string levelName, Action<float> onProgress)
	{
		yield return null;

		// bundleShare is the share of the bar given to the bundle download. 1 means no download. At 0.5,
		// bundle progress 0.6 reports 0.3, and scene progress 40% reports 0.4*0.5+0.5 = 0.7.
		float bundleShare = 1f;
		// 使用本地资源以及本地模式不执行加载场景资源包操作
		if(GameConfig.instance.useLocalAssets == false)
		{
			// 释放最后一个场景
			AssetMgr.instance.DestroyLastScene();
			yield return null;

			// 加载场景资源包
			float progress = 0f;
			bundleShare = 0.5f;
			bool completed = false;
			AssetMgr.instance.LoadUpdateScene(levelName, delegate (float bundleProgress) {

				progress = bundleProgress;
			}, delegate (UnityEngine.Object obj) {

				completed = true;
			});

			while(completed == false) {

				if(onProgress != null) onProgress(progress * bundleShare);
				yield return new WaitForEndOfFrame();
			}

			yield return new WaitForEndOfFrame();
		}

		asyncObject = Application.LoadLevelAdditiveAsync(levelName);
		int displayProgress = 0;
		int toProgress = 0;
		// With activation held back, the async progress stops at 0.9, which is why the loop below
		// ends there.
		asyncObject.allowSceneActivation = false;


		while (asyncObject.progress < 0.9f)
        {
			toProgress = (int)(asyncObject.progress * 100);
			// The shown value climbs one percent per frame, so the bar moves smoothly even when
			// the real progress jumps.
			while(displayProgress < toProgress)
			{
				++displayProgress;
				
				var p = displayProgress / 100f;
				if(bundleShare != 1f)
				{
					p = p * (1 - bundleShare) + bundleShare;
				}
				if(onProgress != null) onProgress(p);
				yield return new WaitForEndOfFrame();
			}
            yield return new WaitForEndOfFrame();
        }

		// The new type jumps straight to 1. The old type counts the rest up to 100 one step per
		// frame.
		if (SceneLoader._isNewProgressType) {
			if (onProgress != null) onProgress (1f);
			yield return new WaitForEndOfFrame ();
		} else {
			toProgress = 100;
			while(displayProgress < toProgress)
			{
				++displayProgress;
				
				var p = displayProgress / 100f;
				if(bundleShare != 1f)
				{
					p = p * (1 - bundleShare) + bundleShare;
				}
				if(onProgress != null) onProgress(p);
				yield return null;
			}
		}

		asyncObject.allowSceneActivation = true;
		// Update fires the callback once the activated scene has finished loading.
		checkLoading = true;

		yield return new WaitForEndOfFrame();

		yield return new WaitForEndOfFrame();

		// Only a load that fetched a scene bundle (bundleShare changed) cleans it up.
		if(bundleShare != 1f)
		{
			AssetMgr.instance.CleanSceneBundle();
		}

		yield return new WaitForEndOfFrame();

        if (IsCombineScene)
        {
            CombineGO(GameObject.Find("Scene"));
        }

		yield return new WaitForEndOfFrame();

        AssetMgr.instance.GC(true);
	}



    /// <summary>
    /// 合并批处理
    /// </summary>
    public void CombineGO(GameObject go)
    {
        // Unity's bool check is false for both null and destroyed objects.
        if (go)
            StaticBatchingUtility.Combine(go);
    }
    #region 灯光部分

    /// <summary>
    /// 设置灯光状态
    /// </summary>
    /// <param name="active"></param>
    public void SetLightActive(bool active)
    {
        if (GameConfig.instance.useLight)
        {
            UnityEngine.Debug.LogError("GameConfig.instance.useLight == true");
            // The light prefab is loaded lazily, and only on the first activation.
            if (_goLight == null && active)
            {
                _goLight = Resourcer.Get("Prefabs/Others", "Directional_light");
            }

            if (_goLight != null)
            {
                _goLight.SetActive(active);
            }
        }
    }

    #endregion
}
