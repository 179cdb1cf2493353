-- Rect: the value table that stands for a UnityEngine.Rect in Lua,
-- { x = , y = , width = , height = }. The C# side builds one through the global _RectCtor_ and
-- reads back its fields.

Rect = {}
Rect.__index = Rect

function Rect.New(x, y, width, height)
    return setmetatable({ x = x or 0, y = y or 0, width = width or 0, height = height or 0 }, Rect)
end

function _RectCtor_(x, y, width, height)
    return Rect.New(x, y, width, height)
end

return Rect
