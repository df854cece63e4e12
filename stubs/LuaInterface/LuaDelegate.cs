// Stand-in for ToLua's LuaDelegate: the Lua function (and optional self table) behind a C# delegate built by DelegateFactory.
using System.Reflection;

namespace LuaInterface
{
    public class LuaDelegate
    {
        public LuaFunction func = null;
        public LuaTable self = null;
        // The Call or CallWithSelf method the delegate is bound to.
        public MethodInfo method = null;

        public LuaDelegate(LuaFunction func)
        {
            this.func = func;
        }

        public LuaDelegate(LuaFunction func, LuaTable self)
        {
            this.func = func;
            this.self = self;
        }
    }
}
