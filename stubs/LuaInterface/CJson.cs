// Stand-in for lua-cjson, the module that ToLua's LuaClient.OpenCJson puts in package.loaded (require "cjson"):
// cjson.encode(value) gives JSON text, cjson.decode(text) the Lua value, cjson.null stands for JSON null (a NULL
// light userdata, as in lua-cjson). The JSON text is written and read by Newtonsoft.Json.
// As in lua-cjson: a table whose keys are exactly 1..n (n > 0) is an array, any other table an object (number keys
// become strings); an empty table is {}; functions, userdata other than cjson.null and threads raise an error.
using System;
using System.Globalization;
using System.IO;
using KeraLua;
using Newtonsoft.Json;

namespace LuaInterface
{
    internal static class CJson
    {
        const int MaxDepth = 1000;

        internal static readonly LuaCSFunction encode = Encode;
        internal static readonly LuaCSFunction decode = Decode;
        internal static readonly LuaCSFunction getNull = GetNull;

        static int GetNull(IntPtr L)
        {
            LuaDLL.Get(L).PushLightUserData(IntPtr.Zero);
            return 1;
        }

        static int Encode(IntPtr L)
        {
            ToLua.CheckArgsCount(L, 1);
            StringWriter sw = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter w = new JsonTextWriter(sw))
            {
                Write(LuaDLL.Get(L), w, 1, 0);
            }
            LuaDLL.lua_pushstring(L, sw.ToString());
            return 1;
        }

        static void Write(Lua l, JsonTextWriter w, int idx, int depth)
        {
            switch (l.Type(idx))
            {
                case LuaType.Nil:
                    w.WriteNull();
                    return;
                case LuaType.Boolean:
                    w.WriteValue(l.ToBoolean(idx));
                    return;
                case LuaType.Number:
                    if (l.IsInteger(idx))
                    {
                        w.WriteValue(l.ToInteger(idx));
                    }
                    else
                    {
                        double d = l.ToNumber(idx);
                        if (double.IsNaN(d) || double.IsInfinity(d))
                        {
                            throw new LuaException("Cannot serialise number: must not be NaN or Inf");
                        }
                        // Doubles are written at full round-trip precision here. lua-cjson by
                        // default writes 14 significant digits, so 0.1 + 0.2 comes out as 0.3
                        // there and as 0.30000000000000004 here.
                        w.WriteValue(d);
                    }
                    return;
                case LuaType.String:
                    w.WriteValue(LuaDLL.lua_tostring(l.Handle, idx));
                    return;
                case LuaType.LightUserData:
                    if (l.ToUserData(idx) == IntPtr.Zero)
                    {
                        w.WriteNull();
                        return;
                    }
                    break;
                case LuaType.Table:
                    if (++depth > MaxDepth)
                    {
                        throw new LuaException(string.Format("Cannot serialise, excessive nesting ({0})", depth));
                    }
                    WriteTable(l, w, l.AbsIndex(idx), depth);
                    return;
            }
            throw new LuaException("Cannot serialise " + LuaDLL.luaL_typename(l.Handle, idx) + ": type not supported");
        }

        static void WriteTable(Lua l, JsonTextWriter w, int t, int depth)
        {
            l.CheckStack(3);
            // Array when the keys are exactly the integers 1..n.
            long count = 0, max = 0;
            bool array = true;
            l.PushNil();
            while (l.Next(t))
            {
                l.Pop(1);
                if (array && l.IsInteger(-1) && l.ToInteger(-1) > 0)
                {
                    count++;
                    max = Math.Max(max, l.ToInteger(-1));
                }
                else
                {
                    array = false;
                }
            }
            // Only a table whose keys are exactly 1..n becomes an array here. lua-cjson by default
            // also writes a mildly sparse table, such as one with keys 1 and 3, as an array with
            // null in the gap.
            if (array && count > 0 && count == max)
            {
                w.WriteStartArray();
                for (long i = 1; i <= max; i++)
                {
                    l.RawGetInteger(t, i);
                    Write(l, w, -1, depth);
                    l.Pop(1);
                }
                w.WriteEndArray();
                return;
            }
            w.WriteStartObject();
            l.PushNil();
            while (l.Next(t))
            {
                LuaType kt = l.Type(-2);
                if (kt != LuaType.String && kt != LuaType.Number)
                {
                    l.Pop(2);
                    throw new LuaException("Cannot serialise " + kt.ToString().ToLowerInvariant() + ": table key must be a number or string");
                }
                // The key is read from a copy, so that Next keeps its own key unchanged.
                l.PushCopy(-2);
                w.WritePropertyName(LuaDLL.lua_tostring(l.Handle, -1));
                l.Pop(1);
                Write(l, w, -1, depth);
                l.Pop(1);
            }
            w.WriteEndObject();
        }

        static int Decode(IntPtr L)
        {
            ToLua.CheckArgsCount(L, 1);
            string text = LuaDLL.lua_tostring(L, 1);
            if (text == null)
            {
                throw new LuaException("bad argument #1 to 'decode' (string expected, got " + LuaDLL.luaL_typename(L, 1) + ")");
            }
            // A Newtonsoft.Json error reaches Lua as its message (the bridge turns every exception into a Lua error).
            using (JsonTextReader r = new JsonTextReader(new StringReader(text)))
            {
                r.DateParseHandling = DateParseHandling.None;
                r.FloatParseHandling = FloatParseHandling.Double;
                if (!r.Read())
                {
                    throw new LuaException("Expected value but found T_END at character 1");
                }
                Read(LuaDLL.Get(L), r, 0);
                if (r.Read())
                {
                    throw new LuaException("Expected the end but found " + r.TokenType + " at character " + r.LinePosition);
                }
            }
            return 1;
        }

        // Pushes the value at the reader's current token.
        static void Read(Lua l, JsonTextReader r, int depth)
        {
            l.CheckStack(3);
            switch (r.TokenType)
            {
                case JsonToken.StartObject:
                    if (++depth > MaxDepth)
                    {
                        throw new LuaException(string.Format("Found too many nested data structures ({0})", depth));
                    }
                    l.NewTable();
                    while (r.Read() && r.TokenType != JsonToken.EndObject)
                    {
                        LuaDLL.lua_pushstring(l.Handle, (string)r.Value);
                        r.Read();
                        Read(l, r, depth);
                        l.RawSet(-3);
                    }
                    return;
                case JsonToken.StartArray:
                    if (++depth > MaxDepth)
                    {
                        throw new LuaException(string.Format("Found too many nested data structures ({0})", depth));
                    }
                    l.NewTable();
                    long i = 0;
                    while (r.Read() && r.TokenType != JsonToken.EndArray)
                    {
                        Read(l, r, depth);
                        l.RawSetInteger(-2, ++i);
                    }
                    return;
                case JsonToken.Integer:
                    if (r.Value is long n)
                    {
                        l.PushInteger(n);
                    }
                    else
                    {
                        l.PushNumber(Convert.ToDouble(r.Value, CultureInfo.InvariantCulture));
                    }
                    return;
                case JsonToken.Float:
                    l.PushNumber(Convert.ToDouble(r.Value, CultureInfo.InvariantCulture));
                    return;
                case JsonToken.String:
                    LuaDLL.lua_pushstring(l.Handle, (string)r.Value);
                    return;
                case JsonToken.Boolean:
                    l.PushBoolean((bool)r.Value);
                    return;
                case JsonToken.Null:
                    l.PushLightUserData(IntPtr.Zero);
                    return;
            }
            throw new LuaException("Expected value but found " + r.TokenType + " at character " + r.LinePosition);
        }
    }
}
