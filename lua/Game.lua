-- The globals EntryPoint calls. They keep what they are given in the table Game; there is no game
-- logic here.

Game = {
    UserName = nil,
    Password = nil,
    ServerIP = nil,
    ServerPort = 0,
    CreateConsole = false,
    Started = false,
    Paused = false,
    TickCount = 0,      -- TickGame calls
    TickTime = 0,       -- sum of the deltas TickGame got
    LateTickCount = 0,  -- LateTickGame calls
    LateTickTime = 0,   -- sum of the deltas LateTickGame got
    GameDataSendFilter = {},   -- ids of game data the session does not send
    DontReleaseResPath = {},   -- resource paths the resource manager keeps
}

-- The login settings of EntryPoint: user name, password, server address and port.
function SetUserName(userName, password, serverIP, serverPort)
    Game.UserName = userName
    Game.Password = password
    Game.ServerIP = serverIP
    Game.ServerPort = serverPort
end

function SetCreateConsole(createConsole)
    Game.CreateConsole = createConsole
end

-- An array of ids; EntryPoint puts them into ECGameSession.GameDataSendFilterList.
function GetGameDataSendFilter()
    return Game.GameDataSendFilter
end

-- An array of resource paths; EntryPoint hands each to ResourceManager.AddDonotReleaseOrResolveDepResPath.
function GetDontReleaseResPath()
    return Game.DontReleaseResPath
end

function StartGame()
    Game.Started = true
end

function TickGame(delta)
    Game.TickCount = Game.TickCount + 1
    Game.TickTime = Game.TickTime + delta
end

function LateTickGame(delta)
    Game.LateTickCount = Game.LateTickCount + 1
    Game.LateTickTime = Game.LateTickTime + delta
end

function OnApplicationPause(paused)
    Game.Paused = paused
end

-- Text naming a function for error messages (LuaState.GetFunctionInfo): "source:line" where the
-- function is defined; any other value as text.
function FormatFunctionInfo(f)
    if type(f) ~= "function" then
        return tostring(f)
    end
    local info = debug.getinfo(f, "S")
    return info.short_src .. ":" .. info.linedefined
end
