/*
 * A trigger event whose Lua data holds an id and a radius. The radius is also drawn in the editor
 * as a wire sphere around the object.
 */
using LuaInterface;
using UnityEngine;

public class CGLuaEventTrapTrigger : CGLuaEventTrigger
{
    public string id;
    public float radius = 2;

    protected override void PushDataToLua(System.IntPtr L)
    {
        LuaDLL.lua_pushstring(L, id);
        LuaDLL.lua_setfield(L, -2, "id");
        LuaDLL.lua_pushnumber(L, radius);
        LuaDLL.lua_setfield(L, -2, "radius");
    }

    public override string GetEventType()
    {
        return "CGLuaEventTrapTrigger";
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
}
