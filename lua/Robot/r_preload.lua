-- Robot start: with IsRobot=true EntryPoint requires Robot.r_preload instead of preload. Plainest working
-- form: the same start as preload.lua (the robot's own game logic is not in this tree).
return require "preload"
