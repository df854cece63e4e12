// Stand-in for ToLua's LuaState: one Lua 5.4 state (KeraLua) with ToLua's registration API, DoFile/DoString/require
// through LuaFileUtils, GetFunction by dotted name, delayed disposal of references, and print to Debug.Log.
//
// Calls from Lua into C#: every C# function reaches Lua as a C closure around Bridge, wrapped in a small Lua function
// (the bootstrap's wrap). Bridge calls the LuaCSFunction, catches every exception, and returns (true, results...) or
// (false, message) when the function returned LuaDLL.LUA_ERROR_MARKER or threw; the Lua wrapper then returns the
// results or calls error(message). So no Lua error is ever raised inside a C# frame.
//
// Classes (BeginClass ... EndClass) behave as in ToLua: the class table sits in its module, holds the functions, and
// is the metatable of the userdata that stand for its objects; "get"/"set" variables go through __index/__newindex,
// then the base class. A C# object is pushed as a userdata holding an int handle into the ObjectTranslator; the same
// live object always gives the same userdata.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        const string Bootstrap = @"
local cs = ...
local rawget, rawset, setmetatable, type, error, select, tostring = rawget, rawset, setmetatable, type, error, select, tostring

local function check(ok, ...)
    if ok then return ... end
    error((...), 2)
end

local function wrap(f)
    return function(...) return check(f(...)) end
end

local log = wrap(cs.log)
print = function(...)
    local n = select('#', ...)
    local t = {...}
    for i = 1, n do t[i] = tostring(t[i]) end
    log(table.concat(t, '\t', 1, n))
end

table.insert(package.searchers, 2, wrap(cs.searcher))

local gc = wrap(cs.gc)
local objtostring = wrap(cs.tostring)

local function index(cls, obj, key)
    local c = cls
    while c do
        local v = rawget(c, key)
        if v ~= nil then return v end
        local get = rawget(c, '.get')[key]
        if get then return get(obj) end
        c = rawget(c, '.base')
    end
    return nil
end

local function newindex(cls, obj, key, value)
    local c = cls
    while c do
        local set = rawget(c, '.set')[key]
        if set then return set(obj, value) end
        c = rawget(c, '.base')
    end
    error('field or property ' .. tostring(key) .. ' does not exist', 2)
end

local stack = {}
local H = {}

function H.beginmodule(name)
    local t = _G
    if name ~= nil then
        local cur = stack[#stack]
        t = rawget(cur, name)
        if type(t) ~= 'table' then
            t = {}
            rawset(cur, name, t)
        end
    end
    stack[#stack + 1] = t
end

function H.endmodule()
    stack[#stack] = nil
end

function H.beginclass(name)
    local cur = stack[#stack]
    local cls = rawget(cur, name)
    if type(cls) ~= 'table' then
        cls = {}
        rawset(cur, name, cls)
    end
    rawset(cls, '.name', name)
    rawset(cls, '.get', {})
    rawset(cls, '.set', {})
    rawset(cls, '__index', function(o, k) return index(cls, o, k) end)
    rawset(cls, '__newindex', function(o, k, v) return newindex(cls, o, k, v) end)
    rawset(cls, '__gc', gc)
    rawset(cls, '__tostring', objtostring)
    setmetatable(cls, {
        __index = function(t, k) return index(cls, t, k) end,
        __newindex = function(t, k, v) return newindex(cls, t, k, v) end,
    })
    stack[#stack + 1] = cls
    return cls
end

function H.endclass()
    stack[#stack] = nil
end

function H.regfunction(name, f)
    rawset(stack[#stack], name, wrap(f))
end

function H.regvar(name, get, set)
    local cls = stack[#stack]
    if get then rawget(cls, '.get')[name] = wrap(get) end
    if set then rawget(cls, '.set')[name] = wrap(set) end
end

function H.getpath(name)
    local t = _G
    for part in string.gmatch(name, '[^%.]+') do
        if type(t) ~= 'table' then return nil end
        t = t[part]
    end
    return t
end

function H.opencjson(encode, decode, getnull)
    package.loaded.cjson = { encode = wrap(encode), decode = wrap(decode), null = check(getnull()) }
end

H.objmeta = { __gc = gc, __tostring = objtostring }
H.ubox = setmetatable({}, { __mode = 'v' })
H.traceback = debug.traceback
return H
";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();
        static readonly KeraLua.LuaFunction bridge = Bridge;
        static readonly List<LuaCSFunction> csFunctions = new List<LuaCSFunction>();
        static readonly Dictionary<LuaCSFunction, int> csFunctionIds = new Dictionary<LuaCSFunction, int>();

        public IntPtr L;
        internal Lua lua;
        // Held while C# runs Lua code (Lua may be called from a network thread too).
        internal readonly object sync = new object();
        internal readonly ObjectTranslator translator = new ObjectTranslator();

        int helpersRef, uboxRef, objMetaRef, tracebackRef;
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> classBases = new Dictionary<Type, Type>();
        readonly Queue<LuaBaseRef> delayed = new Queue<LuaBaseRef>();

        public LuaState()
        {
            lua = new Lua(true);
            L = lua.Handle;
            lock (states)
            {
                states[L] = this;
            }

            if (lua.LoadBuffer(Encoding.UTF8.GetBytes(Bootstrap), "@LuaState.bootstrap") != LuaStatus.OK)
            {
                throw new LuaException(LuaDLL.lua_tostring(L, -1));
            }
            lua.NewTable();
            SetRawFunction("log", Log);
            SetRawFunction("searcher", Searcher);
            SetRawFunction("gc", Collect);
            SetRawFunction("tostring", ToLua.op_ToString);
            if (lua.PCall(1, 1, 0) != LuaStatus.OK)
            {
                throw new LuaException(LuaDLL.lua_tostring(L, -1));
            }
            uboxRef = RefField("ubox");
            objMetaRef = RefField("objmeta");
            tracebackRef = RefField("traceback");
            helpersRef = lua.Ref(LuaRegistry.Index);
        }

        void SetRawFunction(string name, LuaCSFunction f)
        {
            LuaDLL.lua_pushstring(L, name);
            PushCSFunction(L, f);
            lua.RawSet(-3);
        }

        // A registry reference to field name of the table on top.
        int RefField(string name)
        {
            LuaDLL.lua_pushstring(L, name);
            lua.RawGet(-2);
            return lua.Ref(LuaRegistry.Index);
        }

        // The state that L (its main thread or one of its coroutines) belongs to.
        public static LuaState Get(IntPtr L)
        {
            LuaState state;
            lock (states)
            {
                if (states.TryGetValue(L, out state))
                {
                    return state;
                }
                states.TryGetValue(Lua.FromIntPtr(L).MainThread.Handle, out state);
            }
            return state;
        }

        internal bool IsAlive
        {
            get { return L != IntPtr.Zero; }
        }

        // Pushes f as a raw C closure (results prefixed by the ok flag); Lua code only sees it through wrap.
        internal static void PushCSFunction(IntPtr L, LuaCSFunction f)
        {
            int id;
            lock (csFunctions)
            {
                if (!csFunctionIds.TryGetValue(f, out id))
                {
                    id = csFunctions.Count;
                    csFunctions.Add(f);
                    csFunctionIds[f] = id;
                }
            }
            Lua l = LuaDLL.Get(L);
            l.PushInteger(id);
            l.PushCClosure(bridge, 1);
        }

        static int Bridge(IntPtr L)
        {
            Lua l = LuaDLL.Get(L);
            int n;
            try
            {
                LuaCSFunction f;
                lock (csFunctions)
                {
                    f = csFunctions[(int)l.ToInteger(Lua.UpValueIndex(1))];
                }
                n = f(L);
            }
            catch (Exception e)
            {
                n = LuaDLL.toluaL_exception(L, e);
            }
            l.CheckStack(1);
            if (n < 0)
            {
                l.PushBoolean(false);
                l.Insert(-2);
                return 2;
            }
            l.PushBoolean(true);
            l.Insert(-(n + 1));
            return n + 1;
        }

        static int Log(IntPtr L)
        {
            UnityEngine.Debug.Log(LuaDLL.lua_tostring(L, 1));
            return 0;
        }

        // package.searchers entry: finds a module through LuaFileUtils ("a.b" reads "a/b.lua").
        static int Searcher(IntPtr L)
        {
            string fileName = LuaDLL.lua_tostring(L, 1).Replace('.', '/') + ".lua";
            byte[] bytes = LuaFileUtils.Instance.ReadFile(fileName);
            if (bytes == null)
            {
                LuaDLL.lua_pushstring(L, "\n\tno file '" + fileName + "' in LuaFileUtils");
                return 1;
            }
            if (LuaDLL.Get(L).LoadBuffer(bytes, "@" + fileName) != LuaStatus.OK)
            {
                return LuaDLL.LUA_ERROR_MARKER;
            }
            LuaDLL.lua_pushstring(L, fileName);
            return 2;
        }

        // __gc of the object userdata.
        static int Collect(IntPtr L)
        {
            LuaState state = Get(L);
            IntPtr p = LuaDLL.Get(L).ToUserData(1);
            if (state != null && p != IntPtr.Zero)
            {
                state.translator.Remove(Marshal.ReadInt32(p));
            }
            return 0;
        }

        // Pushes obj as its userdata (the one it already has while that is alive), with its class metatable.
        internal void PushObject(IntPtr L, object obj)
        {
            Lua l = LuaDLL.Get(L);
            l.RawGetInteger(LuaRegistry.Index, uboxRef);
            int handle;
            if (translator.TryGetHandle(obj, out handle))
            {
                if (l.RawGetInteger(-1, handle) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(1);
            }
            handle = translator.Add(obj);
            Marshal.WriteInt32(l.NewUserData(sizeof(int)), handle);
            l.RawGetInteger(LuaRegistry.Index, MetaRef(obj.GetType()));
            l.SetMetaTable(-2);
            l.PushCopy(-1);
            l.RawSetInteger(-3, handle);
            l.Remove(-2);
        }

        // The object behind the userdata at idx, or null when idx holds no object userdata.
        internal object ToObject(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            if (l.Type(idx) != LuaType.UserData || l.RawLen(idx) != sizeof(int))
            {
                return null;
            }
            return translator.Get(Marshal.ReadInt32(l.ToUserData(idx)));
        }

        int MetaRef(Type t)
        {
            for (; t != null; t = t.BaseType)
            {
                int r;
                if (classRefs.TryGetValue(t, out r))
                {
                    return r;
                }
            }
            return objMetaRef;
        }

        internal void PushRef(IntPtr L, int reference)
        {
            LuaDLL.Get(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        // Pops the value on top into a registry reference.
        internal int Ref()
        {
            return lua.Ref(LuaRegistry.Index);
        }

        internal void Unref(int reference)
        {
            lock (sync)
            {
                if (IsAlive)
                {
                    lua.Unref(LuaRegistry.Index, reference);
                }
            }
        }

        // Pushes the traceback handler and returns its index, for a PCall.
        internal int PushTraceback()
        {
            lua.RawGetInteger(LuaRegistry.Index, tracebackRef);
            return lua.GetTop();
        }

        // Runs the function (and its arguments) above the handler at errFunc; on error restores the stack and throws.
        internal void PCall(int errFunc, int oldTop, int results)
        {
            int args = lua.GetTop() - errFunc - 1;
            if (lua.PCall(args, results, errFunc) != LuaStatus.OK)
            {
                string msg = LuaDLL.lua_tostring(L, -1) ?? "error object is not a string";
                lua.SetTop(oldTop);
                throw new LuaException(msg);
            }
        }

        void Run(byte[] chunk, string chunkName)
        {
            lock (sync)
            {
                int oldTop = lua.GetTop();
                int errFunc = PushTraceback();
                if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
                {
                    string msg = LuaDLL.lua_tostring(L, -1);
                    lua.SetTop(oldTop);
                    throw new LuaException(msg);
                }
                PCall(errFunc, oldTop, 0);
                lua.SetTop(oldTop);
            }
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        // Runs a file read through LuaFileUtils, e.g. "Main.lua" or "Common/Global.lua".
        public void DoFile(string fileName)
        {
            byte[] bytes = LuaFileUtils.Instance.ReadFile(fileName);
            if (bytes == null)
            {
                throw new LuaException(string.Format("cannot open {0}: no such file in LuaFileUtils", fileName));
            }
            Run(bytes, "@" + fileName);
        }

        // Calls bootstrap helper name with args; leaves results results on the stack.
        void CallHelper(string name, int results, params object[] args)
        {
            int oldTop = lua.GetTop();
            int errFunc = PushTraceback();
            lua.RawGetInteger(LuaRegistry.Index, helpersRef);
            LuaDLL.lua_pushstring(L, name);
            lua.RawGet(-2);
            lua.Remove(-2);
            foreach (object arg in args)
            {
                ToLua.Push(L, arg);
            }
            PCall(errFunc, oldTop, results);
            lua.Remove(errFunc);
        }

        // The function at a dotted global path such as "SocketClientLua.DataIn", or null.
        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            lock (sync)
            {
                int oldTop = lua.GetTop();
                CallHelper("getpath", 1, name);
                LuaFunction func = null;
                if (lua.Type(-1) == LuaType.Function)
                {
                    func = new LuaFunction(Ref(), this);
                }
                lua.SetTop(oldTop);
                if (func == null && beLogMiss)
                {
                    Debugger.LogWarning("Lua function {0} not exists", name);
                }
                return func;
            }
        }

        // Opens a module table inside the current one (null: the global table).
        public void BeginModule(string name)
        {
            lock (sync)
            {
                CallHelper("beginmodule", 0, name);
            }
        }

        public void EndModule()
        {
            lock (sync)
            {
                CallHelper("endmodule", 0);
            }
        }

        // Opens the class table for t (named name, or t.Name) in the current module.
        public void BeginClass(Type t, Type baseType, string name = null)
        {
            lock (sync)
            {
                CallHelper("beginclass", 1, name ?? t.Name);
                classRefs[t] = Ref();
                classBases[t] = baseType;
            }
        }

        // Closes the class, linking every registered class to its nearest registered base.
        public void EndClass()
        {
            lock (sync)
            {
                CallHelper("endclass", 0);
                foreach (KeyValuePair<Type, Type> pair in classBases)
                {
                    for (Type b = pair.Value; b != null; b = b.BaseType)
                    {
                        int baseRef;
                        if (classRefs.TryGetValue(b, out baseRef))
                        {
                            lua.RawGetInteger(LuaRegistry.Index, classRefs[pair.Key]);
                            LuaDLL.lua_pushstring(L, ".base");
                            lua.RawGetInteger(LuaRegistry.Index, baseRef);
                            lua.RawSet(-3);
                            lua.Pop(1);
                            break;
                        }
                    }
                }
            }
        }

        // A function of the current class or module.
        public void RegFunction(string name, LuaCSFunction func)
        {
            lock (sync)
            {
                CallHelper("regfunction", 0, name, func);
            }
        }

        // A variable of the current class: get and set (either may be null) are called with the object (or class table).
        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            lock (sync)
            {
                CallHelper("regvar", 0, name, get, set);
            }
        }

        // Puts the cjson module (CJson) in package.loaded, for require "cjson".
        internal void OpenCJson()
        {
            lock (sync)
            {
                CallHelper("opencjson", 0, CJson.encode, CJson.decode, CJson.getNull);
            }
        }

        // Queues a reference to be released at the next Collect (LuaLooper calls it every frame).
        public void DelayDispose(LuaBaseRef br)
        {
            if (br == null)
            {
                return;
            }
            lock (delayed)
            {
                delayed.Enqueue(br);
            }
        }

        public void Collect()
        {
            while (true)
            {
                LuaBaseRef br;
                lock (delayed)
                {
                    if (delayed.Count == 0)
                    {
                        return;
                    }
                    br = delayed.Dequeue();
                }
                br.Dispose();
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                if (!IsAlive)
                {
                    return;
                }
                Collect();
                lua.Dispose();
                lock (states)
                {
                    states.Remove(L);
                }
                lua = null;
                L = IntPtr.Zero;
            }
        }
    }
}
