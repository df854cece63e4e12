-- The game's Lua entry: LuaClientMTJ runs Common/Global.lua, then this file, then calls Main(debugFlg).
function Main(debugFlg)
    print("Main", debugFlg)
end
