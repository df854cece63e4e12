/*
 * Static entry point that lets Lua scripts drive one shared TCP game client. Init chooses the
 * implementation once and routes its incoming data and status changes to the Lua functions
 * SocketClientLua.DataIn and SocketClientLua.NetStatuHandler. The other methods forward to that
 * client and do nothing before Init has run.
 */
using AlvaNia;
using Core;
using TcpGameClient = AlvaNia.Net.TcpGameClientEx;
using UnityEngine;
using JsonFx.Json;
using AlvaNia.Net;
/// <summary>
/// TCP 网络连接
/// </summary>
public class TcpGameClientForLua
{
    /// <summary>
    /// Set by the first Init call; later Init calls keep it whatever type they pass.
    /// </summary>
    static TcpClientBase tc = null;

    public static void Init(int type = 0)
    {
        if (tc == null)
        {
            // Type 1 and any value other than 2 both give TcpGameClientEx, since TcpGameClient is
            // an alias for it; type 2 gives TcpGameClientX.
            if (type == 1)
            {
                tc = TcpGameClientEx.GetIns();
            }
            else if (type == 2)
            {
                tc = TcpGameClientX.GetIns();
            }
            else
            {
                tc = TcpGameClient.GetIns();
            }
            // The callbacks are hooked only on this first call, so the chosen client reports to
            // Lua from then on.
            tc.dataInCallBack = _DataIn;
            tc.netStatuCallBack = _NetStatuHandler;
        }
    }
    public static bool IsConnected()
    {
        // Before Init this reports false.
        if (tc != null)
            return tc.isConnected;
        else
        {
            return false;
        }

    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public static void Close()
    {
        if (tc != null)
        {
            tc.Close();
        }
    }

    /// <summary>
    /// 清理tcp客户端的数据
    /// </summary>
    public static void Clear()
    {
        if (tc != null)
        {
            tc.Clear();
        }
    }

    /// <summary>
    /// 开始连接服务器
    /// </summary>
    /// <param name="ip"></param>
    /// <param name="port"></param>
    public static void Connect(string ip, int port)
    {
        if (tc != null)
        {
            tc.Connect(ip, port);
        }

    }
    #region -------------------------Event Dispatcher------------------------

    static void _DataIn(int cmd, string data)
    {
        // The command and body string from the client's data event are passed to Lua unchanged.
        LuaClientMTJ.CallLuaFunction("SocketClientLua.DataIn", cmd, data);
    }

    /// <summary>
    /// 网络状态事件处理方法
    /// </summary>
    /// <param name="statu"></param>
    /// <param name="err"></param>
    static void _NetStatuHandler(string statu,string err)
    {
        // statu is the status event's type. Both clients pass an empty err, so the reason has to
        // be read through disConnectMsg.
        LuaClientMTJ.CallLuaFunction("SocketClientLua.NetStatuHandler", statu,err);
    }

    /// <summary>
    /// 添加数据监听事件
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="handler"></param>
    public static void AddDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
    {
        if (tc != null)
        {
            tc.AddDataPacketListener(cmd, handler);
        }

    }

    /// <summary>
    /// 移除数据监听事件
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="handler"></param>
    public static void RemoveDataPacketListener(int cmd, AlvaNia.Events.EventDispatcher.OnEventHandler handler)
    {
        if (tc != null)
        {
            tc.RemoveDataPacketListener(cmd, handler);
        }

    }
    #endregion
    /// <summary>
    /// 发消息
    /// </summary>
    public static void SendMessage(int cmd, string data)
    {
        if (tc != null)
        {
            // The stamp returned by the client is discarded.
            tc.SendString(cmd, data);
        }
    }

    public static void SendMessage(int cmd, byte[] data)
    {
        if (tc != null)
        {
            // Raw bytes are sent as the body without any encoding step.
            tc.SendBytes(cmd, data);
        }
    }

    #region ------------------Property------------------
    public static int netDelay
    {
        get
        {
            if (tc != null)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Reason recorded by the client for its last disconnect or failed connect; empty before Init.
    /// </summary>
    public static string disConnectMsg
    {
        get
        {
            if (tc != null)
            {
                return tc.disConnectMsg;
            }
            else
            {
                return string.Empty;
            }
        }
    }
    #endregion
}
