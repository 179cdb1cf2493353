-- The preload step. EntryPoint requires this module and calls the function it returns once a
-- frame, until it returns true; each call loads one module of the list, so loading spreads over
-- frames. testGlobalVarHit is EntryPoint's TestGlobalVarHit setting.

local modules = { "Game" }
local loaded = 0

return function(testGlobalVarHit)
    if loaded < #modules then
        loaded = loaded + 1
        require(modules[loaded])
    end
    return loaded >= #modules
end
