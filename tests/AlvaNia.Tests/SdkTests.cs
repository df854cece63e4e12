/*
 * Boots the game on a chosen platform and tag and checks several pieces: the SDK helper that
 * SDKFactory picks, the login, pay, device and message callbacks that SDKHelper relays from the
 * Android activity and the iOS native side, the exit panel opened by Escape, and the Android and
 * iOS log helpers. Boot runs setup, boots with the tag and steps frames until the Lua main has
 * logged, then hands back SDKHelper.instance. Logs reach _log through
 * Application.logMessageReceived, and several tests search it for lines or exceptions. Static
 * state is reset around each test, including the exit-panel flag, quitting, input, platform and
 * reachability.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AlvaNia.Utils;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Job 10: the platform SDK (SDKHelper, SDKFactory, the helpers over the Android activity and iOS native stand-ins), the exit panel
// and the Escape key, and the logs.
public class SdkTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-sdk-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _log = new List<string>();

    public SdkTests()
    {
        PlayerLoop.Reset();
        // showExitPanel is static and would otherwise carry over between tests.
        SDKHelper.showExitPanel = false;
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        Engine.isQuitting = false; // a quit in the test ends this game, not the next test's
        // SDKHelper's Escape timer lives in the static TickManager: stop it with the helper.
        if (SDKHelper.instance)
        {
            Timer timer = (Timer)typeof(SDKHelper).GetField("_timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SDKHelper.instance);
            if (timer != null) timer.isValid = false;
        }
        PlayerLoop.Reset();
        Input.ResetInput();
        Application.platform = RuntimePlatform.LinuxPlayer;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    void OnLog(string condition, string stackTrace, LogType type) { _log.Add(type + " " + condition); }

    /// <summary>
    /// Waits up to ten frames for the Lua main line and fails the test if it never comes.
    /// </summary>
    SDKHelper Boot(RuntimePlatform platform, PlatformDataEnum tag)
    {
        Player.Setup(Player.FindDataFolder(), _persistent, platform);
        Player.Boot(true, tag, false);
        for (int i = 0; i < 10 && !_log.Contains("Log Main\tfalse"); i++) PlayerLoop.Step();
        Assert.Contains("Log Main\tfalse", _log);
        PlayerLoop.Step(); // the SDK helper that SDKHelper.Start added starts a frame later
        return SDKHelper.instance;
    }

    /// <summary>
    /// Press and release fall in separate frames, so every call is a fresh key-down.
    /// </summary>
    static void Escape()
    {
        Input.PressKey(KeyCode.Escape);
        PlayerLoop.Step();
        Input.ReleaseKey(KeyCode.Escape);
        PlayerLoop.Step();
    }

    [Fact]
    public void AndroidPlayerSignsInPurchaseComesBackUnpaidAndEscapeOpensThenClosesTheExitPanel()
    {
        SDKHelper sdk = Boot(RuntimePlatform.Android, PlatformDataEnum.thAndRelease);
        Assert.IsType<THSDKHelper>(sdk.sdkParent);

        int logins = 0, fails = 0;
        sdk.SetLoginHandler(() => logins++, () => fails++);
        // Login answers at once through the handler, and the user name comes back as the machine's
        // user name.
        sdk.AutoLogin();
        Assert.Equal(1, logins);
        Assert.Equal(0, fails);
        Assert.Equal(Environment.UserName, sdk.GetUserName());
        Assert.NotEqual(0, sdk.GetUserId());
        Assert.NotEmpty(sdk.GetSDKToken());

        List<string> paid = new List<string>();
        // The activity refuses payment until its paid flag is set; each Pay here calls one of the
        // two callbacks.
        sdk.Pay("item=1", () => paid.Add("success"), () => paid.Add("fail"));
        Assert.Equal(new[] { "fail" }, paid);
        AndroidActivity.current.paid = true;
        sdk.Pay("item=1", () => paid.Add("success"), () => paid.Add("fail"));
        Assert.Equal(new[] { "fail", "success" }, paid);

        // The first Escape reaches the Lua side as key code 27 and opens ExitPanel under
        // uiLayer2D. A second one closes it and clears the flag.
        Escape();
        Assert.Contains("Log UIHelper.KeyDown\t27", _log);
        ExitPanel panel = Object.FindObjectOfType<ExitPanel>();
        Assert.NotNull(panel);
        Assert.Same(Scene.instance.uiLayer2D, panel.transform.parent);
        Assert.True(SDKHelper.showExitPanel);
        Escape();
        Assert.Null(Object.FindObjectOfType<ExitPanel>());
        Assert.False(SDKHelper.showExitPanel);
        Assert.DoesNotContain(_log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void OnMessageDispatchesEachMessageAndSwitchWithoutConnectionRestartsTheGame()
    {
        // On the Linux player Pay succeeds at once, so "paid" is recorded before any message.
        SDKHelper sdk = Boot(RuntimePlatform.LinuxPlayer, PlatformDataEnum.thAndRelease);
        List<string> got = new List<string>();
        sdk.SetLoginHandler(() => got.Add("login"), () => got.Add("loginFail"));
        sdk.SetMoblieHandler(() => got.Add("electricity"), () => got.Add("wifi"));
        sdk.Pay("item=1", () => got.Add("paid"), () => got.Add("payFail"));
        // Each known message calls its handler, while loginOut, unknown text and an empty string
        // call none. wifiChangeStrength goes to the second SetMoblieHandler callback and
        // electricityChangeStrength to the first.
        foreach (string m in new[] { "loginSuccess::7", "loginFail", "wifiChangeStrength", "electricityChangeStrength", "loginOut", "other", "" })
            sdk.OnMessage(m);
        Assert.Equal(new[] { "paid", "login", "loginFail", "wifi", "electricity" }, got);

        // The switch-account message runs the switch callback once and disposes the game. A frame
        // later the Lua main logs again, so the game has restarted.
        sdk.SwitchLogin(() => got.Add("switched"));
        sdk.OnMessage("onSwitchAccount");
        Assert.Single(got.FindAll(g => g == "switched"));
        Assert.Contains("Log DisposeGame", _log);
        PlayerLoop.Step();
        Assert.Equal(2, _log.FindAll(l => l == "Log Main\tfalse").Count);

        Assert.False(PlayerLoop.quitRequested);
        sdk.OnMessage("exit");
        Assert.True(PlayerLoop.quitRequested);
    }

    [Fact]
    public void SdkFactoryPicksTheHelperOfEachTagOnItsDevice()
    {
        // GameConfig.instance must exist before the factory runs, as the factory consults it.
        new GameObject("Main").AddComponent<GameConfig>();
        Application.platform = RuntimePlatform.Android;
        // On Android each release tag maps to its own helper class; on the iPhone player the
        // dorleVex iOS tag gives DorleVexIOSHelper.
        Assert.IsType<THSDKHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.thAndRelease, new GameObject("a")));
        Assert.IsType<DorleVexSDKHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.dorleVexAndRelease, new GameObject("b")));
        Assert.IsType<DrataZoSDKHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.drataZoAndRelease, new GameObject("c")));
        Assert.IsType<IxdevikSDKHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.ixdevikAndRelease, new GameObject("d")));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.IsType<DorleVexIOSHelper>(SDKFactory.CreateSDKHelp(PlatformDataEnum.dorleVexIOSRelease, new GameObject("e")));
    }

    [Fact]
    public void ExitPanelCancelLetsEscapeOpenItAgainOkExitsAndRegisterBtnReplacesTheHandlers()
    {
        Boot(RuntimePlatform.Android, PlatformDataEnum.thAndRelease);
        Escape();
        ExitPanel panel = Object.FindObjectOfType<ExitPanel>();
        panel.SetTitle("t");
        panel.SetDesc("d");
        Assert.Equal("t", panel.txtTitle.text);
        Assert.Equal("d", panel.txtDesc.text);
        // Cancel closes the panel. The destroy only shows a frame later, when the destroyed panel
        // compares as false.
        panel.btnCancle.SendMessage("OnClick");
        PlayerLoop.Step();
        Assert.False(panel);
        Assert.False(SDKHelper.showExitPanel);

        Escape();
        panel = Object.FindObjectOfType<ExitPanel>();
        Assert.NotNull(panel);
        List<string> got = new List<string>();
        // RegisterBtn replaces the default handlers, so OK and Cancel now only record; the panel
        // neither quits nor closes.
        panel.RegisterBtn(go => got.Add("ok"), go => got.Add("cancel"));
        panel.btnOk.SendMessage("OnClick");
        panel.btnCancle.SendMessage("OnClick");
        Assert.Equal(new[] { "ok", "cancel" }, got);
        Assert.False(PlayerLoop.quitRequested);

        // The panel is still open, so the first Escape closes it. The second opens a fresh one
        // whose OK quits through the default handler.
        Escape();
        Escape();
        Object.FindObjectOfType<ExitPanel>().btnOk.SendMessage("OnClick");
        Assert.True(PlayerLoop.quitRequested);
        Assert.DoesNotContain(_log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void EscapeOnDorleVexExitsThroughTheSdkWithoutAPanel()
    {
        // With the dorleVex tag Escape quits through the SDK at once: no panel appears and no
        // KeyDown line goes to the Lua side.
        Boot(RuntimePlatform.Android, PlatformDataEnum.dorleVexAndRelease);
        Escape();
        Assert.True(PlayerLoop.quitRequested);
        Assert.Null(Object.FindObjectOfType<ExitPanel>());
        Assert.DoesNotContain("Log UIHelper.KeyDown\t27", _log);
    }

    [Fact]
    public void DeviceChangesReachTheHandlersAndSignalStrengthFollowsReachability()
    {
        SDKHelper sdk = Boot(RuntimePlatform.Android, PlatformDataEnum.thAndRelease);
        List<string> got = new List<string>();
        sdk.SetMoblieHandler(() => got.Add("electricity " + sdk.GetElectricityStrength()), () => got.Add("wifi " + sdk.GetWifiStrength()));
        // The activity calls the mobile handlers as the values change, and the getters already
        // return the new values inside the callback.
        AndroidActivity.current.SetElectricityStrength(35);
        AndroidActivity.current.SetWifiStrength(2);
        Assert.Equal(new[] { "electricity 35", "wifi 2" }, got);

        // Over LAN, and over carrier data until the activity reports a carrier value, the signal
        // is -1. OnSignalStrengthsChanged does not read its argument, since a non-number still
        // yields 3. With no network the signal is 0.
        Assert.Equal(-1f, sdk.GetSignalStrength());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.Equal(-1f, sdk.GetSignalStrength());
        AndroidActivity.current.SetCarrierSignal(3);
        sdk.OnSignalStrengthsChanged("not a number");
        Assert.Equal(3f, sdk.GetSignalStrength());
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal(0f, sdk.GetSignalStrength());
    }

    [Fact]
    public void IPhonePlayerHelperStartsAndReadsBatteryAndSignalFromTheNativeSide()
    {
        SDKHelper sdk = Boot(RuntimePlatform.IPhonePlayer, PlatformDataEnum.dorleVexIOSRelease);
        Assert.IsType<DorleVexIOSHelper>(sdk.sdkParent);
        // A battery level of 0.25 reads back as 25. The signal reads SetStrengthSignal2 over LAN,
        // SetStrengthSignal over carrier data, and 0 with no network.
        IOSNative.SetiOSBatteryLevel(0.25f);
        IOSNative.SetStrengthSignal(3);
        IOSNative.SetStrengthSignal2(2);
        Assert.Equal(25f, sdk.GetBatteryLevel());
        Assert.Equal(2f, sdk.GetSignalStrength());
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.Equal(3f, sdk.GetSignalStrength());
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Equal(0f, sdk.GetSignalStrength());
        Assert.DoesNotContain(_log, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AndroidLogAsksTheActivityAndTakesTheChannelFromItOnlyWithTheSdk()
    {
        Boot(RuntimePlatform.Android, PlatformDataEnum.thAndRelease);
        // Two different channel ids show which source each call used: 4 from the activity while
        // useSdk is on, 9 from LogHelp when it is off.
        LogHelp.instance.channel_id = 9;
        AndroidActivity.current.channelId = 4;
        AndroidLog log = new AndroidLog();
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Assert.Equal("mobile", log.GetNetWorkState());
        Assert.Contains("\"os_name\":\"android\"", log.GetDeviceInfo());
        Assert.Equal(4, log.GetChannelId());
        GameConfig.instance.useSdk = false;
        Assert.Equal(9, log.GetChannelId());
        GameConfig.instance.useSdk = true;
        // Scene brightness is passed through to the activity.
        log.SetSceneBrightness(60);
        Assert.Equal(60, AndroidActivity.current.brightness);
        // On this Android boot IOSLog takes LogHelp's channel and reports wifi, even though
        // reachability is carrier data.
        Assert.Equal(9, new IOSLog().GetChannelId());
        Assert.Equal("wifi", new IOSLog().GetNetWorkState());
    }
}
