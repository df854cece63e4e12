// Stand-in for ToLua's small declarations: the LuaCSFunction callback type, LuaException and the NoToLua and MonoPInvokeCallback attributes.
using System;

namespace LuaInterface
{
    // A C# function that Lua can call: it reads its arguments from the stack of L and returns how many
    // results it pushed, or LuaDLL.LUA_ERROR_MARKER after pushing an error message.
    public delegate int LuaCSFunction(IntPtr L);

    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    // Marks a member that the wrap generator leaves out of Lua.
    [AttributeUsage(AttributeTargets.All)]
    public class NoToLuaAttribute : Attribute
    {
    }

    // Marks a static method that native code calls back (kept for AOT platforms; nothing reads it here).
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
