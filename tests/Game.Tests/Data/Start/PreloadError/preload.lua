-- Test preload whose function raises a Lua error.
return function(testGlobalVarHit)
    require "Game"
    error("preload failed on purpose")
end
