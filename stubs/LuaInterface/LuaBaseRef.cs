// Stand-in for ToLua's LuaBaseRef: a registry reference to a Lua value; two refs to the same Lua table or function are ==.
using System;

namespace LuaInterface
{
    public abstract class LuaBaseRef : IDisposable
    {
        protected int reference = -1;
        protected LuaState luaState;
        // The Lua object's address, which identifies it for == (Lua never moves objects).
        readonly IntPtr pointer;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
            state.PushRef(state.L, reference);
            pointer = state.lua.ToPointer(-1);
            state.lua.Pop(1);
        }

        public int GetReference()
        {
            return reference;
        }

        public LuaState GetLuaState()
        {
            return luaState;
        }

        internal void PushTo(IntPtr L)
        {
            luaState.PushRef(L, reference);
        }

        public virtual void Dispose()
        {
            if (reference > 0 && luaState != null)
            {
                luaState.Unref(reference);
            }
            reference = -1;
        }

        public static bool operator ==(LuaBaseRef a, LuaBaseRef b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
            {
                return false;
            }
            return a.luaState == b.luaState && a.pointer == b.pointer;
        }

        public static bool operator !=(LuaBaseRef a, LuaBaseRef b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return this == o as LuaBaseRef;
        }

        public override int GetHashCode()
        {
            return pointer.GetHashCode();
        }
    }
}
