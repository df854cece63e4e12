/*
 * Drives the startup splash. Start turns on bundle updating unless local assets are used and
 * initializes AssetsBehaviour, which Update then steps every frame. Version and bundle loads
 * report through callbacks. On failure an OK alert shows a localized message; pressing OK unhooks
 * the handler, destroys the alert and retries the failed step. Helpers compute size-weighted
 * bundle progress and draw a full-screen black quad for fades.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using Core.Utilities;

/// <summary>
/// 启动场景加载教程页
/// </summary>
public class SplashPanel : MonoBehaviour
{
	#region Const members
	/// <summary>
	/// The bundle config version.
	/// </summary>
	public const string BUNDLE_CONFIG_VERSION = "bundle_config_version";
	public const float BUNDLE_PROGRESS_DELAY = 1f;
	#endregion

	#region public members
	/// <summary>
	/// The GU i_ ALERT.
	/// </summary>
	public string GUI_ALERT = "GUI_ALERT_OK";
	public string SPLASH_LOCALIZE = "splash_localize";
	public string loadingConfigError_cn = "加载配置失败，请点击确定重试！";
	public string loadingBundleError_cn = "更新资源失败，请点击确定重试！";
	public string loadingConfigError_en = "Config Load Fail, Please Try Again!";
	public string loadingBundleError_en = "Resource Update Fail, Please Try Again!";
	/// <summary>
	/// Seconds for one fade pass. Each frame moves alpha by deltaTime divided by this value, so it
	/// has to be above zero for a gradual fade.
	/// </summary>
	public float fadeInOutTime = 1f;
	/// <summary>
	/// Seconds between the end of the fade-in and the start of the fade-out in _Fade.
	/// </summary>
	public float waitTime = 2f;
	#endregion

	#region private members
	/// <summary>
	/// Built in Awake from an inline shader that alpha-blends the bound vertex colour with depth
	/// writes and culling off; _DrawQuad uses its first pass.
	/// </summary>
	private Material _material;
	/// <summary>
	/// The alert that is open, kept so its OK handler can destroy it, then reset to null.
	/// </summary>
	private GameObject _alertPanel;
	#endregion

	#region Properties
	/// <summary>
	/// These read _localize, which must be assigned before a tip is shown; without it the alerts
	/// take the English texts.
	/// </summary>
	private string[] _tips {
		get {
			return _localize.tips;
		}
	}
	private string _loadingConfigError {
		get {
			return _localize != null ? _localize.loadingConfigError : loadingConfigError_en;
		}
	}
	private string _loadingBundleError {
		get {
			return _localize != null ? _localize.loadingBundleError : loadingBundleError_en;
		}
	}
	#endregion
	
	#region private methods
	void Awake () 
	{
		_material = new Material(@"
			Shader ""Plane/No zTest"" {
			SubShader {
			Pass {
				Blend SrcAlpha OneMinusSrcAlpha
				ZWrite Off Cull Off Fog { Mode Off }
				BindChannels {
					Bind ""Color"",color 
				}
			} } 
		}");
	}

	private SplashLocalize _localize;
	void Start()
	{
		Debug.Log("splash panel star");

		Debug.Log(" splash panel init");
		// Bundle updating is on only when local assets are off, and the same flag goes to
		// AssetsBehaviour.Init.
		Core.AssetMgr.useUpdate = !GameConfig.instance.useLocalAssets;
		AssetsBehaviour.instance.Init(!GameConfig.instance.useLocalAssets);
	}

	private void _OnConfigError()
	{
		_alertPanel = SplashPanelHelper.GetUI(GUI_ALERT);
		UIPanel up = _alertPanel.GetComponent<UIPanel>();
		up.depth = 10;
		SplashPanelHelper.GetChildByName<UILabel>(_alertPanel, "txtContent").text = _loadingConfigError;
		// The click handler removes itself, so one press triggers one retry.
		UIEventListener.Get(SplashPanelHelper.GetChildByName<UIButton>(_alertPanel, "btnOK").gameObject).onClick += _OnClickConfigErrorBtnOK;
	}

	private void _OnClickConfigErrorBtnOK(GameObject go)
	{
		UIEventListener.Get(go).onClick -= _OnClickConfigErrorBtnOK;
		SplashPanelHelper.DestroyUI(_alertPanel);
		_alertPanel = null;
		// The retry restarts the version download with the same callbacks, so another failure
		// opens a new alert.
		VersionManager.instance.LoadVersion(_OnConfigComplete, _OnConfigError);
	}

	/// <summary>
	/// Raises the config complete event.
	/// </summary>
	private void _OnConfigComplete()
	{
		// At splash time only bundles with level 0 or lower are fetched; for example, levels 0, 1
		// and -1 select two bundles.
		var bundles = Array.FindAll(VersionManager.instance.shouldLoadBundles, delegate(VersionBundle obj) {

			return obj.level <= 0;
		});

		if(bundles.Length > 0)
		{
			BundleManager.instance.Loads(new List<VersionBundle>(bundles), _OnBundleComplete, _OnBundleError);
		}
		else
		{
			// With nothing to fetch, completion is reported at once.
			_OnBundleComplete();
		}
	}

	private void _OnBundleError()
	{
		// This alert uses the literal prefab name rather than the GUI_ALERT field, so changing
		// that field does not affect it.
		_alertPanel = SplashPanelHelper.GetUI("GUI_ALERT_OK");
		UIPanel up = _alertPanel.GetComponent<UIPanel>();
		up.depth = 10;
		SplashPanelHelper.GetChildByName<UILabel>(_alertPanel, "txtContent").text = _loadingBundleError;
		UIEventListener.Get(SplashPanelHelper.GetChildByName<UIButton>(_alertPanel, "btnOK").gameObject).onClick += _OnClickBundleErrorBtnOK;
	}

	private void _OnClickBundleErrorBtnOK(GameObject go)
	{
		UIEventListener.Get(go).onClick -= _OnClickBundleErrorBtnOK;
		SplashPanelHelper.DestroyUI(_alertPanel);
		_alertPanel = null;
		// The retry repeats the level filter and the bundle load over the current
		// shouldLoadBundles; the version is not downloaded again.
		_OnConfigComplete();
	}

	/// <summary>
	/// Raises the bundle complete event.
	/// </summary>
	private void _OnBundleComplete()
	{
		Debug.Log("Bundle Load Complete!");
	}

	/// <summary>
	/// Fade this instance.
	/// </summary>
	IEnumerator _Fade()
	{
		yield return StartCoroutine(_FadeIn());
		yield return new WaitForSeconds(waitTime);
		yield return StartCoroutine(_FadeOut());

		// After the fade-out, AssetsBehaviour is initialized again with the same flag that Start
		// passed.
		AssetsBehaviour.instance.Init(!GameConfig.instance.useLocalAssets);
	}

	private void Update()
	{
		// Unity runs Start before the first Update, so Init always comes before the first Step.
		AssetsBehaviour.instance.Step();

	}

	private bool _IsAllLoaded()
	{
		// The result is true when every loader is complete, and also when there are no loaders.
		var bundles = BundleManager.instance.GetAllBundleLoader();
		foreach(var loader in bundles.Values)
		{
			if(!loader.isLoadComplete)
			{
				return false;
			}
		}
		return true;
	}

	private float _GetProcess()
	{
		var bundles = BundleManager.instance.GetAllBundleLoader();
		uint totalSize = 0;
		float p = 0f;
		foreach(var loader in bundles.Values)
		{
			// Each loader's progress is weighted by its byte size. For example, sizes 100 and 300
			// at progress 1 and 0 give 100/400 = 0.25.
			totalSize += loader.versionBundle.size;
			p += (float)loader.versionBundle.size * loader.GetProgress();
		}
		// With no loaders, or only zero sizes, the result is 0 and no division happens.
		return totalSize > 0 ? p / totalSize : 0f;
	}

	/// <summary>
	/// Fades the in.
	/// </summary>
	IEnumerator _FadeIn()
	{
		// t is the alpha. It starts at fadeInOutTime and is clamped to 0..1 after each step, so
		// with the default of 1 the quad clears from opaque black over about one second.
		var t = fadeInOutTime;
		while (t > 0f)
		{
			// Waiting for the end of the frame first means each quad is drawn over the finished
			// frame.
			yield return new WaitForEndOfFrame();
			t = Mathf.Clamp01(t - Time.deltaTime / fadeInOutTime);
			_DrawQuad(Color.black, t);
		}
	}

	/// <summary>
	/// Fades the out.
	/// </summary>
	IEnumerator _FadeOut()
	{
		var t = 0f;
		while (t < 1f)
		{
			yield return new WaitForEndOfFrame();
			t = Mathf.Clamp01(t + Time.deltaTime / fadeInOutTime);
			_DrawQuad(Color.black, t);
		}
	}

	private void _DrawQuad (Color aColor, float aAlpha) 
	{
		aColor.a = aAlpha;
		_material.SetPass(0);
		GL.Color(aColor);
		GL.PushMatrix();
		// LoadOrtho maps the viewport to 0..1 on both axes, so these four vertices cover the whole
		// screen; PopMatrix restores the previous matrices.
		GL.LoadOrtho();
		GL.Begin(GL.QUADS);
		GL.Vertex3(0, 0, -1f);
		GL.Vertex3(0, 1, -1f);
		GL.Vertex3(1, 1, -1f);
		GL.Vertex3(1, 0, -1f);
		GL.End();
		GL.PopMatrix();
	}

	private void _ScaleForScreen(UITexture tex)
	{
		Vector3 localScale = Vector3.one;
		
		// Aspect ratios are compared by cross-multiplying. For example, a 1000x500 texture on an
		// 800x600 screen gives 600*1000 > 800*500, so the height is fitted and the scale is
		// uiSize.y/500.
		if (AspectUtility.screenHeight * tex.width > AspectUtility.screenWidth * tex.height) 
		{
			localScale *= GameConfig.instance.uiSize.y / tex.height;
		}
		else 
		{
			localScale *= GameConfig.instance.uiSize.x / tex.width;
		}
		tex.transform.localScale = localScale;
	}
	#endregion
}
