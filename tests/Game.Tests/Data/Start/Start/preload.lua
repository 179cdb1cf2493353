-- Test preload: loads the game's globals, takes three calls (one a frame) before it is done,
-- records the frame of each call and gives two ids for the game data send filter.
PreloadFrames = {}

return function(testGlobalVarHit)
    PreloadFrames[#PreloadFrames + 1] = Time.frameCount
    if #PreloadFrames == 1 then
        require "Game"
        Game.GameDataSendFilter = { 3, 5 }
    end
    return #PreloadFrames == 3
end
