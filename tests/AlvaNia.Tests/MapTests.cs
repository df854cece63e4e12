/*
 * Tests the MapTerrain singleton against the 1001 terrain data, then the scene change and the
 * scene loader. Before each test the constructor resets the loop, turns update mode off, sets the
 * current map to 1001 and loads its terrain, obstacles and safety area, in that order. FindPath
 * answers are strings of "x,0,z" triplets in hundredths of a unit, without the start and with ""
 * for no path. The scene tests boot the player and wait by stepping frames. One connects to an
 * in-process GameServer; the others watch SceneLoader's progress values in local and update mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlvaNia.Events;
using AlvaNia.Scene;
using UnityEngine;
using Xunit;

// Jobs 7 and 8: the map of Resources/Terrains/1001 (a wall across row 2 with a gap at columns 6 and 7,
// which obstacle 1 covers) and the scene change.
public class MapTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-map-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The same singleton for every test, reloaded by each constructor.
    /// </summary>
    readonly MapTerrain _terrain = MapTerrain.GetInstance();
    /// <summary>
    /// Cell centres: (0,0) lies below the wall on row 2, and (0,4) lies behind it.
    /// </summary>
    static readonly Vector3 RowZero = new Vector3(0.5f, 0, 0.5f);
    static readonly Vector3 BehindWall = new Vector3(0.5f, 0, 4.5f);

    public MapTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        Core.AssetMgr.useUpdate = false;
        Core.VersionMgr.instance.InitAppSplitLoaded();
        // Set before InitTerrain, which loads map 1001.
        SceneManager.GetIns().curMapSceneId = "1001";
        _terrain.InitTerrain("1001");
        _terrain.InitObstacle();
        _terrain.InitSafetyArea();
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    [Fact]
    public void FindPathGoesThroughTheGapUntilTheObstacleOpens()
    {
        string path = _terrain.FindPath(RowZero, BehindWall);
        string[] numbers = path.Split(',');
        // Each point takes three numbers.
        Assert.Equal(0, numbers.Length % 3);
        // The last point is the end: 0.5, 4.5 becomes 50,0,450.
        Assert.Equal("50,0,450", string.Join(",", numbers, numbers.Length - 3, 3));
        // The path runs through the centre of gap cell (6,2).
        Assert.Contains("650,0,250", path);
        // The straight line from beside the wall's end cuts its last cell (2,5): the path turns in the gap.
        Vector3 wallEnd = new Vector3(5.5f, 0, 1.5f);
        string corner = _terrain.FindPath(wallEnd, new Vector3(6.5f, 0, 3.5f));
        // One turn at the gap centre, then the end.
        Assert.Equal("650,0,250,650,0,350", corner);
        AssertNoLegCrossesABlockedCell(RowZero, path);
        AssertNoLegCrossesABlockedCell(wallEnd, corner);

        // Closing obstacle 1 fills the gap, so no path is found and FindPath gives "".
        _terrain.ChangeObstacleState(1, true);
        Assert.Equal("", _terrain.FindPath(RowZero, BehindWall));
        // The gap cell itself is now blocked.
        Assert.False(_terrain.IsWalkable(new Vector3(6.5f, 0, 2.5f)));
        _terrain.ChangeObstacleState(1, false);
        // Reopening gives back exactly the same path.
        Assert.Equal(path, _terrain.FindPath(RowZero, BehindWall));
    }

    // Samples each leg of a FindPath answer ("x,0,z" in hundredths) off the cell corners, which a leg may touch.
    void AssertNoLegCrossesABlockedCell(Vector3 from, string path)
    {
        // Each triplet is x, 0, z in hundredths.
        string[] n = path.Split(',');
        for (int i = 0; i < n.Length; i += 3)
        {
            // Back to world units: 650 becomes 6.5.
            Vector3 to = new Vector3(int.Parse(n[i]) / 100f, 0, int.Parse(n[i + 2]) / 100f);
            // 200 samples per leg at fractions (s + 0.37) / 200, from 0.00185 to 0.99685, so
            // neither end is sampled and no sample falls on a grid line.
            for (int s = 0; s < 200; s++) Assert.True(_terrain.IsWalkable(Vector3.Lerp(from, to, (s + 0.37f) / 200)), from + " -> " + to);
            // The next leg starts where this one ended.
            from = to;
        }
    }

    [Fact]
    public void FindPathSnapsABlockedEndAndSkipsTheSameCellAndAStraightLine()
    {
        // The end (0.5, 2.2) lies in the wall, so it is moved to the open cell (0.5, 1.5), which
        // is reached in a straight line.
        Assert.Equal("50,0,150", _terrain.FindPath(RowZero, new Vector3(0.5f, 0, 2.2f)));
        // An end in the start's own cell gives no path.
        Assert.Equal("", _terrain.FindPath(RowZero, new Vector3(0.9f, 0, 0.1f)));
        // A clear straight line gives just the end point.
        Assert.Equal("750,0,150", _terrain.FindPath(RowZero, new Vector3(7.5f, 0, 1.5f)));
    }

    [Fact]
    public void AreasSafetyAndWalkQueriesFollowTheCells()
    {
        // The area id comes from the point's cell: 1 below the wall, 2 behind it, 0 off the map.
        Assert.Equal(1, _terrain.GetPointAreaId(RowZero));
        Assert.Equal(2, _terrain.GetPointAreaId(BehindWall));
        Assert.Equal(0, _terrain.GetPointAreaId(new Vector3(-1, 0, 0)));
        Assert.True(_terrain.IsInSafetyArea(RowZero));
        Assert.False(_terrain.IsInSafetyArea(BehindWall));

        // True at (3.5, 4.5) behind the wall, false at (3.5, 1.5) just below it.
        Assert.True(_terrain.IsWalkRound(new Vector3(3.5f, 0, 4.5f)));
        Assert.False(_terrain.IsWalkRound(new Vector3(3.5f, 0, 1.5f)));
        // A target in the same cell can be walked to; one across the wall cannot.
        Assert.True(_terrain.CanWalkTo(RowZero, new Vector3(0.9f, 0, 0.1f)));
        Assert.False(_terrain.CanWalkTo(RowZero, BehindWall));

        // Angle 0 goes along +z and stops at the last open cell before the wall, (0.5, 1.5), even
        // though 10 was asked; angle 90 goes along +x for 3.
        Assert.Equal(new Vector3(0.5f, 0, 1.5f), _terrain.GetWalkPoint(RowZero, 0, 10));
        // Compared with ==, which Unity makes approximate for Vector3, instead of Equal.
        Assert.True(new Vector3(3.5f, 0, 0.5f) == _terrain.GetWalkPoint(RowZero, 90, 3));
        // The result here is an offset of 0.5 along z, not a point.
        Assert.Equal(new Vector3(0, 0, 0.5f), _terrain.GetOffsetEnable(new Vector3(0.5f, 0, 1.2f), 0, 2));
        // Moving along x is open, so angle 90 is kept; along z the wall is within 1.5, so another
        // angle between 15 and 90 is returned.
        Assert.Equal(90, _terrain.GetCanMoveAngel(new Vector3(0.5f, 0, 1.5f), 90, 1));
        int angle = _terrain.GetCanMoveAngel(new Vector3(0.5f, 0, 1.5f), 0, 1.5f);
        Assert.InRange(angle, 15, 90);
        Assert.Equal(new Vector3(1, 2, 3), MapTerrain.SampleTerrainPosition(new Vector3(1, 2, 3)));
    }

    [Fact]
    public void MapDebugSwitchesTheObstacleFromItsButton()
    {
        // The obstacle drawn is a separate MapObstacle built from the raw 1001_obstacle bytes.
        MapDebug.DrawGrid(_terrain.grid, new MapObstacle().Init(_terrain.grid, Core.Utilities.Resourcer.GetBytes("Terrains", "1001_obstacle")));
        MapDebug.DrawLine(new List<Vector2> { new Vector2(0.5f, 0.5f), new Vector2(4.5f, 0.5f) });
        // The tester keeps the line's points; paths[1] is the second.
        Assert.Equal(new Vector3(0.5f, 0, 4.5f), MapDebug.tester.paths[1]);

        // The first button closes the gap and the second opens it, as the FindPath results show;
        // each click takes effect on the next frame.
        GUI.Click("开障碍");
        PlayerLoop.Step();
        Assert.Equal("", _terrain.FindPath(RowZero, BehindWall));
        GUI.Click("关障碍");
        PlayerLoop.Step();
        Assert.NotEqual("", _terrain.FindPath(RowZero, BehindWall));
    }

    [Fact]
    public void GotoSceneAsksTheServerThenLoadsTerrainAndLevelAndCallsBackOnce()
    {
        // Port 0 lets the system choose a free port, read back through server.port.
        GameServer server = new GameServer(0);
        server.Start();
        try
        {
            Player.Boot(true, PlatformDataEnum.thAndRelease, false);
            PlayerLoop.Step();
            TcpGameClientForLua.Init(0);
            TcpGameClientForLua.Connect("127.0.0.1", server.port);
            // Up to 500 frames, with 10 ms sleeps, while the connect completes.
            for (int i = 0; i < 500 && !TcpGameClientForLua.IsConnected(); i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(10); }
            SceneManager.GetIns().InitGameScene();
            List<string> calls = new List<string>();
            List<float> progress = new List<float>();
            // before runs as the change starts; after records the level name once loading ends;
            // progress collects every value of the bar.
            SceneManager.GetIns().GotoScene("7", null, "1001", () => calls.Add("before"), () => calls.Add("after " + Application.loadedLevelName), progress.Add);
            // Frames continue until both callbacks have run.
            for (int i = 0; i < 3000 && calls.Count < 2; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(2); }

            Assert.Equal(new[] { "before", "after 1001" }, calls);
            // Map 1001's terrain is loaded again during the change.
            Assert.Equal(1, _terrain.GetPointAreaId(RowZero));
            Assert.Equal(1f, progress[progress.Count - 1]);
            Assert.True(progress.TrueForAll(p => p > 0 && p <= 1));
        }
        finally
        {
            // Removes SceneManager's handler by its method name, so the static client does not
            // call it in later tests.
            TcpGameClientForLua.RemoveDataPacketListener(0x0302, (EventDispatcher.OnEventHandler)Delegate.CreateDelegate(typeof(EventDispatcher.OnEventHandler), SceneManager.GetIns(), "Cmd0x0302Handler"));
            TcpGameClientForLua.Clear();
            server.Stop();
        }
    }

    [Fact]
    public void SceneLoaderOldProgressTypeCountsEachPercent()
    {
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        PlayerLoop.Step();
        List<float> progress = new List<float>();
        int calls = 0;
        // The old progress type reports one value per percent, so 100 values end at 1.
        SceneLoader.SetProgressType(false);
        SceneLoader.instance.GotoScene("1001", () => calls++, progress.Add);
        // A Loading level is loaded at once, before the target.
        Assert.Equal("Loading", Application.loadedLevelName);
        for (int i = 0; i < 200; i++) PlayerLoop.Step();
        // Switched back for the other tests.
        SceneLoader.SetProgressType(true);

        Assert.Equal(1, calls);
        Assert.Equal("1001", Application.loadedLevelName);
        Assert.Equal(100, progress.Count);
        Assert.Equal(1f, progress[99]);

        // GotoSceneEx calls back on the frame after the level; a callback that starts another load keeps that load's own.
        SceneLoader.instance.GotoSceneEx("1002", () => SceneLoader.instance.GotoScene("1001", () => calls++, null));
        // The outer callback has not run yet, and the load it starts has a callback of its own.
        Assert.Equal(1, calls);
        for (int i = 0; i < 200; i++) PlayerLoop.Step();
        Assert.Equal(2, calls);

        // GameConfig.Awake turns useLight off; with it on, the light comes from Prefabs/Others and switches.
        GameConfig.instance.useLight = true;
        SceneLoader.instance.SetLightActive(true);
        Light light = UnityEngine.Object.FindObjectOfType<Light>();
        Assert.Equal(LightType.Directional, light.type);
        SceneLoader.instance.SetLightActive(false);
        Assert.False(light.gameObject.activeSelf);
        SceneLoader.instance.SetLightActive(true);
        Assert.True(light.gameObject.activeSelf);
    }

    [Fact]
    public void SceneLoaderInUpdateModeGivesTheBundleTheFirstHalfOfTheBar()
    {
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        PlayerLoop.Step();
        // Files for the common bundle and the map bundle are written where update mode looks for
        // them.
        foreach (string bundle in new[] { "Scene/map_com/map_com", "Scene/map_1" })
        {
            string path = Path.Combine(_persistent, "cache", bundle + ".unity3d");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "scene");
        }
        // Both switches put the loader in bundle mode; they are reset at the end.
        GameConfig.instance.useLocalAssets = false;
        Core.AssetMgr.useUpdate = true;
        List<float> progress = new List<float>();
        int calls = 0;
        SceneLoader.instance.GotoScene("map_1", () => calls++, progress.Add);
        for (int i = 0; i < 3000 && calls == 0; i++) { PlayerLoop.Step(); System.Threading.Thread.Sleep(2); }

        Assert.Equal(1, calls);
        Assert.Equal("map_1", Application.loadedLevelName);
        // The first value above 0.5 marks the start of the level load; everything before it
        // belongs to the bundle phase.
        int level = progress.FindIndex(p => p > 0.5f);
        Assert.True(level > 0 && progress.GetRange(0, level).TrueForAll(p => p <= 0.5f));
        // Half the bar plus 1% of the other half: 0.5 + 0.01 × 0.5 = 0.505.
        Assert.Equal(0.505f, progress[level], 3);
        Assert.Equal(1f, progress[progress.Count - 1]);
        GameConfig.instance.useLocalAssets = true;
        Core.AssetMgr.useUpdate = false;
    }

    [Fact]
    public void SceneInfoGetManagerListsTheMountPointsAsALuaTable()
    {
        SceneInfoGetManager info = new SceneInfoGetManager();
        // Without a MounLans object, the answer is a Lua chunk returning nil.
        Assert.Equal("return nil;", info.GetMountLangInfos());
        GameObject mounts = new GameObject("MounLans");
        for (int i = 1; i <= 2; i++)
        {
            GameObject point = new GameObject("p" + i);
            point.transform.parent = mounts.transform;
            point.transform.position = new Vector3(i, 0, 2 * i);
            MonutLangInfo mount = point.AddComponent<MonutLangInfo>();
            mount.trigger_radius = 1.5f;
            mount.mount_id = 10 + i;
        }

        // One entry per child in order, with its position and fields, as a Lua table literal.
        Assert.Equal("return {[1]={x=1,y=0,z=2,trigger_radius=1.5,mount_id=11},[2]={x=2,y=0,z=4,trigger_radius=1.5,mount_id=12},};", info.GetMountLangInfos());
        Assert.Equal(" return {[1]='a',[2]='b',};", info.StringToArray("ab"));
        // Quote and backslash are escaped in the Lua strings.
        Assert.Equal(" return {[1]='\\'',[2]='\\\\',};", info.StringToArray("'\\"));
        // Each character is followed by a newline.
        Assert.Equal("a\nb\n", info.StringTonString("ab"));
    }
}
