using LuaInterface;

/// <summary>
/// Registers every class that has a wrap into the Lua state, in its module: UIRect.AnchorPoint.
/// </summary>
public static class LuaBinder
{
	public static void Bind(LuaState L)
	{
		L.BeginModule(null);
		L.BeginModule("UIRect");
		UIRect_AnchorPointWrap.Register(L);
		L.EndModule();
		L.EndModule();
	}
}
