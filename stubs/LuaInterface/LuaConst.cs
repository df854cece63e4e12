// Stand-in for ToLua's LuaConst: the runtime switches the project sets.
namespace LuaInterface
{
    public static class LuaConst
    {
        // Whether to open LuaSocket; this runtime has no LuaSocket, so LuaClient.OpenLibs has nothing to open for it.
        public static bool openLuaSocket = false;
    }
}
