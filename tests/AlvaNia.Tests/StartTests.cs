/*
 * Checks the start on local assets: that Boot runs the Lua main, and that the parts it relies on
 * behave as the game expects. These parts are Timer and TickManager, Engine's error log and tick,
 * and SDKFactory's default choice. Every test gets a fresh player loop and its own persistent
 * folder, and Application log messages are gathered into _log for the boot checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlvaNia.Utils;
using UnityEngine;
using Xunit;

// Job 1: the start on local assets, and the rules it rests on.
public class StartTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-start-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _log = new List<string>();

    public StartTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    void OnLog(string condition, string stackTrace, LogType type) { _log.Add(type + " " + condition); }

    [Fact]
    public void BootRunsLuaMainWithTheDebugFlag()
    {
        // Lua main logs its line with the flag, false here, and the loop gets up to five frames to
        // reach it.
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        for (int i = 0; i < 5 && !_log.Contains("Log Main\tfalse"); i++) PlayerLoop.Step();

        Assert.Contains("Log Main\tfalse", _log);
        Assert.NotNull(Engine.instance.GetComponent<LuaClientMTJ>());
        // On the Linux player the base SDKParent is used, and no loading panel is left once boot
        // is done.
        Assert.IsType<SDKParent>(SDKHelper.instance.sdkParent);
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<LoadingPanel>());
        Assert.DoesNotContain(_log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void TimerCallsEachFrameUntilInvalidAndTickManagerSkipsUnregistered()
    {
        List<float> calls = new List<float>();
        // TickManager is updated directly with dt 0.1. The zero-delay timer runs on every update
        // with that dt. The 0.25 timer with count 2 fires once within the first three updates and
        // once more within the next six, then drops out of the register.
        Timer everyFrame = new Timer(0f, 0);
        everyFrame.timerHandler = calls.Add;
        Timer delayed = new Timer(0.25f, 2);
        int delayedCalls = 0;
        delayed.timerHandler = dt => delayedCalls++;

        for (int i = 0; i < 3; i++) TickManager.GetIns().Update(0.1f);
        Assert.Equal(new[] { 0.1f, 0.1f, 0.1f }, calls);
        Assert.Equal(1, delayedCalls);

        // Once invalid, the every-frame timer gets no more calls and leaves the register.
        everyFrame.isValid = false;
        for (int i = 0; i < 6; i++) TickManager.GetIns().Update(0.1f);
        Assert.Equal(3, calls.Count);
        Assert.False(TickManager.GetIns().IsRegister(everyFrame));
        Assert.Equal(2, delayedCalls);
        Assert.False(TickManager.GetIns().IsRegister(delayed));
    }

    [Fact]
    public void EngineCollectsErrorsAndDrivesTicksEachFrame()
    {
        Engine engine = new GameObject("Engine").AddComponent<Engine>();
        List<string> raised = new List<string>();
        Engine.LogCallBack onLog = raised.Add;
        // The callback and timer are static hooks, so the finally removes them even if a step
        // throws.
        Engine.logCallBack += onLog;
        int ticks = 0;
        Timer timer = new Timer(0f, 0);
        timer.timerHandler = dt => ticks++;
        try
        {
            Debug.Log("plain line");
            Debug.LogError("broken asset");
            PlayerLoop.Step();
            PlayerLoop.Step();
        }
        finally { Engine.logCallBack -= onLog; timer.isValid = false; }

        // Only the error reaches the collected log and logCallBack. Two frames give two ticks, so
        // Engine drives TickManager once per frame.
        Assert.Contains("broken asset", engine.GetLogError());
        Assert.DoesNotContain("plain line", engine.GetLogError());
        Assert.Single(raised);
        Assert.Equal(2, ticks);
    }

    [Fact]
    public void SdkFactoryGivesTheBaseParentUnlessAnSdkRunsOnADevice()
    {
        GameObject main = new GameObject("Main");
        main.AddComponent<GameConfig>();
        // Off device the base parent is returned. On Android the tag picks the helper, even an iOS
        // tag, and useSdk off gives the base parent again. The platform and the flag are put back
        // at the end.
        Assert.IsType<SDKParent>(SDKFactory.CreateSDKHelp(PlatformDataEnum.vnAndRelease, new GameObject("a")));

        Application.platform = RuntimePlatform.Android;
        Assert.IsType<VNSDKHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.vnAndRelease, new GameObject("b")));
        Assert.IsType<DorleVexIOSHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.dorleVexIOSRelease, new GameObject("c")));

        GameConfig.instance.useSdk = false;
        Assert.IsType<SDKParent>(SDKFactory.CreateSDKHelp(PlatformDataEnum.vnAndRelease, new GameObject("d")));
        GameConfig.instance.useSdk = true;
        Application.platform = RuntimePlatform.LinuxPlayer;
    }
}
