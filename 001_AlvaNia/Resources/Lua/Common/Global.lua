-- The game's global Lua functions that the C# side calls by name; each prints what it got.
SocketClientLua = {}

function SocketClientLua.DataIn(cmd, data)
    print("SocketClientLua.DataIn", cmd, data)
end

function SocketClientLua.NetStatuHandler(status, msg)
    print("SocketClientLua.NetStatuHandler", status, msg)
end

UIHelper = {}

function UIHelper.KeyDown(key)
    print("UIHelper.KeyDown", key)
    return false
end

function UpdateCameraConfig(...)
    print("UpdateCameraConfig", ...)
end

function DisposeGame()
    print("DisposeGame")
end
