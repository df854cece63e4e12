// Stand-in for the Google Play OBB downloader plug-in: finds the app's main and patch expansion (OBB) files.
using System;
using System.IO;
using UnityEngine;

public interface IGooglePlayObbDownloader
{
    string GetMainOBBPath();
    string GetPatchOBBPath();
}

public static class GooglePlayObbDownloadManager
{
    private static IGooglePlayObbDownloader _downloader;

    public static IGooglePlayObbDownloader GetGooglePlayObbDownloader()
    {
        if (_downloader == null) _downloader = new GooglePlayObbDownloader();
        return _downloader;
    }
}

/// <summary>
/// The device's expansion folder is &lt;Application.persistentDataPath&gt;/obb here; the files there
/// are named as Google Play names them, main.&lt;versionCode&gt;.&lt;package&gt;.obb and
/// patch.&lt;versionCode&gt;.&lt;package&gt;.obb (the first by name when there are more). A path is null
/// when no such file is there.
/// </summary>
public class GooglePlayObbDownloader : IGooglePlayObbDownloader
{
    public static string ExpansionFolder
    {
        get { return Path.Combine(Application.persistentDataPath, "obb"); }
    }

    public string GetMainOBBPath()
    {
        return Find("main");
    }

    public string GetPatchOBBPath()
    {
        return Find("patch");
    }

    private static string Find(string kind)
    {
        if (!Directory.Exists(ExpansionFolder)) return null;
        string[] files = Directory.GetFiles(ExpansionFolder, kind + ".*.obb");
        if (files.Length == 0) return null;
        Array.Sort(files, StringComparer.Ordinal);
        return files[0];
    }
}
