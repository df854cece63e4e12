using System.Collections.Generic;
using System.Text;
using AlvaNia.Utils;
using Core.Utilities;
using UnityEngine;

/// <summary>
/// 引擎入口: drives the ticks once a frame, starts Lua, collects the log for the log panel and tears the running
/// game down on a restart.
/// </summary>
public class Engine : MonoBehaviour
{
    public delegate void OnActionDelegate();
    public delegate void LogCallBack(string content);

    public static Engine instance;
    public static bool isQuitting = false;
    /// <summary>
    /// Raised with each error line that the log collects.
    /// </summary>
    public static event LogCallBack logCallBack;

    public StringBuilder strBuilder = new StringBuilder();
    public GameObject _logPanel;
    public string luaStr = string.Empty;

    private List<OnActionDelegate> _pauseDelegates = new List<OnActionDelegate>();
    private List<OnActionDelegate> _resumeDelegates = new List<OnActionDelegate>();

    void Awake()
    {
        instance = this;
        GameObject.DontDestroyOnLoad(gameObject);
        Application.RegisterLogCallback(_OnLog);
    }

    void Update()
    {
        TickManager.GetIns().Update(Time.deltaTime);
    }

    /// <summary>
    /// Errors, asserts and exceptions are kept with their stack trace; other lines are not collected.
    /// </summary>
    private void _OnLog(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Log || type == LogType.Warning)
        {
            return;
        }
        string line = type + ": " + condition + "\n" + stackTrace + "\n";
        strBuilder.Append(line);
        if (logCallBack != null)
        {
            logCallBack(line);
        }
    }

    public string GetLogError()
    {
        return strBuilder.ToString();
    }

    public void ShowLogPanel()
    {
        if (_logPanel == null)
        {
            _logPanel = Resourcer.Get("MAIN", "UI_LogPanel", Scene.instance.uiLayer2DTop);
        }
    }

    /// <summary>
    /// 启动Lua
    /// </summary>
    public void StartUp()
    {
        gameObject.AddComponent<LuaClientMTJ>();
    }

    public void ClearGame(int type)
    {
        TcpGameClientForLua.Close();
        LuaClientMTJ client = GetComponent<LuaClientMTJ>();
        if (client != null)
        {
            client.Destroy();
            Object.DestroyImmediate(client);
        }
    }

    public void ReStartGame()
    {
        ClearGame(0);
        StartUp();
    }

    public void AddPauseDelegate(OnActionDelegate action)
    {
        _pauseDelegates.Add(action);
    }

    public void AddResumeDelegate(OnActionDelegate action)
    {
        _resumeDelegates.Add(action);
    }

    void OnApplicationPause(bool paused)
    {
        foreach (OnActionDelegate action in (paused ? _pauseDelegates : _resumeDelegates).ToArray())
        {
            action();
        }
    }

    void OnApplicationQuit()
    {
        isQuitting = true;
    }
}
