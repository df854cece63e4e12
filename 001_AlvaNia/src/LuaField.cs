/*
 * Holds a C# member's name together with its getter and setter callbacks for Lua.
 */
using LuaInterface;

/// <summary>
/// CS属性/字段的封装
/// </summary>
public struct LuaField
{
    public string name;
    public LuaCSFunction getter;
    public LuaCSFunction setter;

    public LuaField(string str, LuaCSFunction g, LuaCSFunction s)
    {
        name = str;
        getter = g;
        setter = s;
    }
}
