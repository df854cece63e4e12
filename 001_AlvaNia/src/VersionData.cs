using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// 版本数据: the versions of an app package (Resources/versionData) or of the server (versionData.txt on the
/// CDN under "/And/", whose text may be followed by "#" and a Lua string that VersionMgr cuts off first).
///
/// Text: one "key=value" per line, blank lines skipped, no '#':
///     appVersion=1            app (package) version, a number; a server with a higher one asks for a new app
///     appShowVersion=1.0.0    its shown form
///     updateVersion=0         the update version that the package holds, or the server's latest
///     updateShowVersion=1.0.0.0   its shown form
///     N=bytes                 one line for each update version N that the server offers: the size of
///                             update.upk(N-1), the package that brings the cache from version N-1 to N
/// The four named keys are required; any other line throws FormatException, as does a number that is not one.
/// Example (server with two updates): "appVersion=1\nappShowVersion=1.0.0\nupdateVersion=2\nupdateShowVersion=1.0.0.2\n1=20480\n2=1024"
/// </summary>
public class VersionData
{
    public int appVersion;
    public string appShowVersion;
    public int updateVersion;
    public string updateShowVersion;

    /// <summary>
    /// Update version to its package size in bytes, in rising version order.
    /// </summary>
    private SortedDictionary<int, int> _sizes = new SortedDictionary<int, int>();

    public void SetData(string text)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        SortedDictionary<int, int> sizes = new SortedDictionary<int, int>();
        foreach (string item in text.Split('\n'))
        {
            string line = item.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            int i = line.IndexOf('=');
            if (i < 0)
            {
                throw new FormatException("versionData line without '=': " + line);
            }
            string key = line.Substring(0, i).Trim();
            string value = line.Substring(i + 1).Trim();
            if (key.Length > 0 && char.IsDigit(key[0]))
            {
                sizes[int.Parse(key)] = int.Parse(value);
            }
            else if (key == "appVersion" || key == "appShowVersion" || key == "updateVersion" || key == "updateShowVersion")
            {
                values[key] = value;
            }
            else
            {
                throw new FormatException("versionData unknown key: " + key);
            }
        }
        if (values.Count < 4)
        {
            throw new FormatException("versionData needs appVersion, appShowVersion, updateVersion and updateShowVersion");
        }
        appVersion = int.Parse(values["appVersion"]);
        appShowVersion = values["appShowVersion"];
        updateVersion = int.Parse(values["updateVersion"]);
        updateShowVersion = values["updateShowVersion"];
        _sizes = sizes;
    }

    public string GetData()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("appVersion=").Append(appVersion).Append('\n');
        sb.Append("appShowVersion=").Append(appShowVersion).Append('\n');
        sb.Append("updateVersion=").Append(updateVersion).Append('\n');
        sb.Append("updateShowVersion=").Append(updateShowVersion).Append('\n');
        foreach (KeyValuePair<int, int> kv in _sizes)
        {
            sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>
    /// The highest version known: updateVersion or the highest offered update.
    /// </summary>
    public int GetMaxVersion()
    {
        int max = updateVersion;
        foreach (int ver in _sizes.Keys)
        {
            max = Math.Max(max, ver);
        }
        return max;
    }

    /// <summary>
    /// The lowest offered update above ver, or -1 when there is none.
    /// </summary>
    public int GetNextVersion(int ver)
    {
        foreach (int v in _sizes.Keys)
        {
            if (v > ver)
            {
                return v;
            }
        }
        return -1;
    }

    /// <summary>
    /// Size in bytes of the package of update version ver, 0 when it is not offered.
    /// </summary>
    public int GetVersionSize(int ver)
    {
        int size;
        return _sizes.TryGetValue(ver, out size) ? size : 0;
    }

    /// <summary>
    /// Bytes to download to go from version ver to the latest: the sizes of every offered update above ver.
    /// </summary>
    public int GetUpdateVersionSize(int ver)
    {
        int total = 0;
        foreach (KeyValuePair<int, int> kv in _sizes)
        {
            if (kv.Key > ver)
            {
                total += kv.Value;
            }
        }
        return total;
    }
}
