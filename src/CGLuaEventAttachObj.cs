/*
 * Describes one attach step in a drama: which object is attached to which host, at which bone,
 * with what offset and rotation, and whether to attach or detach. PushDataToLua expects the target
 * Lua table on top of the stack. Each value pushed lands in that table through lua_setfield(-2),
 * which pops the value.
 */
using System;
using UnityEngine;
using LuaInterface;

public class CGLuaEventAttachObj : CGLuaEvent
{
    
        public enum AttachType
        {
            ATTACH,
            BE_ATTACHED,
        }
    
    public AttachType type;

    public string hostid;		//被绑定的物体
    public string attachmentid; //要绑定在hostid上
    public string hp;
    public string bonename;
    public Vector3 offset;
    public Vector3 rotation;
    public bool attach = true;

    protected override void PushDataToLua(IntPtr L)
    {
        // The enum is sent as a number, so ATTACH arrives as 0 and BE_ATTACHED as 1.
        LuaDLL.lua_pushnumber(L, (int)type);
        LuaDLL.lua_setfield(L, -2, "type");
        LuaDLL.lua_pushstring(L, hostid);
        LuaDLL.lua_setfield(L, -2, "hostid");
        LuaDLL.lua_pushstring(L, attachmentid);
        LuaDLL.lua_setfield(L, -2, "attachmentid");
        LuaDLL.lua_pushstring(L, hp);
        LuaDLL.lua_setfield(L, -2, "hp");
        LuaDLL.lua_pushstring(L, bonename);
        LuaDLL.lua_setfield(L, -2, "bonename");
        LuaDLL.lua_pushboolean(L, attach);
        LuaDLL.lua_setfield(L, -2, "attach");

        LuaStatic.WriteVector3ToLua(L, offset);
        LuaDLL.lua_setfield(L, -2, "offset");

        LuaStatic.WriteVector3ToLua(L, rotation);
        LuaDLL.lua_setfield(L, -2, "rotation");
    }

    public override string GetEventType()
    {
        return "CGLuaEventAttachObj";
    }
}
