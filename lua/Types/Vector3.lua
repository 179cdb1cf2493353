-- Vector3 and Vector4: the value tables that stand for UnityEngine.Vector3 and Vector4 in Lua,
-- { x = , y = , z = } and { x = , y = , z = , w = }. The C# side builds them through the globals
-- _Vector3Ctor_ and _Vector4Ctor_ and reads back their fields.

Vector3 = {}
Vector3.__index = Vector3

function Vector3.New(x, y, z)
    return setmetatable({ x = x or 0, y = y or 0, z = z or 0 }, Vector3)
end

function _Vector3Ctor_(x, y, z)
    return Vector3.New(x, y, z)
end

Vector4 = {}
Vector4.__index = Vector4

function Vector4.New(x, y, z, w)
    return setmetatable({ x = x or 0, y = y or 0, z = z or 0, w = w or 0 }, Vector4)
end

function _Vector4Ctor_(x, y, z, w)
    return Vector4.New(x, y, z, w)
end

return Vector3
