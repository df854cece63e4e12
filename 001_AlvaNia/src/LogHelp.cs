using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 日志上报: sends the game's reports to the platform host as HTTP GET requests,
///     host + "log/active_game?" + common         when the game starts
///     host + "log/update_version?" + common + "&amp;start_time=..&amp;state=..&amp;use_time=.."   during an update
/// where common is "channel_id=..&amp;platform_id=..&amp;app_ver=..&amp;net=..&amp;device=.." (values URL-escaped; channel,
/// network and device come from the platform's BaseLog). A report that fails is only logged.
/// </summary>
public class LogHelp : MonoBehaviour
{
    public static LogHelp instance;

    public int channel_id = 0;

    private string _appVer = string.Empty;
    private BaseLog _log;

    void Awake()
    {
        instance = this;
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                _log = new AndroidLog();
                break;
            case RuntimePlatform.IPhonePlayer:
                _log = new IOSLog();
                break;
            default:
                _log = new BaseLog();
                break;
        }
    }

    public void SetAppVer(string ver)
    {
        _appVer = ver;
    }

    public void ActiveGameHttpRequest()
    {
        Send("log/active_game", string.Empty);
    }

    /// <summary>
    /// startTime in seconds since 1970; state 0 check, 10 code, 11 unpack, 1 done, -1 error, -11 code error;
    /// useTime in seconds since startTime.
    /// </summary>
    public void UpdateVersionHttpRequest(long startTime, int state, int useTime)
    {
        Send("log/update_version", "&start_time=" + startTime + "&state=" + state + "&use_time=" + useTime);
    }

    private void Send(string path, string args)
    {
        string url;
        try
        {
            url = GameConfig.instance.platformData.host + path
                + "?channel_id=" + _log.GetChannelId()
                + "&platform_id=" + GameConfig.instance.strPlatformId
                + "&app_ver=" + WWW.EscapeURL(_appVer ?? string.Empty)
                + "&net=" + WWW.EscapeURL(_log.GetNetWorkState())
                + "&device=" + WWW.EscapeURL(_log.GetDeviceInfo())
                + args;
        }
        catch (Exception e)
        {
            Logger.LogWarning("LogHelp report {0} not sent: {1}", path, e.Message);
            return;
        }
        StartCoroutine(Request(path, url));
    }

    private IEnumerator Request(string path, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Logger.LogWarning("LogHelp report {0} failed: {1}", path, www.error);
        }
        www.Dispose();
    }
}
