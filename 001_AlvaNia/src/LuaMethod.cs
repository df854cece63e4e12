/*
 * Pairs a C# method's name with its Lua-callable function.
 */
using LuaInterface;

/// <summary>
/// CS方法的封装
/// </summary>
public struct LuaMethod
{
    public string name;
    public LuaCSFunction func;

    public LuaMethod(string str, LuaCSFunction f)
    {
        name = str;
        func = f;
    }
}
