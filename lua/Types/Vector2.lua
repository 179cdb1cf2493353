-- Vector2: the value table that stands for a UnityEngine.Vector2 in Lua, { x = , y = }.
-- The C# side builds one through the global _Vector2Ctor_ and reads back its fields x and y.

Vector2 = {}
Vector2.__index = Vector2

function Vector2.New(x, y)
    return setmetatable({ x = x or 0, y = y or 0 }, Vector2)
end

function _Vector2Ctor_(x, y)
    return Vector2.New(x, y)
end

return Vector2
