/*
 * These tests run VoiceInterface's record, upload, translate and play flow end to end.
 * GCloudVoice.MicrophoneText supplies the text the recording "hears", and results come back
 * through three Lua functions that print their arguments. Those prints arrive through
 * Application.logMessageReceived as "Log " followed by the tab-joined values. StepUntil steps the
 * PlayerLoop until a line with a given prefix appears and removes it, so the next wait on the same
 * prefix finds a later line. The constructor boots the Player and registers the callbacks, so
 * every test begins with them in place.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LuaInterface;
using UnityEngine;
using Xunit;

// Job 11: voice messages through VoiceInterface, with Lua callbacks, over the gcloud_voice stand-in.
public class VoiceTests : IDisposable
{
    readonly string _persistent = Path.Combine(Path.GetTempPath(), "alvania-voice-" + Guid.NewGuid().ToString("N"));
    readonly List<string> _log = new List<string>();

    public VoiceTests()
    {
        PlayerLoop.Reset();
        Player.Setup(Player.FindDataFolder(), _persistent, RuntimePlatform.LinuxPlayer);
        Application.logMessageReceived += OnLog;
        Player.Boot(true, PlatformDataEnum.thAndRelease, false);
        // Steps up to five times, waiting for the line that reports Main started.
        for (int i = 0; i < 5 && !_log.Contains("Log Main\tfalse"); i++) PlayerLoop.Step();
        LuaState lua = LuaClientMTJ.GetLuaState();
        lua.DoString(@"
            function VoiceUnloadEnd(path, fileId, code) print('unload', fileId, code) end
            function VoiceTranslateEnd(ok, fileId, text) print('translate', ok, fileId, text) end
            function VoicePlayEnd(ok) print('play', ok) end");
        // The callbacks are passed in the order upload end, translate end, play end.
        VoiceInterface.GetIns().SetLuaCallback(lua.GetFunction("VoiceUnloadEnd"), lua.GetFunction("VoiceTranslateEnd"), lua.GetFunction("VoicePlayEnd"));
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        PlayerLoop.Reset();
        if (Directory.Exists(_persistent)) Directory.Delete(_persistent, true);
    }

    void OnLog(string condition, string stackTrace, LogType type) { _log.Add(type + " " + condition); }

    /// <summary>
    /// Gives up after 90 steps and returns null instead of failing, so callers fail on the value
    /// they compare.
    /// </summary>
    string StepUntil(string prefix)
    {
        for (int i = 0; i < 90; i++)
        {
            string line = _log.Find(l => l.StartsWith(prefix));
            if (line != null) { _log.Remove(line); return line; }
            PlayerLoop.Step();
        }
        return null;
    }

    /// <summary>
    /// A print of ('unload', fileId, code) logs "Log unload\t&lt;fileId&gt;\t&lt;code&gt;", so
    /// field 1 after splitting on tabs is the file id.
    /// </summary>
    string RecordAndUpload(VoiceInterface voice, string heard)
    {
        gcloud_voice.GCloudVoice.MicrophoneText = heard;
        string path = voice.RecordStart();
        for (int i = 0; i < 15; i++) PlayerLoop.Step();
        voice.RecordStop();
        voice.UnloadVoice(path);
        return StepUntil("Log unload\t").Split('\t')[1];
    }

    [Fact]
    public void RecordUploadTranslateAndPlayBackReachLua()
    {
        VoiceInterface voice = VoiceInterface.GetIns();
        voice.Init("app", "key");
        Assert.Equal(0, voice.Login("player1", 2));
        // A repeated login with the same player returns 0 again.
        Assert.Equal(0, voice.Login("player1", 2));

        gcloud_voice.GCloudVoice.MicrophoneText = "hello there";
        string path = voice.RecordStart();
        Assert.EndsWith(".amr", path);
        // A second start while recording returns null.
        Assert.Null(voice.RecordStart());
        for (int i = 0; i < 15; i++) PlayerLoop.Step();
        string[] stopped = voice.RecordStop();
        Assert.Equal(path, stopped[0]);
        // The test expects the 15 steps to measure as about half a second.
        Assert.InRange(float.Parse(stopped[1]), 0.4f, 0.6f);

        voice.UnloadVoice(path);
        string fileId = StepUntil("Log unload\t").Split('\t')[1];
        voice.TranslateVoice(fileId);
        Assert.Equal("Log translate\ttrue\t" + fileId + "\thello there", StepUntil("Log translate\t"));
        Assert.True(voice.PlayVoice(fileId));
        Assert.Equal("Log play\ttrue", StepUntil("Log play\t"));
        _log.Clear();
        // The second play of the same id must succeed without logging the download-complete
        // callback again.
        Assert.True(voice.PlayVoice(fileId));
        Assert.Equal("Log play\ttrue", StepUntil("Log play\t"));
        Assert.DoesNotContain("Log OnDownloadRecordFileComplete c# callback", _log);
    }

    [Fact]
    public void AnOutdatedDownloadReportsPlayEndFalseAndNoEngineRefusesAll()
    {
        VoiceInterface voice = VoiceInterface.GetIns();
        voice.Login("player1", 1);
        string first = RecordAndUpload(voice, "one");
        string second = RecordAndUpload(voice, "two");

        voice.PlayVoice(first);
        voice.PlayVoice(second);
        // Both plays are requested back to back. The earlier one reports false and the later one
        // reports true.
        Assert.Equal("Log play\tfalse", StepUntil("Log play\t"));
        Assert.Equal("Log play\ttrue", StepUntil("Log play\t"));

        // Built through the non-public constructor, so no voice engine is set up and every call
        // refuses.
        VoiceInterface idle = (VoiceInterface)Activator.CreateInstance(typeof(VoiceInterface), true);
        Assert.Null(idle.RecordStart());
        Assert.Null(idle.RecordStop());
        Assert.False(idle.PlayVoice(first));
        Assert.False(idle.PlayVoiceFile(first));
        Assert.False(idle.StopPlayVoice());
    }
}
