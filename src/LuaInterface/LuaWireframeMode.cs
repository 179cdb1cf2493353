/*
 * Binds WireframeMode objects for Lua: an isnil check against the shared bound-object map, a debug
 * dump hook, and table wiring done by Register and then SetMtLink. SetMtLink makes
 * mtpMonoBehaviour the metatable of mtWireframeMode, so a key missing from mtWireframeMode is
 * looked up through that table.
 */
using System;
using System.Collections.Generic;
using AOT;

namespace LuaInterface
{
    public class LuaWireframeMode
    {
        public LuaWireframeMode()
        {
        }

	public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int __towatch(System.IntPtr L)
	{   
		// An argument that is not a WireframeMode raises a Lua error with a traceback instead of
		// being dumped.
		WireframeMode variable = Funcs.GetObj(L, 1) as WireframeMode;
		if (variable ==null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;
		}
		var visited = new Dictionary<object, bool>();
		LuaDLL.lua_newtable(L);
		LuaDump.DumpValue(L, variable, "WireframeMode", 0, visited);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	public static int get_isnil(IntPtr L)
	{	    
            // The userdata address is the key into objs. An address with no entry yields true, and
            // a bound entry yields whether the stored object equals null. For example, a userdata
            // that was never bound pushes true.
            IntPtr ud = LuaDLL.lua_touserdata(L,1);
            WireframeMode obj = null;
            object _obj = null;
            if (objs.TryGetValue(ud.ToInt64(),out _obj))
            {
                obj = (WireframeMode)_obj;
                LuaDLL.lua_pushboolean(L ,obj==null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
	}


	public static void Register(System.IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The library table holding get_isnil and unbind becomes global mtWireframeMode and
            // also the __index of global mtpWireframeMode.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtWireframeMode");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpWireframeMode");
            LuaDLL.lua_pop(L, 1);
        }

        
	public static void SetMtLink(System.IntPtr L)
	{
	    LuaDLL.lua_getglobal(L, "mtWireframeMode");
	    LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
		
	    // This pops mtpMonoBehaviour and sets it as the metatable of mtWireframeMode, which stays
	    // on top for the steps below.
	    LuaDLL.lua_setmetatable(L, -2);
	    LuaDLL.lua_newtable(L); // the MetaTable of the userData table
		LuaDLL.lua_pushstring(L, "WireframeMode");
	      	LuaDLL.lua_setfield(L, -2, "name");  
	    	
	    	//gc
	    	LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
	    	LuaDLL.lua_setfield(L, -2, "__gc");  
	    	
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
	    
	    LuaDLL.lua_newtable(L);//the userData table
		LuaDLL.lua_getglobal(L, "createcstable");
		// createcstable gets mtWireframeMode, the named table and the empty table. The empty table
		// then becomes the named table's metatable, the named table is published as global
		// WireframeMode, and mtWireframeMode is popped.
		LuaDLL.lua_pushvalue(L, -4); //copy mtWireframeMode
                LuaDLL.lua_pushvalue(L, -4);//copy the library table
                LuaDLL.lua_pushvalue(L, -4);
                LuaDLL.lua_pcall (L, 3, 0, 0); 	        	        
		LuaDLL.lua_setmetatable(L, -2);
	    LuaDLL.lua_setglobal(L, "WireframeMode");
	    LuaDLL.lua_pop(L, 1);
	    
	}
	

    }
}
