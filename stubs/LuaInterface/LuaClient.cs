// Stand-in for ToLua's LuaClient: the MonoBehaviour that builds the Lua state on Awake (loader, libraries, bindings,
// looper), runs Main.lua and calls Main, and tears it all down in Destroy.
using UnityEngine;

namespace LuaInterface
{
    public class LuaClient : MonoBehaviour
    {
        public static LuaClient Instance { get; protected set; }

        protected LuaState luaState = null;
        protected LuaLooper loop = null;

        protected virtual void Awake()
        {
            Instance = this;
            InitLoader();
            luaState = new LuaState();
            OpenLibs();
            Bind();
            StartLooper();
            StartMain();
        }

        // The loader that DoFile and require read through (LuaFileUtils.Instance).
        protected virtual LuaFileUtils InitLoader()
        {
            return LuaFileUtils.Instance;
        }

        // Lua's standard libraries are open from the start; there is no LuaSocket here, so LuaConst.openLuaSocket opens nothing.
        protected virtual void OpenLibs()
        {
        }

        // The cjson module (the CJson stand-in), for require "cjson".
        protected void OpenCJson()
        {
            luaState.OpenCJson();
        }

        protected virtual void Bind()
        {
            LuaBinder.Bind(luaState);
        }

        protected void StartLooper()
        {
            loop = gameObject.AddComponent<LuaLooper>();
            loop.luaState = luaState;
        }

        protected virtual void StartMain()
        {
            luaState.DoFile("Main.lua");
            CallMain();
        }

        protected virtual void CallMain()
        {
            LuaFunction main = luaState.GetFunction("Main");
            main.Call();
            main.Dispose();
        }

        public virtual void Destroy()
        {
            if (luaState == null)
            {
                return;
            }
            if (loop != null)
            {
                loop.Destroy();
                loop = null;
            }
            LuaState state = luaState;
            luaState = null;
            if (Instance == this)
            {
                Instance = null;
            }
            state.Dispose();
        }

        protected virtual void OnDestroy()
        {
            Destroy();
        }

        protected virtual void OnApplicationQuit()
        {
            Destroy();
        }

        public static LuaState GetMainState()
        {
            return Instance.luaState;
        }

        public LuaLooper GetLooper()
        {
            return loop;
        }
    }
}
