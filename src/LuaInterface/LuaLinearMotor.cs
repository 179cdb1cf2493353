/*
 * Gives Lua a LinearMotor binding with no properties of its own: mtLinearMotor holds only
 * get_isnil and unbind, and the global LinearMotor table carries __towatch. Any other key resolves
 * through the metatable link to mtpMotor that SetMtLink attaches, so the Motor wrapper must be
 * registered before SetMtLink runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
public class LuaLinearMotor
{
     public static readonly Dictionary<long, object> objs = LuaStatic.objs;


    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 __towatch(IntPtr L)
    {

        LinearMotor obj = Funcs.GetObj(L, 1) as LinearMotor;
        
        // Casting to UnityEngine.Object makes the comparison use Unity's overloaded ==, so a
        // destroyed motor counts as null, as does a missing or wrongly typed argument.
        if ((UnityEngine.Object)obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }

        
        var dumpedObjs = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, obj, "LinearMotor", 0, dumpedObjs);
        
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_isnil(IntPtr L)
    {
        IntPtr ptr_value = LuaDLL.lua_touserdata(L, 1);

        LinearMotor ret_obj = null;
        object got_obj;
		if (objs.TryGetValue(ptr_value.ToInt64(), out got_obj)) {
			ret_obj = (LinearMotor)got_obj;
			// The same cast applies here, so a destroyed motor found in objs still reports true.
			LuaDLL.lua_pushboolean(L, (UnityEngine.Object)ret_obj == null);
		} else {
            LuaDLL.lua_pushboolean(L, true);
		}
        return 1;
    }
    
    public static void Register(IntPtr L)
    {

        LuaDLL.lua_newtable(L);
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
        LuaDLL.lua_setfield(L, -2, "get_isnil");
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
        LuaDLL.lua_setfield(L, -2, "unbind");
        
        // Keeps the method table on the stack so the mtpLinearMotor proxy can take it as __index;
        // the final pop balances the stack.
        LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtLinearMotor");
        
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index");
        LuaDLL.lua_setglobal(L, "mtpLinearMotor");
        
        LuaDLL.lua_pop(L, 1);

    }

   
    public static void SetMtLink(IntPtr L)
    {
        
        LuaDLL.lua_getglobal(L, "mtLinearMotor");
        
        LuaDLL.lua_getglobal(L, "mtpMotor");
        LuaDLL.lua_setmetatable(L, -2);
        
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "LinearMotor");
        LuaDLL.lua_setfield(L, -2, "name");
        
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
        LuaDLL.lua_setfield(L, -2, "__gc");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
        LuaDLL.lua_setfield(L, -2, "__towatch");

        
        // createcstable receives mtLinearMotor, the named table and this new table, which then
        // becomes the metatable of the global LinearMotor table.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_getglobal(L, "createcstable");
        
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "LinearMotor");
        LuaDLL.lua_pop(L, 1);
        
        
    }
    
}
}
