// Stand-in for ToLua's TypeChecker: whether the Lua values on the stack fit the C# parameter types of an overload.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class TypeChecker
    {
        // Whether the values from index begin on fit types, one each.
        public static bool CheckTypes(IntPtr L, int begin, params Type[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (!CheckType(L, types[i], begin + i))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CheckType(IntPtr L, Type t, int pos)
        {
            if (t == typeof(object))
            {
                return true;
            }
            Type u = Nullable.GetUnderlyingType(t);
            switch (LuaDLL.Get(L).Type(pos))
            {
                case LuaType.Nil:
                    return !t.IsValueType || u != null;
                case LuaType.Number:
                    u = u ?? t;
                    return u.IsEnum || (u.IsPrimitive && u != typeof(bool) && u != typeof(IntPtr) && u != typeof(UIntPtr));
                case LuaType.Boolean:
                    return t == typeof(bool) || u == typeof(bool);
                case LuaType.String:
                    return t == typeof(string) || t == typeof(byte[]);
                case LuaType.Table:
                    // A table fits only LuaTable in this stub. ToLua also lets a table stand for
                    // value types such as Vector3.
                    return t == typeof(LuaTable);
                case LuaType.Function:
                    return t == typeof(LuaFunction);
                case LuaType.UserData:
                    object obj = ToLua.ToObject(L, pos);
                    return obj != null && t.IsInstanceOfType(obj);
                default:
                    return false;
            }
        }
    }
}
