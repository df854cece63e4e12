/*
 * These tests run the utility classes and the older loaders against real files in a per-test temp
 * persistent folder and against a RangeServer given no folder, so only the paths put into Files
 * are served. Asynchronous loads are driven by stepping the PlayerLoop until a callback list grows
 * or a TickManager registration ends, with a five-second limit. Tests that use HTTP call
 * BootConfig first, so GameConfig and Engine exist with addresses on the local server. Request
 * counts from the server show which calls were answered from a cache or skipped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using AlvaNia.Utils;
using UnityEngine;
using Xunit;

// Job 15: the utilities and the older loaders (GamePrefs, IOStream, ForbidString, VersionManager, BundleManager,
// VersionFileInfo), on files and a local HTTP server, and the rules they rest on.
public class UtilitiesTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-util-" + Guid.NewGuid().ToString("N"));
    readonly RangeServer _web = new RangeServer(null);

    public UtilitiesTests()
    {
        PlayerLoop.Reset();
        // IOStream paths such as "/save/a.bin" resolve under this persistent folder.
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
    }

    public void Dispose()
    {
        _web.Dispose();
        PlayerLoop.Reset();
        // Every file a test writes lives under _persistent, so deleting it removes all of them.
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    // GameConfig and Engine as the boot builds them, with the platform's addresses on the local server.
    void BootConfig()
    {
        // The object stays inactive while its components are added, so Unity delays their Awake
        // until SetActive(true). Engine then starts with platformData already set.
        GameObject main = new GameObject("Main");
        main.SetActive(false);
        // Loaders request version.txt and config.txt under the "res" address, for example
        // "/res/version.txt".
        main.AddComponent<GameConfig>().platformData = new PlatformData { host = _web.url, webUrl = _web.url + "res", versionUrl = _web.url + "ver" };
        main.AddComponent<Engine>();
        main.SetActive(true);
    }

    static void StepUntil(Func<bool> done)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Measured with a Stopwatch, so the limit is five seconds of elapsed time. The final check
        // lets a last-step success pass.
        while (!done() && clock.ElapsedMilliseconds < 5000)
        {
            PlayerLoop.Step();
            System.Threading.Thread.Sleep(5);
        }
        Assert.True(done(), "timed out");
    }

    [Fact]
    public void GamePrefsPrefixesKeysAndExCallsUseTheRawKey()
    {
        GamePrefs.SetInt("level", 3);
        GamePrefs.SetString("name", "ann");
        // Stored under GamePrefs.prefix + key, so "level" only appears in PlayerPrefs with the
        // prefix in front.
        Assert.Equal(3, PlayerPrefs.GetInt(GamePrefs.prefix + "level"));
        Assert.Equal("ann", GamePrefs.GetString("name"));
        // A missing key returns the given default, here 7.
        Assert.Equal(7, GamePrefs.GetInt("missing", 7));

        GamePrefs.DeleteKey("level");
        Assert.False(GamePrefs.HasKey("level"));
        PlayerPrefs.SetInt("raw", 1);
        // The Ex call takes the key as written, without the prefix, and leaves the prefixed "name"
        // alone.
        GamePrefs.DeleteKeyEx("raw");
        Assert.False(PlayerPrefs.HasKey("raw"));
        Assert.True(GamePrefs.HasKey("name"));
    }

    [Fact]
    public void IOStreamWritesAndReadsBackUnderThePersistentFolder()
    {
        // The leading slash still means a path under the persistent folder, as the GetPath check
        // below shows.
        IOStream w = IOStream.OpenStream("/save/a.bin", FileMode.Create);
        w.WriteBool(true);
        w.WriteInt(-5);
        w.WriteFloat(1.5f);
        // Mixed CJK and ASCII text must come back unchanged.
        w.WriteString("名字ab");
        w.Close();
        Assert.Equal(Path.Combine(_persistent, "save", "a.bin"), Path.GetFullPath(w.GetPath()));

        IOStream r = IOStream.OpenStream("/save/a.bin", FileMode.Open);
        Assert.True(r.ReadBool());
        Assert.Equal(-5, r.ReadInt());
        Assert.Equal(1.5f, r.ReadFloat());
        Assert.Equal("名字ab", r.ReadString());
        r.Close();

        r = IOStream.OpenStream("/save/a.bin", FileMode.Open);
        byte[] data;
        // Reads the whole file in the background. The wait is capped at 2 s, and the filled array
        // must equal the bytes on disk.
        IAsyncResult pending = r.BeginReadAll(out data);
        pending.AsyncWaitHandle.WaitOne(2000);
        Assert.Equal(File.ReadAllBytes(r.GetPath()), data);
        r.Close();

        // Opening a missing file returns null rather than throwing.
        Assert.Null(IOStream.OpenStream("/save/none.bin", FileMode.Open));
    }

    [Fact]
    public void IOStreamReadsALoneValueAndDefaultsOnAShorterFile()
    {
        IOStream w = IOStream.OpenStream("/one.bin", FileMode.Create);
        w.WriteInt(42);
        w.Close();
        IOStream r = IOStream.OpenStream("/one.bin", FileMode.Open);
        Assert.Equal(42, r.ReadInt());
        r.Close();

        File.WriteAllBytes(Path.Combine(_persistent, "short.bin"), new byte[] { 1, 2 });
        r = IOStream.OpenStream("/short.bin", FileMode.Open);
        // A two-byte file is too short for an int, so ReadInt gives 0 instead of throwing.
        Assert.Equal(0, r.ReadInt());
        // The failed ReadInt consumes nothing, so ReadAll still returns both bytes.
        Assert.Equal(new byte[] { 1, 2 }, r.ReadAll());
        r.Close();
    }

    [Fact]
    public void ForbidStringLoadsPatternsAfterTheFirstCommaAndKeepsThemOnAFailedDownload()
    {
        BootConfig();
        // Each pattern is taken after the first comma only. "ba+d" becomes a pattern, "x,y" keeps
        // its own comma, and "nocomma" is dropped. Both CRLF and LF line ends are used.
        _web.Files["/forbid.txt"] = Encoding.UTF8.GetBytes("1,ba+d\r\nnocomma\n2,x,y\r\n");
        ForbidString forbid = new ForbidString();
        // Before loading, no pattern exists, so nothing is forbidden.
        Assert.False(forbid.IsForbid("baad"));

        forbid.ReqForbidConfig(_web.url + "forbid.txt");
        // A second request while the first is pending gives no second download; the server counts
        // one fetch.
        forbid.ReqForbidConfig(_web.url + "forbid.txt");
        Assert.True(TickManager.GetIns().IsRegister(forbid));
        // The object stays registered with TickManager while the download runs, and unregistering
        // marks the end.
        StepUntil(() => !TickManager.GetIns().IsRegister(forbid));
        Assert.Equal(1, _web.Count("/forbid.txt"));
        Assert.True(forbid.IsForbidConfigInit());
        // "ba+d" acts as a regular expression, so "baaad" inside the text matches.
        Assert.True(forbid.IsForbid("a baaad word"));
        Assert.True(forbid.IsForbid("x,y"));
        Assert.False(forbid.IsForbid("nocomma"));
        // "2" is the leading field before the comma, not a pattern.
        Assert.False(forbid.IsForbid("2"));

        // A failed download keeps the patterns already loaded, so "bad" still matches "ba+d".
        forbid.ReqForbidConfig(_web.url + "gone.txt");
        StepUntil(() => !TickManager.GetIns().IsRegister(forbid));
        Assert.True(forbid.IsForbid("bad"));
    }

    [Fact]
    public void VersionManagerLoadsVersionThenDownloadsANewerConfigAndCachesIt()
    {
        BootConfig();
        // The test expects the version string "1.0.1" to become versionValue 101.
        _web.Files["/res/version.txt"] = Encoding.UTF8.GetBytes("{\"version\":\"1.0.1\",\"language\":\"cn\",\"os\":\"and\",\"other\":[{\"key\":\"k\",\"value\":\"v\"}]}");
        _web.Files["/res/config.txt"] = Encoding.UTF8.GetBytes("{\"version\":\"1.0.1\",\"bundles\":[{\"id\":\"ui\",\"url\":\"u\",\"level\":0,\"size\":10}]}");
        List<string> calls = new List<string>();

        VersionManager.instance.LoadVersion(() => calls.Add("version"), () => calls.Add("version error"));
        StepUntil(() => calls.Count == 1);
        Assert.Equal("version", calls[0]);
        Assert.Equal(101, VersionManager.instance.version.versionValue);
        Assert.Equal("v", VersionManager.instance.version.other[0].value);

        VersionManager.instance.LoadConfig(() => calls.Add("config"), () => calls.Add("config error"));
        StepUntil(() => calls.Count == 2);
        Assert.Equal("config", calls[1]);
        Assert.Equal(10u, VersionManager.instance.GetVersionBundle("ui").size);
        Assert.Null(VersionManager.instance.GetVersionBundle("none"));
        // A downloaded config is written to version_config.dat in the persistent folder.
        Assert.Contains("\"version\":\"1.0.1\"", File.ReadAllText(Path.Combine(_persistent, "version_config.dat")));

        // The cache now answers without a download.
        VersionManager.instance.LoadConfig(() => calls.Add("cached"), () => calls.Add("config error"));
        Assert.Equal("cached", calls[2]);
        Assert.Equal(1, _web.Count("/res/config.txt"));
    }

    [Fact]
    public void VersionManagerTakesThePackagedConfigWhenNotOlderAndReportsAFailedVersion()
    {
        BootConfig();
        // Served version 1.0.0 is not newer than the packaged config, so LoadConfig calls back at
        // once, fetches nothing and leaves no bundles to load.
        _web.Files["/res/version.txt"] = Encoding.UTF8.GetBytes("{\"version\":\"1.0.0\"}");
        List<string> calls = new List<string>();
        VersionManager.instance.LoadVersion(() => calls.Add("version"), () => calls.Add("version error"));
        StepUntil(() => calls.Count == 1);

        VersionManager.instance.LoadConfig(() => calls.Add("config"), () => calls.Add("config error"));
        Assert.Equal("config", calls[1]);
        Assert.Equal(0, _web.Count("/res/config.txt"));
        Assert.Empty(VersionManager.instance.shouldLoadBundles);

        // Without version.txt the request fails and the error callback runs instead.
        _web.Files.Remove("/res/version.txt");
        VersionManager.instance.LoadVersion(() => calls.Add("version"), () => calls.Add("version error"));
        StepUntil(() => calls.Count == 3);
        Assert.Equal("version error", calls[2]);
    }

    [Fact]
    public void BundleManagerReportsTheFirstErrorAndARetryLoadsOnlyWhatFailed()
    {
        BootConfig();
        // Fresh GUID names make these ids and server paths new to the shared BundleManager
        // instance.
        string a = Guid.NewGuid().ToString("N"), b = Guid.NewGuid().ToString("N");
        _web.Files["/" + a] = Encoding.UTF8.GetBytes("aaaa");
        List<VersionBundle> bundles = new List<VersionBundle>
        {
            new VersionBundle { id = a, url = _web.url + a, size = 100 },
            new VersionBundle { id = b, url = _web.url + b, size = 300 },
        };
        List<string> calls = new List<string>();

        BundleManager.instance.Loads(bundles, () => calls.Add("complete"), () => calls.Add("error"));
        // Bundle b is not served, so a single "error" is reported while a still completes.
        StepUntil(() => calls.Count == 1);
        Assert.Equal("error", calls[0]);
        Dictionary<string, BundleLoader> loaders = BundleManager.instance.GetAllBundleLoader();
        Assert.True(loaders[a].isLoadComplete);
        Assert.False(loaders[b].isLoadComplete);
        // The failed loader keeps the same VersionBundle object it was given.
        Assert.Same(bundles[1], loaders[b].versionBundle);

        _web.Files["/" + b] = Encoding.UTF8.GetBytes("bbbb");
        // The retry with the same list fetches only b. The counts below show a was fetched once
        // and b twice.
        BundleManager.instance.Loads(bundles, () => calls.Add("complete"), () => calls.Add("error"));
        StepUntil(() => calls.Count == 2);
        Assert.Equal("complete", calls[1]);
        Assert.True(loaders[b].isLoadComplete);
        Assert.Equal(1f, loaders[b].GetProgress());
        Assert.Equal(1, _web.Count("/" + a));
        Assert.Equal(2, _web.Count("/" + b));
    }

    [Fact]
    public void VersionFileInfoKeepsPathsUniqueAndClonesApart()
    {
        VersionFileInfo info = ScriptableObject.CreateInstance<VersionFileInfo>();
        // A path added twice keeps its first value, so "Lua/Lua" stays "m1".
        info.AddItem("Lua/Lua", "m1");
        info.AddItem("Lua/Lua", "m2");
        info.AddItem("MAIN/config", "m3");
        Assert.Equal("m1", info.GetVersionSize("Lua/Lua"));
        // An unknown path gives null.
        Assert.Null(info.GetVersionSize("none"));

        // The clone has its own entries: adding to it leaves the original with 2 and the copy with
        // 3.
        VersionFileInfo copy = info.Clone();
        copy.AddItem("Font/Font", "m4");
        Assert.Equal(2, info.ToDic().Count);
        Assert.Equal("m3", copy.ToDic()["MAIN/config"]);
        Assert.Equal(3, copy.ToDic().Count);
    }
}
