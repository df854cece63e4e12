// Stand-in for ToLua's LuaFunction: a referenced Lua function, called with Call or with BeginPCall/Push/PCall/Check.../EndPCall.
// A Lua error in the call throws LuaException (with the Lua traceback) in the C# caller.
using System;
using System.Collections.Generic;
using System.Threading;
using KeraLua;

namespace LuaInterface
{
    public class LuaFunction : LuaBaseRef
    {
        // One BeginPCall ... EndPCall: the stack top before it, the traceback handler's index, the next result to check.
        class Frame
        {
            public int oldTop;
            public int errFunc;
            public int next;
        }

        readonly Stack<Frame> frames = new Stack<Frame>();

        public LuaFunction(int reference, LuaState state) : base(reference, state)
        {
        }

        // Holds the state's lock until EndPCall (or until PCall throws).
        public void BeginPCall()
        {
            Monitor.Enter(luaState.sync);
            Frame f = new Frame();
            f.oldTop = luaState.lua.GetTop();
            f.errFunc = luaState.PushTraceback();
            PushTo(luaState.L);
            frames.Push(f);
        }

        public void Push(object o)
        {
            ToLua.Push(luaState.L, o);
        }

        public void PCall()
        {
            Frame f = frames.Peek();
            try
            {
                luaState.PCall(f.errFunc, f.oldTop, -1);
            }
            catch
            {
                frames.Pop();
                Monitor.Exit(luaState.sync);
                throw;
            }
            f.next = f.errFunc + 1;
        }

        public void EndPCall()
        {
            if (frames.Count == 0)
            {
                return;
            }
            Frame f = frames.Pop();
            luaState.lua.SetTop(f.oldTop);
            Monitor.Exit(luaState.sync);
        }

        // Index of the next result, with its type (None past the last one).
        int NextResult(out LuaType type)
        {
            Frame f = frames.Peek();
            int i = f.next++;
            type = i <= luaState.lua.GetTop() ? luaState.lua.Type(i) : LuaType.None;
            return i;
        }

        Exception ResultError(int i, string expected, LuaType got)
        {
            int n = i - frames.Peek().errFunc;
            EndPCall();
            return new LuaException(string.Format("bad return value #{0} ({1} expected, got {2})", n, expected, got.ToString().ToLowerInvariant()));
        }

        public double CheckNumber()
        {
            LuaType t;
            int i = NextResult(out t);
            if (t != LuaType.Number)
            {
                throw ResultError(i, "number", t);
            }
            return luaState.lua.ToNumber(i);
        }

        // nil (or no result) reads as false.
        public bool CheckBoolean()
        {
            LuaType t;
            int i = NextResult(out t);
            if (t != LuaType.Boolean && t != LuaType.Nil && t != LuaType.None)
            {
                throw ResultError(i, "boolean", t);
            }
            return luaState.lua.ToBoolean(i);
        }

        public string CheckString()
        {
            LuaType t;
            int i = NextResult(out t);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return null;
            }
            if (t != LuaType.String && t != LuaType.Number)
            {
                throw ResultError(i, "string", t);
            }
            return LuaDLL.lua_tostring(luaState.L, i);
        }

        // A Lua string's bytes as they are.
        public byte[] CheckByteBuffer()
        {
            LuaType t;
            int i = NextResult(out t);
            if (t == LuaType.Nil || t == LuaType.None)
            {
                return null;
            }
            if (t != LuaType.String)
            {
                throw ResultError(i, "string", t);
            }
            return luaState.lua.ToBuffer(i, false);
        }

        // Any other result type: an object, a struct or an enum, converted as ToLua.ChangeType does.
        public T CheckValue<T>()
        {
            LuaType t;
            int i = NextResult(out t);
            object o = t == LuaType.None ? null : ToLua.ToVarObject(luaState.L, i);
            try
            {
                return (T)ToLua.ChangeType(o, typeof(T));
            }
            catch (LuaException)
            {
                throw ResultError(i, typeof(T).FullName, t);
            }
        }

        // Calls the function with args; its results as ToLua.ToVarObject reads them, or null when it returned nothing.
        public object[] Call(params object[] args)
        {
            BeginPCall();
            if (args != null)
            {
                foreach (object arg in args)
                {
                    Push(arg);
                }
            }
            PCall();
            Frame f = frames.Peek();
            int count = luaState.lua.GetTop() - f.errFunc;
            object[] results = null;
            if (count > 0)
            {
                results = new object[count];
                for (int i = 0; i < count; i++)
                {
                    results[i] = ToLua.ToVarObject(luaState.L, f.errFunc + 1 + i);
                }
            }
            EndPCall();
            return results;
        }
    }
}
