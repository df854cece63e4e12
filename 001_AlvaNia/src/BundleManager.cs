// The game's start-up bundle download: fetches the bundles the version config lists and reports their progress.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BundleManager
{
    public static readonly BundleManager instance = new BundleManager();

    /// <summary>
    /// Every loader Loads has made, by bundle id.
    /// </summary>
    private Dictionary<string, BundleLoader> _loaders = new Dictionary<string, BundleLoader>();

    public Dictionary<string, BundleLoader> GetAllBundleLoader()
    {
        return _loaders;
    }

    /// <summary>
    /// Downloads the bundles from their urls one after another on Engine's coroutines, skipping
    /// those already loaded, so a call after an error retries from the failed one. onError
    /// runs at the first failure, onComplete once all are loaded.
    /// </summary>
    public void Loads(List<VersionBundle> bundles, Action onComplete, Action onError)
    {
        foreach (VersionBundle bundle in bundles)
        {
            if (!_loaders.ContainsKey(bundle.id))
            {
                _loaders.Add(bundle.id, new BundleLoader(bundle));
            }
        }
        Engine.instance.StartCoroutine(_Loads(bundles, onComplete, onError));
    }

    private IEnumerator _Loads(List<VersionBundle> bundles, Action onComplete, Action onError)
    {
        foreach (VersionBundle bundle in bundles)
        {
            BundleLoader loader = _loaders[bundle.id];
            if (loader.isLoadComplete)
            {
                continue;
            }
            WWW www = loader.Load();
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Logger.LogError("BundleManager:{0} : {1}", bundle.url, www.error);
                if (onError != null) onError();
                yield break;
            }
        }
        if (onComplete != null) onComplete();
    }
}

/// <summary>
/// One bundle's download.
/// </summary>
public class BundleLoader
{
    public VersionBundle versionBundle;
    private WWW _www;

    public BundleLoader(VersionBundle versionBundle)
    {
        this.versionBundle = versionBundle;
    }

    public bool isLoadComplete
    {
        get { return _www != null && _www.isDone && string.IsNullOrEmpty(_www.error); }
    }

    /// <summary>
    /// 0 to 1.
    /// </summary>
    public float GetProgress()
    {
        return _www != null ? _www.progress : 0f;
    }

    /// <summary>
    /// Starts the download again, dropping an earlier one.
    /// </summary>
    public WWW Load()
    {
        if (_www != null)
        {
            _www.Dispose();
        }
        _www = new WWW(versionBundle.url);
        return _www;
    }
}
