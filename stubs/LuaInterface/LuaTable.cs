// Stand-in for ToLua's LuaTable: a referenced Lua table, read by array index.

namespace LuaInterface
{
    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state)
        {
        }

        // The raw length (#t without __len).
        public int Length
        {
            get
            {
                lock (luaState.sync)
                {
                    PushTo(luaState.L);
                    int n = luaState.lua.RawLen(-1);
                    luaState.lua.Pop(1);
                    return n;
                }
            }
        }

        // t[key] without metamethods, converted as ToLua.ToVarObject does.
        public object this[int key]
        {
            get
            {
                lock (luaState.sync)
                {
                    PushTo(luaState.L);
                    luaState.lua.RawGetInteger(-1, key);
                    object obj = ToLua.ToVarObject(luaState.L, -1);
                    luaState.lua.Pop(2);
                    return obj;
                }
            }
        }
    }
}
