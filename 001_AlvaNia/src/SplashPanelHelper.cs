using UnityEngine;
using Core;
using Core.Utilities;

/// <summary>
/// Splash panel helper.
/// </summary>
public class SplashPanelHelper
{
	/// <summary>
	/// Optional bundle. When it is null or lacks an asset, the asset comes from Resources under
	/// "MAIN/".
	/// </summary>
	private static AssetBundle _bundle;

	public const string UICamera2D = "UICamera2D";
	private static Transform _uiLayer2D;
	/// <summary>
	/// Must be called before the getters to use the bundle.
	/// </summary>
	public static void Init(AssetBundle bundle) {
		_bundle = bundle;
	}
	
	/// <summary>
	/// ui layer.
	/// </summary>
	/// <value>The UI layer.</value>
	public static Transform uiLayer2D {
		// Finds the first camera by tag, not by name. Returns null if there is none, which leaves
		// GetUI objects at the scene root.
		get 
		{
			var cams = Camera.allCameras;
			foreach(var cam in cams)
			{
				if(cam.gameObject.CompareTag(UICamera2D))
				{
					return cam.transform;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Gets the UI.
	/// </summary>
	/// <returns>The UI.</returns>
	/// <param name="name">Name.</param>
	public static GameObject GetUI(string name)
	{
		GameObject prefab = null;
		if(prefab == null)
		{
            prefab = Resourcer.GetAsset<GameObject>(name);
		}

		// An asset that is not found reaches Instantiate as null.
		var obj = GameObject.Instantiate(prefab) as GameObject;
		// Local transform is reset after parenting so the UI sits at the layer origin with unit
		// scale.
		obj.transform.parent = uiLayer2D;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;

		return obj;
	}
	
	/// <summary>
	/// Get the specified name.
	/// </summary>
	/// <param name="name">Name.</param>
	public static GameObject Get(string name) 
	{
		GameObject prefab = null;
		
		if(_bundle != null) {
			
			// The bundle key here is the bare name, while the Resources fallback adds the "MAIN/"
			// prefix.
			prefab = _bundle.Load(name) as GameObject;
		}
		
		if(prefab == null) {
			
			prefab = Resources.Load<GameObject>(StringUtil.Append("MAIN/", name));
		}

		return GameObject.Instantiate(prefab) as GameObject;
	}

	/// <summary>
	/// Gets the audio.
	/// </summary>
	/// <returns>The audio.</returns>
	/// <param name="name">Name.</param>
	public static AudioClip GetAudio(string name) 
	{
		AudioClip prefab = null;
		
		if(_bundle != null) {
			
			prefab = _bundle.Load(StringUtil.Append("MAIN/", name)) as AudioClip;
		}
		
		if(prefab == null) {
			
			prefab = Resources.Load<AudioClip>(StringUtil.Append("MAIN/", name));
		}
		
		return prefab;
	}

	/// <summary>
	/// Gets the text asset.
	/// </summary>
	/// <returns>The text asset.</returns>
	/// <param name="name">Name.</param>
	public static TextAsset GetTextAsset(string name) 
	{
		TextAsset asset = null;
		
		if(_bundle != null) {
			
			asset = _bundle.Load(StringUtil.Append("MAIN/", name)) as TextAsset;
		}
		
		if(asset == null) {
			
			asset = Resources.Load<TextAsset>(StringUtil.Append("MAIN/", name));
		}
		
		return asset;
	}
    
	/// <summary>
	/// Gets the child by name.
	/// </summary>
	/// <returns>The child by name.</returns>
	/// <param name="go">Go.</param>
	/// <param name="name">Name.</param>
	public static T GetChildByName<T>(GameObject go, string name) where T : Component
	{
		// Searches direct children only. The first match that has the component wins, and null is
		// returned otherwise.
		for(int i = 0; i < go.transform.childCount; ++i)
		{
			var child = go.transform.GetChild(i);
			if(child.gameObject.name == name)
			{
				var com = child.GetComponent<T>();
				if(com != null)
				{
					return com;
				}
			}
		}
		return default(T);
	}
	
	/// <summary>
	/// Destroies the UI.
	/// </summary>
	/// <param name="go">Go.</param>
	public static void DestroyUI(GameObject go)
	{
		GameObject.Destroy(go);
	}
	
	/// <summary>
	/// Dispose this instance.
	/// </summary>
	public static void Dispose()
	{
		if(_bundle != null)
		{
			// Unload(true) also destroys the objects loaded from the bundle.
			_bundle.Unload(true);
			_bundle = null;
		}
	}
}
