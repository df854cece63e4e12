/*
 * These tests drive the Player's start in update mode against a local RangeServer that serves the
 * stub www folder. They step the PlayerLoop until a log line or a UI panel appears, then check
 * three things: the request paths the server saw, the files written under the device's cache
 * folder, and the prompt labels. Each test calls Start, which resets the loop and the singletons,
 * clears the captured log and the request record, and points VersionMgr's version and resource
 * URLs at the server. Tests that change what the server returns fill _cdn.Files before calling
 * Start. Dispose puts back the global state that a test may have changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Threading;
using Core;
using Core.Utilities;
using UnityEngine;
using Xunit;

// Job 2: the start with hot update against a CDN in the test, and the version rules and prompts it rests on.
public class UpdateTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own temp root. Start adds a device name below it, so starts with
    /// different device names never share a cache, and repeated starts with the same name reuse it.
    /// </summary>
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-update-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _log = new List<string>();
    /// <summary>
    /// The stub folder sits beside the data folder. Tests put bytes into Files to change what a
    /// path serves, and Requests records every path asked for.
    /// </summary>
    readonly RangeServer _cdn = new RangeServer(Path.Combine(Player.FindDataFolder(), "..", "stubs", "Cdn", "www"));
    /// <summary>
    /// Set by each Start; Cached and the file checks resolve paths against it.
    /// </summary>
    string _dir;

    public UpdateTests()
    {
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // A test may request a quit while a newer app is installed, so the flag is cleared here.
        Engine.isQuitting = false; // a quit in the test ends this game, not the next test's
        PlayerLoop.Reset();
        // Brings back the reachability that the carrier-data test switches away from.
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        _cdn.Dispose();
        // If a file is still held, Delete throws IOException, so the loop waits 50 ms and tries
        // again, up to 20 tries. After the last try the folder is left in place.
        for (int i = 0; i < 20 && Directory.Exists(_persistent); i++)
        {
            try { Directory.Delete(_persistent, true); } catch (IOException) { Thread.Sleep(50); }
        }
    }

    /// <summary>
    /// Stores lines as "&lt;LogType&gt; &lt;message&gt;", so a Log-type message
    /// "Main\tfalse\tupdate 1" is kept as "Log Main\tfalse\tupdate 1". That is the exact form the
    /// tests wait for.
    /// </summary>
    void OnLog(string condition, string stackTrace, LogType type) { lock (_log) _log.Add(type + " " + condition); }

    /// <summary>
    /// Matches a whole line exactly, not a prefix, so the tab-separated fields must match
    /// completely.
    /// </summary>
    bool Logged(string line) { lock (_log) return _log.Contains(line); }

    // A start of the Player in update mode: the game's singletons begin as in a new process.
    void Start(string device = "a", string ver = "ver", string verReserve = "ver")
    {
        // The resets run before Boot so the new start sees no downloads, loaded Lua or assets left
        // over from an earlier start in the same test.
        PlayerLoop.Reset();
        // Fresh resets the existing singleton objects in place, so anything that still holds a
        // reference to them sees the reset state.
        Fresh(VersionMgr.instance);
        Fresh(AssetsBehaviour.instance);
        Fresh(AssetMgr.instance);
        Resourcer.ClearLuaBytes();
        Resourcer.ClearAsset();
        // Cleared here so Logged and Paths only see what this start produced.
        lock (_log) _log.Clear();
        lock (_cdn.Requests) _cdn.Requests.Clear();
        _dir = Path.Combine(_persistent, device);
        Player.Setup(Player.FindDataFolder(), _dir, RuntimePlatform.LinuxPlayer);
        Player.Boot(false, PlatformDataEnum.thAndRelease, false);
        // The URLs are set after Boot, and each parameter becomes a path prefix on the server.
        // With Start("a", "dead", "ver"), version files are tried under "/dead/" first and then
        // under the reserve "/ver/".
        VersionMgr.versionFileURL = _cdn.url + ver;
        VersionMgr.versionFileURLReserve = _cdn.url + verReserve;
        // Both resource hosts share the "res" prefix, so the package requests look the same
        // whichever host serves them.
        VersionMgr.sourcesUpdateURL = VersionMgr.sourcesUpdateURLReserve = _cdn.url + "res";
    }

    /// <summary>
    /// Builds a new T and copies each instance field that reflection returns for T, public or not,
    /// onto the existing object. Static fields are not touched.
    /// </summary>
    static void Fresh<T>(T instance) where T : new()
    {
        T fresh = new T();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            f.SetValue(instance, f.GetValue(fresh));
    }

    /// <summary>
    /// Steps the PlayerLoop with 5 ms sleeps until the condition holds or the time is up. The
    /// condition is checked once more after the loop, so success on the last step still passes, and
    /// a failure message carries the captured log.
    /// </summary>
    void StepUntil(Func<bool> done, float seconds = 10f)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            PlayerLoop.Step();
            Thread.Sleep(5);
        }
        Assert.True(done(), "timed out; log:\n" + string.Join("\n", _log));
    }

    /// <summary>
    /// Returns the first UIPanel whose GameObject name equals the prefab name, or null when none is
    /// shown.
    /// </summary>
    static GameObject Shown(string prefab)
    {
        foreach (UIPanel p in UnityEngine.Object.FindObjectsOfType<UIPanel>())
            if (p.name == prefab) return p.gameObject;
        return null;
    }

    /// <summary>
    /// Every path is relative to the panel's trsContent child, so "btn_ok/Label" means
    /// trsContent/btn_ok/Label.
    /// </summary>
    static string Text(GameObject panel, string path) { return panel.transform.Find("trsContent/" + path).GetComponent<UILabel>().text; }

    /// <summary>
    /// SendMessage calls the target's OnClick the same way a tap does.
    /// </summary>
    static void Tap(GameObject panel, string path) { panel.transform.Find("trsContent/" + path).gameObject.SendMessage("OnClick"); }

    string Cached(string file) { return File.ReadAllText(Path.Combine(_dir, "cache", file)); }

    [Fact]
    public void FirstStartDecodesTheObbAndUpdatesFromTheCdnAndTheSecondFindsNothingNew()
    {
        Start();
        // The wait ends on the log line that reports Main started with update version 1.
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));

        // The exact list (with /log/ paths removed) proves the order: audit list, split part,
        // version data, update package, and no other request.
        Assert.Equal(new[] { "/ver/And/auditVersion.txt", "/res/And/split.upk1", "/ver/And/versionData.txt", "/res/And/update.upk0" }, Paths());
        // The update list names the files that the update (and the split part) put in the cache.
        Assert.Equal("1|Lua/Lua,Texture/bg_split", Cached("versionData"));
        Assert.True(File.Exists(Path.Combine(_dir, "cache/Texture/bg_split.unity3d")));
        Assert.False(File.Exists(Path.Combine(_dir, "cache/update.upk0")));
        // This is the updateShowVersion of the served version data.
        Assert.Equal("1.0.0.1", VersionMgr.instance.GetShowVersion());
        Assert.Contains("Log ------preload file count = 1", _log);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoadingPanel>());

        // Same device "a", so the cache from the first start is kept and only the two version
        // files are fetched again.
        Start();
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));
        Assert.Equal(new[] { "/ver/And/auditVersion.txt", "/ver/And/versionData.txt" }, Paths());
        Assert.Equal(1, AssetsBehaviour.instance.GetLocalUpdateVer());
    }

    [Fact]
    public void UpdatesComeOneVersionAtATimeAndOnlyALargeOneOffTheWifiAsks()
    {
        // 600 × 1024 = 614400 zero bytes, stored uncompressed, so the zip is a little over 0.586
        // MiB. The prompt below shows that as 0.59MB.
        byte[] big = Zip("Sound/big.unity3d", new byte[600 * 1024]);
        _cdn.Files["/res/And/update.upk1"] = big;
        // Version data gives each update version its byte size as "<version>=<size>", with sizes
        // taken from the actual payloads.
        _cdn.Files["/ver/And/versionData.txt"] = Encoding.UTF8.GetBytes("appVersion=1\nappShowVersion=1.0.0\nupdateVersion=2\nupdateShowVersion=1.0.0.2\n1="
            + Size("/res/And/update.upk0") + "\n2=" + big.Length + "\n");
        // Off Wi-Fi, the pending large update has to stop at the confirm panel before anything is
        // downloaded.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Start();
        StepUntil(() => Shown("UI_LoadConfirmPanel2") != null);

        GameObject confirm = Shown("UI_LoadConfirmPanel2");
        Assert.Equal("Download resources", Text(confirm, "txt_title"));
        Assert.Equal("Resources to download: 0.59MB", Text(confirm, "txt_label"));
        // Even version 1 is not fetched before the tap.
        Assert.DoesNotContain("/res/And/update.upk0", Paths());
        Tap(confirm, "btn_ok");
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));

        List<string> paths = Paths();
        // Versions are downloaded one at a time, lowest first.
        Assert.True(paths.IndexOf("/res/And/update.upk0") < paths.IndexOf("/res/And/update.upk1"));
        // The cached list keeps earlier entries and adds the new file, with the version number in
        // front of the "|".
        Assert.Equal("2|Lua/Lua,Texture/bg_split,Sound/big", Cached("versionData"));
        Assert.Equal(600 * 1024, new FileInfo(Path.Combine(_dir, "cache/Sound/big.unity3d")).Length);
    }

    [Fact]
    public void AVersionInTheAuditListReadsTheAuditVersionData()
    {
        // The served audit list contains "1", and the test expects that list to send the version
        // data request to the /verAudit/ path.
        _cdn.Files["/ver/And/auditVersion.txt"] = Encoding.UTF8.GetBytes("0.9,1");
        _cdn.Files["/verAudit/And/versionData.txt"] = Encoding.UTF8.GetBytes("appVersion=1\nappShowVersion=1.0.0\nupdateVersion=0\nupdateShowVersion=1.0.0.0\n");
        Start();
        // Only the start line is awaited, because updateVersion=0 brings no "update" field.
        StepUntil(() => Logged("Log Main\tfalse"));

        Assert.True(VersionMgr.instance.IsAudit());
        Assert.Contains("/verAudit/And/versionData.txt", Paths());
        Assert.DoesNotContain("/ver/And/versionData.txt", Paths());
    }

    [Fact]
    public void AFailedHostFallsBackToTheReserveAndAFailedReserveShowsTheErrorAlertThatRetries()
    {
        // Nothing is served under "/dead/", so each version file falls back to the reserve prefix.
        Start("a", "dead", "ver");
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));
        // The fallback happens per request: each version file is tried on the dead host first,
        // while the package requests go straight to "res".
        Assert.Equal(new[] { "/dead/And/auditVersion.txt", "/ver/And/auditVersion.txt", "/res/And/split.upk1", "/dead/And/versionData.txt",
                             "/ver/And/versionData.txt", "/res/And/update.upk0" }, Paths());

        // A new device "b" has no cache, so with the server down the start fails on the first
        // request.
        _cdn.Down = true;
        Start("b");
        StepUntil(() => Shown("UI_LoadConfirmPanel") != null);
        GameObject alert = Shown("UI_LoadConfirmPanel");
        Assert.Equal("Error", Text(alert, "txt_title"));
        Assert.Equal("Network error. Please check the connection and try again.", Text(alert, "txt_label"));
        // A failed start leaves VersionMgr in the none state until the alert is tapped.
        Assert.Equal(VersionMgr.UpdateState.none, VersionMgr.instance.state);

        _cdn.Down = false;
        // With the server back up, OK retries the whole check and the start completes.
        Tap(alert, "btn_ok");
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));

        // A broken expansion file shows the error alert instead of waiting in the decode.
        Directory.CreateDirectory(Path.Combine(_persistent, "c", "obb"));
        // An obb file that cannot be decoded, placed in device c's obb folder before its first
        // start.
        File.WriteAllText(Path.Combine(_persistent, "c", "obb", "main.1.com.alvania.obb"), "broken");
        Start("c");
        StepUntil(() => Shown("UI_LoadConfirmPanel") != null);
    }

    [Fact]
    public void ANewerAppAsksAndOpensTheChannelsAddressFromAppUrlConfig()
    {
        _cdn.Files["/ver/And/versionData.txt"] = Encoding.UTF8.GetBytes("appVersion=2\nappShowVersion=2.0.0\nupdateVersion=0\nupdateShowVersion=2.0.0.0\n");
        // Two app URL entries are served, and the test expects the second entry's address to be
        // opened.
        _cdn.Files["/ver/And/appUrlConfig.txt"] = Encoding.UTF8.GetBytes("appurl1=http://127.0.0.1/other\nappurl99999=http://127.0.0.1/app.apk\n");
        Start();
        StepUntil(() => Shown("UI_LoadConfirmPanel2") != null);
        GameObject confirm = Shown("UI_LoadConfirmPanel2");
        Assert.Equal("New app version", Text(confirm, "txt_title"));

        Tap(confirm, "btn_ok");
        // Opening the app address also requests a quit; Dispose clears Engine.isQuitting
        // afterwards.
        StepUntil(() => PlayerLoop.quitRequested);
        Assert.Equal("http://127.0.0.1/app.apk", Application.lastOpenedURL);
        Assert.Contains("/ver/And/appUrlConfig.txt", Paths());
        // While the app itself is outdated, no resource package is fetched.
        Assert.DoesNotContain("/res/And/update.upk0", Paths());
    }

    [Fact]
    public void PromptButtonsRunTheirActionsAndFiveTitleTapsOpenTheLogPanel()
    {
        Start();
        int ok = 0, cancel = 0;
        // Two alerts are raised before a step, and after one step only a single
        // UI_LoadConfirmPanel exists.
        AssetsBehaviour.Alert("t", "m", () => ok++, true);
        AssetsBehaviour.Alert("t2", "m2", () => ok++, false);
        PlayerLoop.Step();
        GameObject alert = Shown("UI_LoadConfirmPanel");
        Assert.Single(UnityEngine.Object.FindObjectsOfType<UIPanel>(), p => p.name == "UI_LoadConfirmPanel");
        Assert.Equal(AssetsBehaviour.alertDepth2, alert.GetComponent<UIPanel>().depth);
        // Four title taps leave the log panel closed; the fifth opens it.
        for (int i = 0; i < 4; i++) Tap(alert, "txt_title");
        Assert.Null(Engine.instance._logPanel);
        Tap(alert, "txt_title");
        Assert.NotNull(Engine.instance._logPanel);
        // Close does not run the OK action. The panel is destroyed only after the next step, and
        // Unity's bool conversion of a destroyed object is false.
        Tap(alert, "btn_close");
        PlayerLoop.Step();
        Assert.False(alert);
        Assert.Equal(0, ok);

        // Confirm's panel can be read without a step, and its third text goes to txt_label2 with
        // custom button labels.
        AssetsBehaviour.Confirm("t", "m", "m2", () => ok++, () => cancel++, true, "Yes", "No");
        GameObject confirm = Shown("UI_LoadConfirmPanel2");
        Assert.Equal("m2", Text(confirm, "txt_label2"));
        Assert.Equal("Yes", Text(confirm, "btn_ok/Label"));
        Assert.Equal("No", Text(confirm, "btn_cancel/Label"));
        // Cancel runs only its own action.
        Tap(confirm, "btn_cancel");
        Assert.Equal(1, cancel);
        Assert.Equal(0, ok);
    }

    [Fact]
    public void RecheckUpdateCallsBackWhenNothingIsNewAndRestartsTheUpdateForANewVersion()
    {
        Start();
        StepUntil(() => Logged("Log Main\tfalse\tupdate 1"));
        int called = 0;
        // When nothing is new, RecheckUpdate calls back and leaves no loading panel.
        AssetsBehaviour.instance.RecheckUpdate(() => called++);
        StepUntil(() => called == 1);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoadingPanel>());

        _cdn.Files["/res/And/update.upk1"] = Zip("Sound/new.unity3d", new byte[10]);
        // A version 2 package is served so the next recheck finds an update.
        _cdn.Files["/ver/And/versionData.txt"] = Encoding.UTF8.GetBytes("appVersion=1\nappShowVersion=1.0.0\nupdateVersion=2\nupdateShowVersion=1.0.0.2\n1="
            + Size("/res/And/update.upk0") + "\n2=" + Size("/res/And/update.upk1") + "\n");
        AssetsBehaviour.instance.RecheckUpdate(() => called++);
        StepUntil(() => File.Exists(Path.Combine(_dir, "cache/Sound/new.unity3d")) && Cached("versionData") == "2|Lua/Lua,Texture/bg_split,Sound/new");
        // When a new version is found, the callback is not called again; the update is restarted
        // instead, as the cached list shows.
        Assert.Equal(1, called);
    }

    /// <summary>
    /// Log uploads under /log/ are filtered out so they never disturb the order checks. The lock is
    /// taken because the server adds to Requests from its own threads.
    /// </summary>
    List<string> Paths() { lock (_cdn.Requests) return _cdn.Requests.FindAll(p => !p.StartsWith("/log/")); }

    /// <summary>
    /// Sizes come from the server's own content, so the version data always matches the payload.
    /// </summary>
    int Size(string path) { return _cdn.Read(path).Length; }

    /// <summary>
    /// Builds a zip with one uncompressed entry. ToArray is called only after the archive is
    /// disposed, because disposing it writes the central directory; leaveOpen keeps the
    /// MemoryStream usable until then.
    /// </summary>
    static byte[] Zip(string name, byte[] data)
    {
        MemoryStream m = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
        using (Stream s = zip.CreateEntry(name, CompressionLevel.NoCompression).Open())
            s.Write(data, 0, data.Length);
        return m.ToArray();
    }
}
