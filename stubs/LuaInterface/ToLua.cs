// Stand-in for ToLua's ToLua: moving C# values to and from the Lua stack. null, bool, numbers (enums and chars as
// integers), strings and byte[] (as Lua strings) and LuaTable/LuaFunction become Lua values (a LuaCSFunction becomes
// the raw bridge closure, for LuaState's registration helpers); any other object becomes its userdata. None of these
// raises a Lua error: the Check... members throw LuaException.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void Push(IntPtr L, object obj)
        {
            Lua l = LuaDLL.Get(L);
            if (obj == null || (obj is UnityEngine.Object uo && uo == null))
            {
                l.PushNil();
                return;
            }
            switch (obj)
            {
                case LuaBaseRef r:
                    r.PushTo(L);
                    return;
                case LuaCSFunction f:
                    LuaState.PushCSFunction(L, f);
                    return;
                case string s:
                    LuaDLL.lua_pushstring(L, s);
                    return;
                case byte[] bytes:
                    l.PushBuffer(bytes);
                    return;
                case bool b:
                    l.PushBoolean(b);
                    return;
            }
            switch (Type.GetTypeCode(obj.GetType()))
            {
                case TypeCode.Char:
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    l.PushInteger(Convert.ToInt64(obj));
                    return;
                case TypeCode.UInt64:
                    l.PushInteger(unchecked((long)Convert.ToUInt64(obj)));
                    return;
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    l.PushNumber(Convert.ToDouble(obj));
                    return;
            }
            LuaState.Get(L).PushObject(L, obj);
        }

        // obj as a userdata (nil for null).
        public static void PushObject(IntPtr L, object obj)
        {
            if (obj == null)
            {
                LuaDLL.Get(L).PushNil();
                return;
            }
            LuaState.Get(L).PushObject(L, obj);
        }

        // The C# object of the userdata at idx; null for anything else.
        public static object ToObject(IntPtr L, int idx)
        {
            return LuaState.Get(L).ToObject(L, idx);
        }

        // Any Lua value: nil null, boolean bool, number double, string string, table LuaTable, function LuaFunction,
        // userdata its object.
        public static object ToVarObject(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            switch (l.Type(idx))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(idx);
                case LuaType.Number:
                    return l.ToNumber(idx);
                case LuaType.String:
                    return LuaDLL.lua_tostring(L, idx);
                case LuaType.Table:
                    l.PushCopy(idx);
                    return new LuaTable(l.Ref(LuaRegistry.Index), LuaState.Get(L));
                case LuaType.Function:
                    l.PushCopy(idx);
                    return new LuaFunction(l.Ref(LuaRegistry.Index), LuaState.Get(L));
                case LuaType.UserData:
                    return ToObject(L, idx);
                default:
                    return null;
            }
        }

        // A value read from Lua as type t (numbers truncate to integer types); LuaException when it is not one.
        public static object ChangeType(object o, Type t)
        {
            if (o == null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t.IsInstanceOfType(o))
            {
                return o;
            }
            if (o is double d)
            {
                Type u = Nullable.GetUnderlyingType(t) ?? t;
                if (u.IsEnum)
                {
                    return Enum.ToObject(u, (long)d);
                }
                if (u == typeof(char))
                {
                    return (char)(int)d;
                }
                if (u.IsPrimitive && u != typeof(bool) && u != typeof(IntPtr) && u != typeof(UIntPtr))
                {
                    bool integral = u != typeof(float) && u != typeof(double);
                    return Convert.ChangeType(integral ? Math.Truncate(d) : d, u);
                }
            }
            throw new LuaException(string.Format("{0} expected, got {1}", t.FullName, o.GetType().FullName));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
            }
        }

        // The object of type t at idx (null for nil); LuaException for anything else.
        public static object CheckObject(IntPtr L, int idx, Type t)
        {
            LuaType lt = LuaDLL.Get(L).Type(idx);
            if (lt == LuaType.Nil || lt == LuaType.None)
            {
                return null;
            }
            object obj = ToObject(L, idx);
            if (obj != null && t.IsInstanceOfType(obj))
            {
                return obj;
            }
            string got = obj != null ? obj.GetType().FullName : LuaDLL.luaL_typename(L, idx);
            throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, t.FullName, got));
        }

        // As CheckObject; a destroyed Unity object reads as null.
        public static object CheckUnityObject(IntPtr L, int idx, Type t)
        {
            object obj = CheckObject(L, idx, t);
            if (obj is UnityEngine.Object uo && uo == null)
            {
                return null;
            }
            return obj;
        }

        // __tostring of object userdata: the object's ToString().
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object obj = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, obj != null ? obj.ToString() : "null");
            return 1;
        }
    }
}
