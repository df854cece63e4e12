// Stand-in for ToLua's LuaDLL: the Lua C API calls the wrap code makes, on KeraLua. None of them raises a Lua error
// (a longjmp must never cross a .NET frame): a failed check throws LuaException, and the error helpers push the
// message and return LUA_ERROR_MARKER, which the Lua side of the call bridge (LuaState) turns into error().
using System;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        // What a LuaCSFunction returns instead of a result count when it failed; its error message is on top.
        public const int LUA_ERROR_MARKER = -1;

        internal static Lua Get(IntPtr L)
        {
            return Lua.FromIntPtr(L);
        }

        public static int lua_gettop(IntPtr L)
        {
            return Get(L).GetTop();
        }

        public static double lua_tonumber(IntPtr L, int idx)
        {
            return Get(L).ToNumber(idx);
        }

        public static double luaL_checknumber(IntPtr L, int idx)
        {
            Lua l = Get(L);
            if (!l.IsNumber(idx))
            {
                throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", idx, luaL_typename(L, idx)));
            }
            return l.ToNumber(idx);
        }

        public static void lua_pushnumber(IntPtr L, double number)
        {
            Get(L).PushNumber(number);
        }

        public static void lua_pushinteger(IntPtr L, long n)
        {
            Get(L).PushInteger(n);
        }

        // Lua strings are UTF-8 here; null pushes nil.
        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                Get(L).PushNil();
            }
            else
            {
                Get(L).PushBuffer(Encoding.UTF8.GetBytes(str));
            }
        }

        // The string (or number, as text) at idx; null for other values. Never calls __tostring.
        public static string lua_tostring(IntPtr L, int idx)
        {
            byte[] bytes = Get(L).ToBuffer(idx, false);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static string luaL_typename(IntPtr L, int idx)
        {
            LuaType t = Get(L).Type(idx);
            return t == LuaType.None ? "no value" : t.ToString().ToLowerInvariant();
        }

        // The error helpers: push the message and return the marker (ToLua raises with lua_error instead).
        public static int luaL_error(IntPtr L, string message)
        {
            lua_pushstring(L, message);
            return LUA_ERROR_MARKER;
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            return luaL_error(L, message);
        }

        public static int toluaL_exception(IntPtr L, Exception e)
        {
            return luaL_error(L, e.Message);
        }

        public static int toluaL_exception(IntPtr L, Exception e, string msg)
        {
            return luaL_error(L, msg ?? e.Message);
        }
    }
}
