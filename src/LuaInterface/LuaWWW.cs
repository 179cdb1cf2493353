/*
 * Exposes UnityEngine.WWW to Lua: two URL escaping helpers and a debug dump hook, wired into Lua
 * tables by Register and then SetMtLink. Register must run first, because SetMtLink reads back the
 * mtWWW global that Register sets, and both leave the Lua stack balanced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using AOT;

namespace LuaInterface
{
    public class LuaWWW
    {
        public LuaWWW()
        {
        }

	/// <summary>
	/// This is the same dictionary instance as LuaStatic.objs, keyed by userdata address as Int64.
	/// </summary>
	public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int EscapeURL(System.IntPtr L)
        {
            System.String s = null;
            // Argument 1 is read as a string, and the escaped result is the single value returned
            // to Lua.
            s = LuaDLL.lua_tostring(L, 1);
            System.String ret = UnityEngine.WWW.EscapeURL(s);
                LuaDLL.lua_pushstring(L, ret);
            return 1;
            
        }
        
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int UnEscapeURL(System.IntPtr L)
        {
            System.String s = null;
            s = LuaDLL.lua_tostring(L, 1);
            System.String ret = UnityEngine.WWW.UnEscapeURL(s);
                LuaDLL.lua_pushstring(L, ret);
            return 1;
            
        }
        
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int __towatch(System.IntPtr L)
	{   
		// The result is cast with as, so any argument that is not a WWW takes the error branch.
		UnityEngine.WWW variable = Funcs.GetObj(L, 1) as UnityEngine.WWW;
		if (variable == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		var visited = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, variable, "WWW", 0, visited);
		return 1;
	}

	


	public static void Register(System.IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, EscapeURL);
            LuaDLL.lua_setfield(L, -2, "EscapeURL");
            LuaDLL.lua_pushstdcallcfunction(L, UnEscapeURL);
            LuaDLL.lua_setfield(L, -2, "UnEscapeURL");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The one library table ends up reachable two ways: as global mtWWW, and as the
            // __index of global mtpWWW. The final pop drops the original reference.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtWWW");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpWWW");
            LuaDLL.lua_pop(L, 1);
        }

        
	public static void SetMtLink(System.IntPtr L)
	{
	    LuaDLL.lua_getglobal(L, "mtWWW");
                        
	    LuaDLL.lua_newtable(L); // the MetaTable of the userData table
		LuaDLL.lua_pushstring(L, "WWW");
	      	LuaDLL.lua_setfield(L, -2, "name");  
	    	
	    	//gc
	    	LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
	    	LuaDLL.lua_setfield(L, -2, "__gc");  
	    	
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
	    
	    LuaDLL.lua_newtable(L);//the userData table
		LuaDLL.lua_getglobal(L, "createcstable");
		// Each -4 copies the value three below the top, so createcstable receives mtWWW, the named
		// table and the empty table. After pcall, the empty table becomes the named table's
		// metatable, the named table becomes global WWW, and mtWWW is popped.
		LuaDLL.lua_pushvalue(L, -4); //copy mtWWW
                LuaDLL.lua_pushvalue(L, -4);//copy the library table
                LuaDLL.lua_pushvalue(L, -4);
                LuaDLL.lua_pcall (L, 3, 0, 0); 	        	        
		LuaDLL.lua_setmetatable(L, -2);
	    LuaDLL.lua_setglobal(L, "WWW");
	    LuaDLL.lua_pop(L, 1);
	}
	

    }
}
