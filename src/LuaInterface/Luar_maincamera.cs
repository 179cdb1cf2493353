/*
 * Exposes r_maincamera to Lua through a method table holding only get_isnil and unbind, whose
 * metatable is the global mtpMonoBehaviour. Register must run before SetMtLink, which reads
 * mtr_maincamera back and publishes the global r_maincamera.
 */
using System;
using LuaInterface;
using System.Collections.Generic;

namespace LuaInterface
{
public class Luar_maincamera
{
	public Luar_maincamera()
	{
    }

    public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int __towatch(IntPtr L)
	{
		r_maincamera self = Funcs.GetObj(L, 1) as r_maincamera;		
		if (self == null)
		{
			LuaStatic.traceback(L, "nullobj call");
			LuaDLL.lua_error(L);
			return 1;        
		}
        // Pushes a fresh table, then passes self and a visited dictionary to LuaDump.DumpValue,
        // and returns one result.
        var visited = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, self, "r_maincamera", 0, visited);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isnil(IntPtr L)
	{
		// The userdata address is the key into the shared objs dictionary. An address with no
		// entry reports true, and a found entry reports whether the stored object is null.
		IntPtr iudata = LuaDLL.lua_touserdata(L, 1);
		r_maincamera self = null; object obj = null;
		if (objs.TryGetValue(iudata.ToInt64(), out obj))
		{
			self = (r_maincamera)obj;
			LuaDLL.lua_pushboolean(L, self == null );
		}
		else
		{
			LuaDLL.lua_pushboolean(L, true);
		}
		return 1;
	}

    public static void Register(IntPtr L)
    {
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
        LuaDLL.lua_setfield(L, -2, "get_isnil");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
        LuaDLL.lua_setfield(L, -2, "unbind");
		// The copy feeds lua_setglobal, while the original becomes the __index of mtpr_maincamera
		// and is popped at the end.
		LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtr_maincamera");
        
        LuaDLL.lua_newtable(L);
		LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index"); 
        LuaDLL.lua_setglobal(L, "mtpr_maincamera");

		LuaDLL.lua_pop(L, 1);
    }

    public static void SetMtLink(IntPtr L)
    {		
        LuaDLL.lua_getglobal(L, "mtr_maincamera");
        LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
        LuaDLL.lua_setmetatable(L, -2);      
        LuaDLL.lua_newtable(L);       
        LuaDLL.lua_pushstring(L, "r_maincamera");
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);  
        LuaDLL.lua_setfield(L, -2, "__gc");   
        LuaDLL.lua_pushstdcallcfunction(L, __towatch);
        LuaDLL.lua_setfield(L, -2, "__towatch");
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_getglobal(L, "createcstable");
        // Passes the method table, the name/__gc/__towatch table and a fresh table to
        // createcstable. The fresh table then becomes the second table's metatable.
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);   
        LuaDLL.lua_pushvalue(L, -4);   
        LuaDLL.lua_pcall(L, 3, 0, 0);
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "r_maincamera");
        LuaDLL.lua_pop(L, 1);
    }
}
}
