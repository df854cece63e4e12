using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 资源常量: where assets live (cache and stream folders), their type by path, the pack and Resources rules,
/// and the text forms that VersionMgr reads and writes.
///
/// Asset paths are relative to Resources and carry no extension ("Lua/ui/main", "MAIN/UI_LoadPanel"). A path's
/// first folder gives its type (see GetAssetDir); its bundle is the file "path.unity3d" under the cache or the
/// stream folder.
///
/// streamingFiles list (Resources/streamingFiles, read by VerToDic, written by DicToVer):
///     entries "file:size", separated by commas or line breaks; empty entries are skipped. file is the bundle's
///     path with ".unity3d", relative to the stream folder (www_localStreamURI) and to the cache
///     (localCacheURI); size is the file's size in bytes once unpacked (the length that LZ4 decoding needs).
///     An entry without ":" gets size "0".
///     Example: "Lua/Lua.unity3d:20480,Scene/map_com/map_com.unity3d:1024"
///
/// preloadFiles list (Resources/preloadFiles or the updated bundle "preloadFiles", read by GetComFileList):
///     asset paths as AssetMgr.GetAsset takes them, separated by commas or line breaks; empty entries are
///     skipped. Example: "MAIN/config\nFont/Font"
///
/// Local version line (the file localCacheURI + "versionData", written as SetCurrentNumber(n) + SetUpdate(list)):
///     "n|path,path,..." : n is the update version that the cache holds; the paths after '|' are the assets
///     that an update has put in the cache (no extension). Example: "3|Lua/Lua,Scene/map_1"; "0|" has none.
/// </summary>
public class AssetConst
{
    public static bool appSplit = false;
    public static bool app_stream_lz4 = false;

    /// <summary>
    /// Collision layer of the terrain (user layer 8), as a mask for Physics.Raycast.
    /// </summary>
    public const int PHY_LAYER = 1 << 8;

    /// <summary>
    /// Paths that stay loaded when their use count falls to zero.
    /// </summary>
    public static List<string> stayMemery = new List<string>() { "Font/Font" };

    private static readonly string[] _dirs = { "Lua/", "Scene/", "Texture/", "TextureTH/", "Sound/", "Animations/", "Font/", "Terrain/" };
    private static readonly AssetType[] _types = { AssetType.lua, AssetType.scene, AssetType.texture, AssetType.textureTH, AssetType.sound, AssetType.anim, AssetType.font, AssetType.terrain };

    /// <summary>
    /// Cache folder for downloaded and unpacked files, ending in '/'.
    /// </summary>
    public static string localCacheURI
    {
        get { return Application.persistentDataPath + "/cache/"; }
    }

    public static string www_localCacheURI
    {
        get { return "file://" + localCacheURI; }
    }

    /// <summary>
    /// The app's stream folder as a URL ending in '/'; Android's streamingAssetsPath is already a jar URL.
    /// </summary>
    public static string www_localStreamURI
    {
        get
        {
            string path = Application.streamingAssetsPath;
            return (path.Contains("://") ? path : "file://" + path) + "/";
        }
    }

    /// <summary>
    /// Folder of a type, ending in '/'; def has none ("").
    /// </summary>
    public static string GetAssetDir(AssetType type)
    {
        int i = System.Array.IndexOf(_types, type);
        return i < 0 ? string.Empty : _dirs[i];
    }

    public static AssetType GetAssetType(string path)
    {
        for (int i = 0; i < _dirs.Length; i++)
        {
            if (path.StartsWith(_dirs[i]))
            {
                return _types[i];
            }
        }
        return AssetType.def;
    }

    /// <summary>
    /// A pack bundle holds many assets that are read out of the bundle itself (the Lua bundle).
    /// </summary>
    public static bool IsPackBundle(AssetType type)
    {
        return type == AssetType.lua;
    }

    /// <summary>
    /// Types that the app may also ship inside Resources (def for the MAIN/ paths, and the font): with updates on,
    /// GetAsset looks at the cache first, then Resources. Of the def paths only MAIN/ is packed there (IsAppSources).
    /// </summary>
    public static bool InResoures(AssetType type)
    {
        return type == AssetType.def || type == AssetType.font;
    }

    /// <summary>
    /// Assets that every app package holds, split or not: the start's own assets under "MAIN/" and the font.
    /// </summary>
    public static bool IsAppSources(string path)
    {
        return path.StartsWith("MAIN/") || GetAssetType(path) == AssetType.font;
    }

    /// <summary>
    /// After a preload the bundle's data may be freed, except for bundles read again later (Lua, scenes).
    /// </summary>
    public static bool CanUnLoadAsset(string path)
    {
        AssetType type = GetAssetType(path);
        return type != AssetType.lua && type != AssetType.scene;
    }

    /// <summary>
    /// Scenes share a group bundle: the group is the level name up to its first '_' ("map_1" is in "map").
    /// </summary>
    public static string GetSceneGroup(string level)
    {
        int i = level.IndexOf('_');
        return i < 0 ? level : level.Substring(0, i);
    }

    /// <summary>
    /// Name of a group's shared bundle: "map" gives "map_com" (its path is "Scene/map_com/map_com").
    /// </summary>
    public static string GetSceneCom(string group)
    {
        return group + "_com";
    }

    /// <summary>
    /// Name of the split-off part of an app version, on the CDN under "/And/" and in the cache: "appSplit.upk3".
    /// </summary>
    public static string GetAppSpliteUpkPath(int appVersion)
    {
        return "appSplit.upk" + appVersion;
    }

    public static Dictionary<string, string> VerToDic(string str)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        foreach (string item in str.Split(',', '\r', '\n'))
        {
            string entry = item.Trim();
            if (entry.Length == 0)
            {
                continue;
            }
            int i = entry.LastIndexOf(':');
            if (i < 0)
            {
                dic[entry] = "0";
            }
            else
            {
                dic[entry.Substring(0, i)] = entry.Substring(i + 1);
            }
        }
        return dic;
    }

    public static string DicToVer(Dictionary<string, string> dic, string separator)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in dic)
        {
            if (sb.Length > 0)
            {
                sb.Append(separator);
            }
            sb.Append(kv.Key).Append(':').Append(kv.Value);
        }
        return sb.ToString();
    }

    public static List<string> GetComFileList(string str)
    {
        List<string> list = new List<string>();
        foreach (string item in str.Split(',', '\r', '\n'))
        {
            string entry = item.Trim();
            if (entry.Length > 0)
            {
                list.Add(entry);
            }
        }
        return list;
    }

    public static string GetCurrentNumber(string line)
    {
        int i = line.IndexOf('|');
        return (i < 0 ? line : line.Substring(0, i)).Trim();
    }

    public static string SetCurrentNumber(int number)
    {
        return number + "|";
    }

    public static List<string> GetUpdate(string line)
    {
        List<string> list = new List<string>();
        int i = line.IndexOf('|');
        if (i < 0)
        {
            return list;
        }
        foreach (string item in line.Substring(i + 1).Split(','))
        {
            string path = item.Trim();
            if (path.Length > 0)
            {
                list.Add(path);
            }
        }
        return list;
    }

    public static string SetUpdate(List<string> paths)
    {
        return string.Join(",", paths.ToArray());
    }
}
