/*
 * Each test here boots the whole player, then drives the Lua bridge that the start leaves behind.
 * The constructor gives every run its own temporary persistent folder and records each Unity log
 * line as "LogType condition". It boots the player and steps frames until Lua's Main reports true,
 * then takes the LuaState that the client built. Tests call Lua either through that state's
 * DoString or through LuaClientMTJ.CallLuaFunction, and they check results or the recorded print
 * lines. Dispose puts the static loader switches back to local mode and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

// Job 9: the Lua bridge (LuaClientMTJ and its loader, DelegateFactory, UIRect_AnchorPointWrap, CameraActiveMgr.AddActives),
// run through the state that the start builds.
public class LuaBridgeTests : IDisposable
{
    /// <summary>
    /// A fresh folder per instance keeps persistent data, such as the Lua bundle written by the
    /// loader test, from reaching another test; Dispose deletes it.
    /// </summary>
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-lua-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Lua print reaches this list as type Log with its arguments joined by tabs, so print('json',
    /// 3) is recorded as "Log json\t3".
    /// </summary>
    readonly List<string> _log = new List<string>();
    readonly LuaState _lua;

    public LuaBridgeTests()
    {
        // Clears loop state left by a previous test before Setup and Boot add their own.
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        // Subscribing before Boot is what lets the boot-time lines, including Main's "true", be
        // captured.
        Application.logMessageReceived += OnLog;
        Player.Boot(true, PlatformDataEnum.thAndRelease, true);
        // Boot does not finish at once, so up to 20 frames are stepped until Main logs true; if it
        // never does, the loop just ends and the first test's Contains check fails.
        for (int i = 0; i < 20 && !_log.Contains("Log Main\ttrue"); i++) PlayerLoop.Step();
        // Read after the frames, so this is the state the start built and ran Global and Main in.
        _lua = LuaClientMTJ.GetLuaState();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        // Both switches are static and the loader test turns update mode on; clearing luaBytes
        // also makes the next bundle read start again.
        Core.AssetMgr.useUpdate = false;
        Core.Utilities.Resourcer.luaBytes = null;
        PlayerLoop.Reset();
        // A recursive delete, so the cache folder and the zip the loader test wrote go with it.
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    void OnLog(string condition, string stackTrace, LogType type) { _log.Add(type + " " + condition); }

    [Fact]
    public void ClientRunsGlobalThenMainCallsByDottedNameAndDisposesTheGame()
    {
        // Set during construction, so this shows that Main ran before any test code.
        Assert.Contains("Log Main\ttrue", _log);
        // Round-trips a table through cjson: n stays 3, list[2] stays 'a', and an empty table
        // encodes as "{}".
        _lua.DoString("local cjson = require 'cjson'; local t = cjson.decode(cjson.encode({n = 3, list = {1, 'a', true}})); print('json', t.n, t.list[2], cjson.encode({}))");
        Assert.Contains("Log json\t3\ta\t{}", _log);

        // The dotted name is resolved to the KeyDown field of the UIHelper table; the Lua results
        // come back as an object array, here a single false.
        Assert.Equal(new object[] { false }, LuaClientMTJ.CallLuaFunction("UIHelper.KeyDown", "Escape"));
        Assert.Contains("Log UIHelper.KeyDown\tEscape", _log);
        // An unknown function gives null, not an exception.
        Assert.Null(LuaClientMTJ.CallLuaFunction("UIHelper.NoSuch"));

        // Destroy runs Lua's DisposeGame and clears Instance, after which even a name that exists
        // returns null.
        LuaClient.Instance.Destroy();
        Assert.Contains("Log DisposeGame", _log);
        Assert.Null(LuaClient.Instance);
        Assert.Null(LuaClientMTJ.CallLuaFunction("DisposeGame"));
    }

    [Fact]
    public void FactoriesRunTheLuaFunctionWithTheArgumentsAndSelfFirst()
    {
        _lua.DoString(@"
            calls = {}
            function sub(a, b) return a - b end
            function record(...) calls[#calls + 1] = table.concat({...}, ',') end
            function name() return 'lua' end
            obj = { limit = 2 }
            function obj.above(self, x) return x > self.limit end
            function fail() error('failed in lua') end
            function getobj() return obj end");
        // The obj table is fetched as a LuaTable so that it can be handed to a factory as self.
        LuaTable self = (LuaTable)LuaClientMTJ.CallLuaFunction("getobj")[0];

        // With a null self and false, the wrapper calls sub(a, b) as is, so cmp(3, 7) is 3 - 7 =
        // -4.
        Comparison<int> cmp = (Comparison<int>)DelegateFactory.System_Comparison_int(_lua.GetFunction("sub"), null, false);
        // With true, self is pushed first: above(3) runs obj.above(obj, 3), which is 3 > 2 and so
        // true, while above(2) is false.
        Predicate<int> above = (Predicate<int>)DelegateFactory.System_Predicate_int(_lua.GetFunction("obj.above"), self, true);
        // The LogType argument reaches Lua as its number, so Warning makes record store
        // "msg,trace,2".
        Application.LogCallback log = (Application.LogCallback)DelegateFactory.UnityEngine_Application_LogCallback(_lua.GetFunction("record"), null, false);
        DG.Tweening.Core.DOGetter<string> getter = (DG.Tweening.Core.DOGetter<string>)DelegateFactory.DG_Tweening_Core_DOGetter_string(_lua.GetFunction("name"), null, false);
        Action fail = (Action)DelegateFactory.System_Action(_lua.GetFunction("fail"), null, false);

        Assert.Equal(-4, cmp(3, 7));
        Assert.True(above(3));
        Assert.False(above(2));
        log("msg", "trace", LogType.Warning);
        Assert.Equal("msg,trace,2", GetCalls()[1]);
        Assert.Equal("lua", getter());
        // A Lua error() surfaces in C# as a LuaException whose message carries the Lua text.
        Assert.Contains("failed in lua", Assert.Throws<LuaException>(() => fail()).Message);
        // A null function still yields a delegate; this one returns the default 0 without calling
        // Lua.
        Assert.Equal(0, ((Comparison<int>)DelegateFactory.System_Comparison_int(null, null, false))(1, 2));
    }

    /// <summary>
    /// Redefines getcalls on each use and returns the global calls table, which is read 1-based.
    /// </summary>
    LuaTable GetCalls()
    {
        _lua.DoString("function getcalls() return calls end");
        return (LuaTable)LuaClientMTJ.CallLuaFunction("getcalls")[0];
    }

    [Fact]
    public void RemoveDelegateTakesOutTheMatchingEntryAndQueuesItsRelease()
    {
        _lua.DoString("function f(x) end function g(x) end t = {} function gett() return t end");
        // f1 and f2 are two separate references to the same Lua function f.
        LuaFunction f1 = _lua.GetFunction("f"), f2 = _lua.GetFunction("f"), g = _lua.GetFunction("g");
        LuaTable self = (LuaTable)LuaClientMTJ.CallLuaFunction("gett")[0];
        Action<int> byF1 = (Action<int>)DelegateFactory.System_Action_int(f1, null, false);
        Action<int> byG = (Action<int>)DelegateFactory.System_Action_int(g, self, true);
        Action<int> plain = x => { };
        // Three handlers in this order; the invocation-list checks below depend on it.
        Action<int> all = byF1 + plain + byG;

        // By function: any reference to the same Lua function matches; the release waits for the next Collect.
        Action<int> rest = (Action<int>)DelegateFactory.RemoveDelegate(all, _lua.GetFunction("f"));
        // A fresh reference to f still matches byF1's wrapper, and the other two keep their order.
        Assert.Equal(new Delegate[] { plain, byG }, rest.GetInvocationList());
        // The reference stays held until Collect; afterwards -1 shows that it was released.
        Assert.True(f1.GetReference() > 0);
        _lua.Collect();
        Assert.Equal(-1, f1.GetReference());
        // Nothing left matches f, so the same delegate comes back unchanged.
        Assert.Same(rest, DelegateFactory.RemoveDelegate(rest, f2));

        // By delegate: the wrapper's function and self are released; a plain handler is removed as C# does.
        rest = (Action<int>)DelegateFactory.RemoveDelegate(rest, byG);
        // Only the plain lambda remains after byG is removed.
        Assert.Equal(new Delegate[] { plain }, rest.GetInvocationList());
        _lua.Collect();
        Assert.Equal(-1, g.GetReference());
        // Removing byG releases both its function and its self table.
        Assert.Equal(-1, self.GetReference());
        // Removing the last handler gives null, as Delegate.Remove does.
        Assert.Null(DelegateFactory.RemoveDelegate(rest, plain));
    }

    [Fact]
    public void AnchorPointWrapWorksFromLua()
    {
        // The widget sits under root so that root's transform can serve as the parent in
        // SetHorizontal and SetVertical.
        GameObject root = new GameObject("root");
        UIWidget widget = new GameObject("widget").AddComponent<UIWidget>();
        widget.transform.parent = root.transform;
        // anchor appends each observed value to r in order, and the asserts read them back as r[1]
        // to r[11].
        _lua.DoString(@"
            function anchor(targetTrf, parentTrf)
                local r, n = {}, 0
                local function add(v) n = n + 1; r[n] = v end
                local ap = UIRect.AnchorPoint.New(0.5)
                add(ap.relative); add(ap.absolute); add(ap.target)
                ap:Set(0.25, 3.6)
                add(ap.relative .. '/' .. ap.absolute)
                ap:SetToNearest(10, -2, 7)
                add(ap.relative .. '/' .. ap.absolute)
                ap:SetToNearest(0, 0.5, 1, 4, 9, -3)
                add(ap.relative .. '/' .. ap.absolute)
                ap.target = targetTrf
                ap.relative = 0
                ap:SetHorizontal(parentTrf, 30)
                add(ap.absolute)
                ap.relative = 1
                ap:SetVertical(parentTrf, 10)
                add(ap.absolute)
                ap.absolute = 7.9
                add(ap.absolute)
                add(ap:GetSides(nil))
                add(ap.target == targetTrf and ap.rect == nil and ap.targetCam == nil)
                return r
            end");
        LuaTable r = (LuaTable)LuaClientMTJ.CallLuaFunction("anchor", widget.transform, root.transform)[0];

        // New(0.5) sets relative to 0.5, leaves absolute at 0 and target at nil.
        Assert.Equal(0.5, r[1]);
        Assert.Equal(0.0, r[2]);
        Assert.Null(r[3]);
        // Set rounds the absolute value: 3.6 becomes 4.
        Assert.Equal("0.25/4", r[4]);
        // From three offsets, SetToNearest keeps the smallest in size, -2, the second one, and
        // takes relative 0.5; the six-argument form pairs 0, 0.5, 1 with 4, 9, -3 and keeps -3
        // with relative 1.
        Assert.Equal("0.5/-2", r[5]);
        Assert.Equal("1.0/-3", r[6]);
        // SetHorizontal with relative 0 and SetVertical with relative 1 recompute absolute from
        // the target and parent, giving 80 and -40 for this widget under root.
        Assert.Equal(80.0, r[7]);
        Assert.Equal(-40.0, r[8]);
        // Assigning 7.9 straight to absolute stores 7, unlike Set, which rounded 3.6 up.
        Assert.Equal(7.0, r[9]);
        // GetSides(nil) returns a Vector3 array equal to calling it on the widget from C#.
        Assert.Equal(widget.GetSides(null), (Vector3[])r[10]);
        // The target set from Lua is kept, while rect and targetCam stay nil.
        Assert.Equal(true, r[11]);
    }

    [Fact]
    public void WrongArgumentsToTheWrapRaiseLuaErrorsThatPcallCatches()
    {
        // Every case runs under pcall and prints its index, ok and error, so each bad call must
        // raise a Lua error rather than throw through the state.
        _lua.DoString(@"
            local ap = UIRect.AnchorPoint.New()
            local cases = {
                function() return UIRect.AnchorPoint.New('x') end,
                function() return UIRect.AnchorPoint.New(1, 2) end,
                function() ap:Set('a', 1) end,
                function() ap:Set(1) end,
                function() ap:SetToNearest(1, 2) end,
                function() ap:SetHorizontal(1, 2) end,
                function() ap:SetVertical(nil) end,
                function() ap:GetSides(ap) end,
                function() ap.target = 5 end,
                function() ap.relative = 'x' end,
                function() ap.nosuch = 1 end,
                function() UIRect.AnchorPoint.Set(nil, 1, 2) end,
            }
            for i, f in ipairs(cases) do
                local ok, err = pcall(f)
                print('case', i, ok, err)
            end
            print('after', ap.relative, ap.absolute)");

        // All 12 cases failed.
        for (int i = 1; i <= 12; i++) Assert.Contains(_log, l => l.StartsWith("Log case\t" + i + "\tfalse\t"));
        Assert.Contains("Log case\t1\tfalse\tinvalid arguments to ctor method: UIRect.AnchorPoint.New", _log);
        // In a colon call self is argument #1, so the bad transform is reported as #2.
        Assert.Contains(_log, l => l.StartsWith("Log case\t6\tfalse\t") && l.EndsWith("bad argument #2 (UnityEngine.Transform expected, got number)"));
        // None of the failed calls changed ap: New() left relative 0.0 and absolute 0.
        Assert.Contains("Log after\t0.0\t0", _log);
    }

    [Fact]
    public void LoaderMapsNamesToLuaAssetsInBothModes()
    {
        // The loader is also registered as the LuaFileUtils singleton.
        LuaFileUtils loader = LuaLoadFileMTJ.Instance;
        byte[] global = File.ReadAllBytes(Path.Combine(Application.dataPath, "Resources", "Lua", "Common", "Global.lua"));
        Assert.Same(loader, LuaFileUtils.Instance);
        // With updates off, a slash path, a dotted module name and a name without an extension all
        // map to the same file under Resources/Lua.
        Assert.Equal(global, loader.ReadFile("Common/Global.lua"));
        Assert.Equal(global, loader.ReadFile("Common.Global"));
        Assert.Equal(global, loader.ReadFile("Common/Global"));

        // With updates on, the scripts come from the Lua bundle, by file name whatever the case and folder.
        string dir = Path.Combine(Application.persistentDataPath, "cache", "Lua");
        // The bundle is a zip named Lua.unity3d under cache/Lua in the persistent folder.
        Directory.CreateDirectory(dir);
        using (ZipArchive zip = ZipFile.Open(Path.Combine(dir, "Lua.unity3d"), ZipArchiveMode.Create))
        {
            using (StreamWriter w = new StreamWriter(zip.CreateEntry("ui/Panel.lua").Open())) w.Write("return 'panel'");
        }
        // Clearing luaBytes makes the next ReadFile load the new bundle.
        Core.AssetMgr.useUpdate = true;
        Core.Utilities.Resourcer.luaBytes = null;
        // Lower case and a dotted folder both find ui/Panel.lua.
        Assert.Equal("return 'panel'", Encoding.UTF8.GetString(loader.ReadFile("ui/panel.lua")));
        Assert.Equal("return 'panel'", Encoding.UTF8.GetString(loader.ReadFile("ui.Panel.lua")));
        // A name missing from the bundle gives null.
        Assert.Null(loader.ReadFile("ui/Missing.lua"));
        // require goes through the same loader; the parentheses keep only the first return value.
        _lua.DoString("print('required', (require('ui.Panel')))");
        Assert.Contains("Log required\tpanel", _log);
    }

    [Fact]
    public void AddActivesTakesTheObjectsOfALuaTable()
    {
        GameObject a = new GameObject("a"), b = new GameObject("b");
        _lua.DoString("function pair(x, y) return { x, y } end");
        // The Lua table {a, b} comes back to C# as a LuaTable with a count of 2.
        LuaTable t = (LuaTable)LuaClientMTJ.CallLuaFunction("pair", a, b)[0];
        try
        {
            Core.CameraActiveMgr.AddActives(t, 2, false);
            // Adding the same objects again logs an error for each one already there; the check
            // looks for b's.
            Core.CameraActiveMgr.AddActives(t, 2, false);
            Assert.Contains(_log, l => l == "Error AddActives Exists, go=" + b);
        }
        finally
        {
            // The manager is static, so both objects are taken out even when the asserts fail.
            Core.CameraActiveMgr.RemoveActive(a);
            Core.CameraActiveMgr.RemoveActive(b);
        }
    }
}
