/*
 * A singleton fetches the server's version file, then picks the bundle list from the cached
 * config, the packaged config or the server's config. It takes the first of these, in that order,
 * whose version is at least the server's. LoadVersion has to complete before LoadConfig, which
 * reads _version. Results arrive through callbacks: at once for local configs, and from a
 * coroutine on Engine for downloads. A downloaded config is then written to the cache.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

/// <summary>
/// Version manager. The version file (_VERSION_FILE_NAME under the platform's webUrl) is VersionConfig as JSON:
/// {"version":"1.0.2","language":"cn","os":"and","other":[{"key":"k","value":"v"}]}. The config file
/// (_CONFIG_FILE_NAME there, packaged as Resources/MAIN/config, cached as _LOCAL_CACHE_CONFIG under the cache
/// path) is VersionBundleConfig as JSON: {"version":"1.0.2","bundles":[{"id":"ui","url":"http://...","level":0,
/// "crc":0,"size":1000,"isEncrypted":false}]}.
/// </summary>
public class VersionManager : IVersionManager
{
	#region Const members
	private const string _LOCAL_CACHE_CONFIG = "version_config.dat";
	private const string _LOCAL_RES_CONFIG = "MAIN/config";
	private const string _VERSION_FILE_NAME = "version.txt";
	private const string _CONFIG_FILE_NAME = "config.txt";
	#endregion

	#region private members
	/// <summary>
	/// Created during static initialization while _instance is still null, so the constructor's
	/// guard passes this one time and any later construction throws.
	/// </summary>
	private static VersionManager _instance = new VersionManager();
	#endregion
	
	#region Properties
	public VersionConfig version { get { return _version; } }
	public VersionBundle[] shouldLoadBundles { get { return _shouldLoadBundles; } }
	#endregion

	#region Public methods
	private VersionConfig _version;
	private VersionBundle[] _shouldLoadBundles;
	private VersionManager() 
	{
		if(_instance != null)
		{
			throw new UnityException("Error: Please use instance to get VersionManager.");
		}
	}
	#endregion

	#region Static methods
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static VersionManager instance
	{
		get
		{
			return _instance;
		}
	}
	#endregion

	#region IVersionManager implementation
	/// <summary>
	/// Loads the version.
	/// </summary>
	public void LoadVersion (Action onComplete, Action onError)
	{
		Engine.instance.StartCoroutine(_LoadVersion(onComplete, onError));
	}
	
	private IEnumerator _LoadVersion (Action onComplete, Action onError)
	{
		string url = GameConfig.instance.webUrl + "/" + _VERSION_FILE_NAME;

		WWW loader = new WWW (url);
		yield return loader;
		if (string.IsNullOrEmpty (loader.error)) 
		{
			// The version is stored before onComplete runs, so LoadConfig can be called from
			// inside that callback.
			_version = JsonReader.Deserialize<VersionConfig> (loader.text);
			if (onComplete != null)
				onComplete ();                
		} 
		else 
		{
			Logger.LogError (url + " : " + loader.error);
			if (onError != null)
				onError ();
		}
	}

	/// <summary>
	/// Loads the config.
	/// </summary>
	public void LoadConfig (Action onComplete, Action onError)
	{
		var config = _Read(_LOCAL_CACHE_CONFIG);
		// Versions compare as integers with the dots removed. For example, a cached 1.0.3 (103) is
		// used against a server 1.0.2 (102).
		if(config != null && config.versionValue >= _version.versionValue) 
		{
			// 使用本地缓存配置文件
			_shouldLoadBundles = config.bundles;
			onComplete();
		}
		else
		{
			// 常规-从资源包读取配置文件
			var configAsset = Resources.Load<TextAsset>(_LOCAL_RES_CONFIG);
			if(configAsset != null && !string.IsNullOrEmpty(configAsset.text))
			{
				config = JsonReader.Deserialize<VersionBundleConfig>(configAsset.text);

				// The packaged config is used when it is not older than the server version;
				// otherwise the server's config is downloaded.
				if(config.versionValue >= version.versionValue)
				{
					_shouldLoadBundles = config.bundles;
					onComplete();
				}
				else
				{
					Engine.instance.StartCoroutine(_LoadConfig(onComplete, onError));
				}
			}
			else
			{
				Logger.LogError("读取本地config文件失败");
				// When there is neither a usable cache nor a packaged config, the error is
				// reported and no download is tried.
				onError();
			}
		}
	}
	
	private IEnumerator _LoadConfig (Action onComplete, Action onError)
	{
		string url = GameConfig.instance.webUrl + "/" + _CONFIG_FILE_NAME;

		WWW loader = new WWW (url);
		yield return loader;
		if (string.IsNullOrEmpty (loader.error)) 
		{
			var config = JsonReader.Deserialize<VersionBundleConfig>(loader.text);
			_shouldLoadBundles = config.bundles;
			// Callers are notified before the cache write, and a failed write is only logged.
			if(onComplete != null) onComplete();
			_Write(_LOCAL_CACHE_CONFIG, config);
		} 
		else 
		{
			Logger.LogError(loader.error);
			if(onError != null) onError();
		}
	}

	public VersionBundle GetVersionBundle(string id)
	{
		// Before any config is loaded there is nothing to search, so the method logs and returns
		// null.
		if(_shouldLoadBundles == null)
		{
			Logger.LogError("VersionManager:GetVersion - Not exist VersionConfig");
			return null;
		}
		
		// Returns the first bundle whose id matches, or null if none does.
		return Array.Find(_shouldLoadBundles, delegate (VersionBundle it) {
			return it.id == id;
		});
	}
	#endregion

	#region IO
	private VersionBundleConfig _Read(string url)
	{
		// cachePath is joined to the name with no separator added, so cachePath needs to end with
		// one.
		var path = GameConfig.instance.cachePath + url;
		try 
		{
			// 存在则读取
			if (File.Exists(path)) 
			{
				StreamReader sr = null;
				sr = File.OpenText(path);
				var txt = sr.ReadToEnd();
				sr.Close();
				
				// A missing file gives null. Read or parse errors are logged and also give null,
				// which LoadConfig treats as having no cache.
				return JsonReader.Deserialize<VersionBundleConfig>(txt);
			}
		} 
		catch (Exception e) 
		{
			Logger.LogError("VersionManager:Read - " +
		                    "Error: " + e.Message);
			return null;
		}
		return null;
	}

	private void _Write(string url, VersionBundleConfig config)
	{
		var path = GameConfig.instance.cachePath + url;
		try 
		{
			// 创建config对象
			var fInfo = new FileInfo(path);
			StreamWriter sw = null;
			// 不存在则将上级目录创建，并且生成config对象
			if (!fInfo.Exists) 
			{
				// The parent directory is everything before the last '/'. A path without '/'
				// throws here, and the catch logs it.
				var dir = path.Substring(0, path.LastIndexOf('/'));
				if (!Directory.Exists(dir)) 
				{
					Directory.CreateDirectory(dir);
				}
				sw = fInfo.CreateText();
			}
			else {
				// An existing file is deleted and created again, so the new JSON replaces all of
				// the old content.
				fInfo.Delete();
				fInfo = new FileInfo(path);
				sw = fInfo.CreateText();
			}
			          
			var data = JsonWriter.Serialize(config);
			sw.Write(data);
			sw.Close();
			sw.Dispose();
		} 
		catch (Exception e) 
		{
			Logger.LogError("VersionManager:Write - " +
		                    "Error: " + e.Message);
		}
	}
	#endregion
}
