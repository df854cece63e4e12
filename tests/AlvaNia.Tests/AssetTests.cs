/*
 * Runs AssetMgr, Resourcer and SplashPanelHelper against a temp Resources folder and a temp
 * persistent cache. Prefabs are JSON text naming an object and its children and components, and
 * bundles are zip archives built in memory. Each test starts in Resources mode (useUpdate false),
 * and the update-mode tests switch it on and write bundles under persistent/cache. Frame advances
 * PlayerLoop, AssetMgr and Resourcer in that order, and reference counts are read back from
 * AssetMgr.GetCacheInfo lines. Dispose clears the managers and restores the static Resourcer
 * limits that some tests lower.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using Core;
using Core.Utilities;
using UnityEngine;
using Xunit;

// Job 3: AssetMgr, Resourcer and SplashPanelHelper on files made here, in both modes, and the counting, pooling
// and queue rules they rest on.
public class AssetTests : IDisposable
{
    readonly string _data = Path.Combine(Path.GetTempPath(), "alvania-assets-data-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Kept separate from _data so update-mode bundles in cache/ never mix with Resources files.
    /// </summary>
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-assets-" + Guid.NewGuid().ToString("N"));
    AssetMgr am { get { return AssetMgr.instance; } }

    public AssetTests()
    {
        PlayerLoop.Reset();
        // Pools are static and would otherwise carry objects over from the previous test.
        Resourcer.Clear();
        Player.Setup(_data, _persistent, RuntimePlatform.LinuxPlayer);
        // The real versionData.txt is copied in so VersionMgr.Init has a version file to read;
        // streamingFiles is left empty.
        File.Copy(Path.Combine(Player.FindDataFolder(), "Resources", "versionData.txt"), Res("versionData.txt", ""), true);
        Res("streamingFiles.txt", "");
        Res("GUI/Box.prefab", Prefab("Box"));
        AssetMgr.useUpdate = false;
        AssetMgr.debugFlg = true;
        // Init runs after the files exist, because it reads them.
        VersionMgr.instance.Init();
    }

    public void Dispose()
    {
        am.Clear();
        AssetMgr.useUpdate = false;
        VersionMgr.instance.Clear();
        // These static limits are lowered by the pool and queue tests, so they are put back to
        // 180, 300, 128 and 3.
        Resourcer.clearCacheTime = 180; Resourcer.checkCacheFrame = 300; Resourcer.maxNum = 128; Resourcer.loadingMax = 3;
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
        if (Directory.Exists(_data)) Directory.Delete(_data, true);
    }

    string Res(string rel, string text)
    {
        string path = Path.Combine(_data, "Resources", rel);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, text);
        return path;
    }
    void Cache(string rel, byte[] bytes)
    {
        string path = Path.Combine(_persistent, "cache", rel);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }
    /// <summary>
    /// The single child "Child" with a UILabel component is what the GetChildByName checks look
    /// for.
    /// </summary>
    static string Prefab(string name) { return "{ \"name\": \"" + name + "\", \"children\": [ { \"name\": \"Child\", \"components\": [ { \"type\": \"UILabel\" } ] } ] }"; }
    static byte[] Zip(params string[] nameAndText)
    {
        MemoryStream m = new MemoryStream();
        // leaveOpen keeps m usable after the archive is disposed, and disposing it writes the
        // central directory before ToArray reads the bytes.
        using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
            for (int i = 0; i < nameAndText.Length; i += 2)
                using (StreamWriter w = new StreamWriter(zip.CreateEntry(nameAndText[i]).Open())) w.Write(nameAndText[i + 1]);
        return m.ToArray();
    }
    // One game frame as AssetsBehaviour.Step drives the asset managers.
    void Frame() { PlayerLoop.Step(); am.Step(); Resourcer.Step(); }
    /// <summary>
    /// Up to 2000 frames with 5 ms sleeps; on timeout it returns quietly, and the assertions that
    /// follow report the failure.
    /// </summary>
    void FramesUntil(Func<bool> done) { for (int i = 0; i < 2000 && !done(); i++) { Frame(); Thread.Sleep(5); } }
    string Entry(string path)
    {
        // A cached asset's line starts with "path:"; null means the asset is not cached.
        foreach (string line in am.GetCacheInfo().Split('\n')) if (line.StartsWith(path + ":")) return line;
        return null;
    }
    /// <summary>
    /// Reads the number after the last "cite=" up to the trailing ']', so "GUI/Box:…cite=3]" gives
    /// 3; -1 means no entry.
    /// </summary>
    int Cite(string path) { string e = Entry(path); return e == null ? -1 : int.Parse(e.Substring(e.LastIndexOf("cite=") + 5).TrimEnd(']')); }

    [Fact]
    public void AssetMgrCountsUsesAndUnloadsFullPartialAndStayMemery()
    {
        GameObject prefab = am.GetAsset<GameObject>("GUI/Box", AssetType.def);
        Assert.Same(prefab, am.GetAsset<GameObject>("GUI/Box", AssetType.def));
        Assert.Same(prefab, am.GetAsset<GameObject>("GUI/Box", AssetType.def, true));
        // All three GetAsset calls count, including the one with the extra true argument.
        Assert.Equal(3, Cite("GUI/Box"));
        am.UnLoadAsset("GUI/Box", false);
        // UnLoadAsset with false leaves the count as it was; passing true and 3 releases all three
        // and removes the entry.
        Assert.Equal(3, Cite("GUI/Box"));
        am.UnLoadAsset("GUI/Box", true, 3);
        Assert.Null(Entry("GUI/Box"));

        Res("Font/Font.txt", "font");
        Assert.NotNull(am.GetAsset<TextAsset>("Font/Font", AssetType.font));
        am.UnLoadAsset("Font/Font", true);
        // A font keeps its entry at count 0 after a full unload.
        Assert.Equal(0, Cite("Font/Font"));
    }

    [Fact]
    public void GetAssetAsyncJoinsLoadsAndRemoveAsyncRollsTheCountBack()
    {
        string calls = "";
        // Three requests for one path join a single load, so loadingCount is 1; uids 1 and 2 let a
        // request be withdrawn.
        am.GetAssetAsync<GameObject>("GUI/Box", AssetType.def, o => calls += "1" + o.name, null, false, 1);
        am.GetAssetAsync<GameObject>("GUI/Box", AssetType.def, o => calls += "2" + o.name, null, false, 2);
        am.GetAssetAsync<GameObject>("GUI/Box", AssetType.def, o => calls += "-" + o.name);
        Assert.Equal(1, am.loadingCount);
        // Removing uid 2 drops its callback and its count, leaving 2.
        am.RemoveAsync(2);
        FramesUntil(() => am.loadingCount == 0);

        Assert.Equal("1Box-Box", calls);
        Assert.Equal(2, Cite("GUI/Box"));
        // Once the asset is loaded, an async request calls back before returning, and the count
        // rises to 3.
        am.GetAssetAsync<GameObject>("GUI/Box", AssetType.def, o => calls += "+");
        Assert.Equal("1Box-Box+", calls);
        Assert.Equal(3, Cite("GUI/Box"));
    }

    [Fact]
    public void UpdateModeLoadsFromTheCacheFromBundlesPackedInResourcesAndFromUpdatedPaths()
    {
        AssetMgr.useUpdate = true;
        Cache("GUI/Panel.unity3d", Zip("Panel.prefab", Prefab("Panel")));
        Cache("GUI/Upd.unity3d", Zip("Upd.prefab", Prefab("Upd")));
        Cache("Lua/Lua.unity3d", Zip("Common/Global.lua", "print('bundle')"));
        Cache("Texture/t1.unity3d", Zip("t1.png", ""));
        File.WriteAllBytes(Res("MAIN/Packed.bytes", ""), Zip("Packed.prefab", Prefab("Packed")));
        // This versionData in the cache lists GUI/Upd as updated; Init re-reads it.
        File.WriteAllText(Path.Combine(_persistent, "cache", "versionData"), "1|GUI/Upd");
        VersionMgr.instance.Init();

        // Load sources in order: a cache bundle, the zip in MAIN/Packed.bytes, a bare Resources
        // prefab when no bundle exists, and the updated path.
        Assert.Equal("Panel", am.GetAsset<GameObject>("GUI/Panel", AssetType.def).name);
        Assert.Equal("Packed", am.GetAsset<GameObject>("MAIN/Packed", AssetType.def).name);
        Res("MAIN/Bare.prefab", Prefab("Bare"));
        Assert.Equal("Bare", am.GetAsset<GameObject>("MAIN/Bare", AssetType.def).name);
        Assert.Equal("Upd", am.GetAsset<GameObject>("GUI/Upd", AssetType.def).name);
        // GetLua reads the script from the Lua bundle without leaving a Lua/Lua entry in the
        // cache.
        Assert.Equal("print('bundle')", Encoding.UTF8.GetString(Resourcer.GetLua("Lua/", "Common/Global.lua")));
        Assert.Null(Entry("Lua/Lua"));

        am.UnloadAll();
        var names = new List<string>();
        am.GetAsset<UnityEngine.Object>("Lua/Lua", AssetType.lua);
        am.GetAssetAsync<UnityEngine.Object>("Lua/Lua", AssetType.lua, o => names.Add(o.name));
        am.GetAssetAsync<GameObject>("MAIN/Packed", AssetType.def, o => names.Add(o.name));
        am.GetAssetAsync<GameObject>("GUI/Upd", AssetType.def, o => names.Add(o.name));
        am.GetAssetAsync<Texture>("Texture/t1", AssetType.texture, o => names.Add(o.name));
        // A def bundle outside MAIN/ is not packed in Resources: it loads from the cache.
        am.GetAssetAsync<GameObject>("GUI/Panel", AssetType.def, o => names.Add(o?.name));
        FramesUntil(() => am.loadingCount == 0);
        // Bundles from the cache or an updated path load through WWW on its own thread, so the callbacks come in no fixed order.
        Assert.Equal(new[] { "Global", "Packed", "Panel", "Upd", "t1" }, names.OrderBy(n => n, StringComparer.Ordinal));

        // CheckClearMirror frees a texture bundle's data after its steps and keeps the texture.
        Assert.NotNull(am.GetAssetsAB("Texture/t1"));
        // Three passes free the texture bundle's data while the texture itself stays loadable.
        for (int i = 0; i < 3; i++) am.CheckClearMirror();
        Assert.True(am.GetAssetsAB("Texture/t1") == null);
        Assert.NotNull(am.GetAsset<Texture>("Texture/t1", AssetType.texture));
    }

    [Fact]
    public void SceneBundlesLoadGroupThenLevelAndAreReleasedTogether()
    {
        AssetMgr.useUpdate = true;
        Cache("Scene/map_com/map_com.unity3d", Zip("map_com.txt", "group"));
        Cache("Scene/map_1.unity3d", Zip("map_1.txt", "level"));
        bool done = false;
        // The group bundle map_com loads with the level, and each ends at count 1.
        am.LoadUpdateScene("map_1", null, o => done = true);
        FramesUntil(() => done);
        Assert.True(done);
        Assert.Equal(1, Cite("Scene/map_com/map_com"));
        Assert.Equal(1, Cite("Scene/map_1"));
        // CleanSceneBundle keeps the level; DestroyLastScene then releases both bundles.
        am.CleanSceneBundle();
        Assert.Equal(1, Cite("Scene/map_1"));
        am.DestroyLastScene();
        Assert.Null(Entry("Scene/map_1"));
        Assert.Null(Entry("Scene/map_com/map_com"));

        UnityEngine.Object level = null;
        // The Ex variant calls back before returning, and the level's ToString is the text stored
        // in its bundle.
        am.LoadUpdateSceneEx("map_1", null, o => level = o);
        Assert.Equal("level", level.ToString());
        Assert.Equal("Scene/map_1", am.GetSceneLevel());
        // Destroying by the level and group names leaves the cache empty.
        am.DestroyScene(am.GetSceneLevel(), am.GetSceneLevelGroup());
        Assert.Equal("", am.GetCacheInfo());
    }

    [Fact]
    public void ResourcerPoolsRecycledObjectsAndReleasesThemOnExpiryOrOverflow()
    {
        Res("GUI/Other.prefab", Prefab("Other"));
        // A null parent is allowed; the instance is named after the prefab.
        GameObject box = Resourcer.Get("GUI", "Box", (Transform)null);
        Assert.Equal("Box", box.name);
        // Recycle deactivates the object and pools it, and GetPure hands back the same instance,
        // which holds one count on GUI/Box.
        Resourcer.Recycle(box);
        Assert.False(box.activeInHierarchy);
        Assert.Same(box, Resourcer.GetPure("GUI", "Box"));
        Assert.Equal(1, Cite("GUI/Box"));

        // After the 0.02 s delay and one frame, the object sits in the pool; AddToPool puts it
        // back for the overflow check.
        Resourcer.RecycleDelay(box, 0.02f);
        Frame();
        Assert.Same(box, Resourcer.GetForPool("GUI/Box"));
        Resourcer.AddToPool(box, "GUI/Box");

        // A new pool beyond maxNum clears the oldest one, destroying its objects and releasing their counts.
        Resourcer.maxNum = 1;
        Resourcer.Recycle(Resourcer.Get("GUI", "Other"));
        Frame();
        Assert.False(box);
        Assert.Null(Entry("GUI/Box"));

        // clearCacheTime 0 with a check on every frame, plus the 10 ms sleep, makes the Other pool
        // expire on the next frame.
        Resourcer.clearCacheTime = 0;
        Resourcer.checkCacheFrame = 1;
        Thread.Sleep(10);
        Frame();
        Assert.Null(Entry("GUI/Other"));
        Assert.Null(Resourcer.GetForPool("GUI/Other"));
    }

    [Fact]
    public void ResourcerQueuesLoadsWithinLoadingMaxAndDropsRemovedUids()
    {
        Res("Effect/SkillEffect/Fire.prefab", Prefab("Fire"));
        GameObject parent = new GameObject("parent");
        GameObject fire = null;
        bool removedCalled = false;
        Resourcer.GetAsync("Effect/SkillEffect", "Fire", parent.transform, go => fire = go);
        // GetAsync returns a uid that RemoveAsync later cancels, so its callback never runs and
        // GUI/Box is never loaded.
        int removed = Resourcer.GetAsync("GUI", "Box", go => removedCalled = true);
        Resourcer.RemoveAsync(removed);

        // With loadingMax 0 the queue holds every request, so three frames start no load.
        Resourcer.loadingMax = 0;
        for (int i = 0; i < 3; i++) Frame();
        Assert.Equal(0, am.loadingCount);
        Assert.Null(fire);

        Resourcer.loadingMax = 3;
        FramesUntil(() => fire != null);
        Assert.Same(parent.transform, fire.transform.parent);
        // The test expects an EffectNodeControl on an object loaded from Effect/SkillEffect.
        Assert.NotNull(fire.GetComponent<EffectNodeControl>());
        for (int i = 0; i < 5; i++) Frame();
        Assert.False(removedCalled);
        Assert.Null(Entry("GUI/Box"));
    }

    [Fact]
    public void ResourcerGettersReadEachKindOfAsset()
    {
        Res("Data/hello.txt", "hello");
        Res("Texture/ui.png", "");
        Res("TextureTH/stone.mat", "Diffuse");
        Res("Sound/click.wav", "");
        Res("Animations/Hero/Animation/run.anim", "");
        Res("Ctrl/hero.controller", "");
        Res("Shaders/glow.shader", "");
        Res("Lua/ui/main.lua", "return 1");

        Assert.Equal("hello", Resourcer.GetText("Data", "hello"));
        Assert.Equal(5, Resourcer.GetBytes("Data", "hello").Length);
        Assert.Equal("ui", Resourcer.GetTexture("Texture", "ui").name);
        // The material at TextureTH/stone.mat is fetched as "Texture/stone", and its shader name
        // comes from the file text.
        Assert.Equal("Diffuse", Resourcer.GetMaterial("Texture/stone").shader.name);
        Assert.NotNull(Resourcer.GetAudioClip("Sound/click"));
        // GetAnim("Hero", "run") reads Animations/Hero/Animation/run.
        Assert.Equal("run", Resourcer.GetAnim("Hero", "run", null).name);
        Assert.NotNull(Resourcer.GetController("Ctrl/hero"));
        Assert.NotNull(Resourcer.GetShader("Shaders/glow"));
        // Dots in "ui.main.lua" become folders, so the file read is Lua/ui/main.lua.
        Assert.Equal("return 1", Encoding.UTF8.GetString(Resourcer.GetLua("Lua/", "ui.main.lua")));
        Assert.Equal("Box", Resourcer.Clone(Resourcer.GetPrefab("GUI", "Box"), null).name);
    }

    [Fact]
    public void SplashPanelHelperTakesTheBundleFirstThenMainInResources()
    {
        GameObject cam = new GameObject("cam", typeof(Camera));
        // The UI parent is found by this tag, so GetUI attaches under this camera.
        cam.tag = SplashPanelHelper.UICamera2D;
        Res("MAIN/Alert.prefab", Prefab("Alert"));
        Res("MAIN/tip.txt", "resources tip");

        GameObject ui = SplashPanelHelper.GetUI("MAIN/Alert");
        Assert.Same(cam.transform, ui.transform.parent);
        Assert.NotNull(SplashPanelHelper.GetChildByName<UILabel>(ui, "Child"));
        // GetChildByName matches both the child's name and the component type.
        Assert.Null(SplashPanelHelper.GetChildByName<UIButton>(ui, "Child"));
        Assert.NotNull(SplashPanelHelper.Get("Alert").transform.Find("Child"));

        string bundled = "{ \"name\": \"Alert\", \"children\": [ { \"name\": \"FromBundle\" } ] }";
        // After Init, assets are taken from the bundle first; after Dispose, lookups fall back to
        // MAIN in Resources.
        SplashPanelHelper.Init(AssetBundle.CreateFromMemoryImmediate(Zip("MAIN/Alert.prefab", bundled, "MAIN/tip.txt", "bundle tip")));
        Assert.NotNull(SplashPanelHelper.Get("Alert").transform.Find("FromBundle"));
        Assert.Equal("bundle tip", SplashPanelHelper.GetTextAsset("tip").text);
        Assert.Null(SplashPanelHelper.GetAudio("none"));
        SplashPanelHelper.Dispose();
        Assert.Equal("resources tip", SplashPanelHelper.GetTextAsset("tip").text);

        // The destroy is deferred until the next frame.
        SplashPanelHelper.DestroyUI(ui);
        Frame();
        Assert.False(ui);
    }

    [Fact]
    public void DontDestroyObjectsGcAndClear()
    {
        GameObject keep = new GameObject("keep");
        // Registering a name that is already registered returns false and leaves the first object
        // in place.
        Assert.True(am.RegisterDontDestroyObject("keep", keep));
        Assert.False(am.RegisterDontDestroyObject("keep", new GameObject("other")));
        am.DestroyDontDestroyObject("keep");
        Frame();
        Assert.False(keep);

        // A far-past time lets GC(true) run, and the value changes after the frame.
        am._lastUnloadTime = -10f;
        am.GC(true);
        Frame();
        Assert.NotEqual(-10f, am._lastUnloadTime);

        GameObject kept = new GameObject("kept");
        am.RegisterDontDestroyObject("kept", kept);
        am.GetAsset<GameObject>("GUI/Box", AssetType.def);
        // GUI/Box2 does not exist; Clear still ends the pending load, so loadingCount returns to
        // 0.
        am.GetAssetAsync<GameObject>("GUI/Box2", AssetType.def, null);
        am.Clear();
        Frame();
        Assert.False(kept);
        Assert.Equal("", am.GetCacheInfo());
        Assert.Equal(0, am.loadingCount);
    }
}
