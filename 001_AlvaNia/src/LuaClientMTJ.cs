/*
 * LuaClient that loads scripts through LuaLoadFileMTJ and opens cjson. It runs Common/Global.lua
 * before the base start sequence and calls Lua Main with GameConfig's debug flag. The static
 * CallLuaFunction is how other C# code, such as CameraZoom, calls a global Lua function by name.
 */
using Core.Utilities;
using LuaInterface;
using System;
using UnityEngine;

public class LuaClientMTJ : LuaClient
{
    protected override LuaFileUtils InitLoader()
    {
        return LuaLoadFileMTJ.Instance;
    }

    protected override void OpenLibs()
    {
        // The socket library is opened only in debug builds, and the flag must be set before
        // base.OpenLibs reads it.
        LuaConst.openLuaSocket = GameConfig.instance.debugFlg;
        base.OpenLibs();
        OpenCJson();
    }

    //加载Main函数
    protected override void CallMain()
    {
        LuaFunction main = luaState.GetFunction("Main", true);
        main.BeginPCall();
        main.Push(GameConfig.instance.debugFlg);
        main.PCall();
        main.EndPCall();
        main.Dispose();
        main = null;
    }

    protected override void StartMain()
    {
        luaState.DoFile("Common/Global.lua");
        base.StartMain();
    }

    public static object[] CallLuaFunction(
        string funcName, object p1 = null,
        object p2 = null, object p3 = null, object p4 = null, object p5 = null, object p6 = null,
        object p7 = null, object p8 = null, object p9 = null)
    {
        // Returns null when no client exists or the function is not found, so callers running
        // before Lua starts do nothing.
        if (Instance == null)
        {
            return null;
        }
        LuaFunction func = GetMainState().GetFunction(funcName, true);
        if (func == null)
        {
            return null;
        }

        object[] data = func.Call(p1, p2, p3, p4, p5, p6, p7, p8, p9);
        // Each call gets a fresh function reference and releases it afterwards.
        func.Dispose();
        func = null;
        return data;
    }

    public static LuaState GetLuaState()
    {
        return GetMainState();
    }

    public override void Destroy()
    {
        // Runs the Lua cleanup while the loop and state still exist.
        CallLuaFunction("DisposeGame");
        if (loop != null)
        {
            loop.Destroy();
            UnityEngine.Object.DestroyImmediate(loop);
            loop = null;
        }

        base.Destroy();
    }

}
