/*
 * Exposes a Unity LineRenderer to Lua: the useWorldSpace property and the SetWidth, SetColors,
 * SetVertexCount and SetPosition calls, each taking the wrapped renderer as Lua argument 1 and
 * raising a Lua error when Funcs.GetObj yields no LineRenderer. Register builds the method table
 * and publishes it as mtLineRenderer, with the proxy mtpLineRenderer. SetMtLink, run afterwards,
 * chains that table to mtpRenderer and publishes the global LineRenderer table. The shared objs
 * lookup backs get_isnil.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
public class LuaLineRenderer
{
     public static readonly Dictionary<long, object> objs = LuaStatic.objs;


    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_useWorldSpace(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        // Unity's overloaded == also sends a destroyed renderer into this error branch, not only a
        // missing or wrongly typed argument.
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        
        LuaDLL.lua_pushboolean(L, obj.useWorldSpace);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_useWorldSpace(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        // lua_toboolean gives false only for nil and false, so a missing argument turns world
        // space off, while 0 counts as true.
        obj.useWorldSpace = LuaDLL.lua_toboolean(L, 2);

        return 0;
    }
    

    /// <summary>
    /// Arguments 2 and 3 are the start and end widths, in that order; a missing or non-numeric
    /// value becomes 0.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 SetWidth(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
       
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        float t0 = (float)LuaDLL.lua_tonumber(L, 2);
        float t1 = (float)LuaDLL.lua_tonumber(L, 3);
        


        obj.SetWidth(t0, t1);
        
        
        return 0;
    }

      
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 SetColors(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }

        
        // Each color is optional: nil or absent leaves default(Color), transparent black, so
        // calling SetColors with only a start color makes the end transparent black. A non-Color
        // value throws on the unboxing cast.
        Color t0 = default(Color);
        if (!LuaDLL.lua_isnoneornil(L, 2)) {
            t0 = (Color)Funcs.GetObj(L, 2);
        }
        Color t1 = default(Color);
        if (!LuaDLL.lua_isnoneornil(L, 3)) {
            t1 = (Color)Funcs.GetObj(L, 3);
        }
        

        

        obj.SetColors(t0, t1);
        
        
        
        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 SetVertexCount(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        // lua_tointeger gives 0 for a missing argument, which leaves the line with no vertices.
        int t0 = LuaDLL.lua_tointeger(L, 2);
        
        

        obj.SetVertexCount(t0);
        
        
        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 SetPosition(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        // The index is passed unchanged, so Lua callers use the renderer's zero-based positions,
        // not Lua's 1-based convention; valid indices run from 0 to the vertex count set through
        // SetVertexCount, minus one.
        int t0 = LuaDLL.lua_tointeger(L, 2);
        
        
        // Argument 3 is converted to a Vector3 by LuaStatic.ReadVector3FromLua.
        Vector3 t1 = LuaStatic.ReadVector3FromLua(L, 3);
        

        obj.SetPosition(t0, t1);
        
        
        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 __towatch(IntPtr L)
    {

        LineRenderer obj = Funcs.GetObj(L, 1) as LineRenderer;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }

        
        // A fresh dumpedObjs per call means nothing is carried between dumps; the new table is
        // left for Lua as the single result.
        var dumpedObjs = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, obj, "LineRenderer", 0, dumpedObjs);
        
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_isnil(IntPtr L)
    {
        // Same lookup as the other wrappers: a userdata address with no objs entry, or one whose
        // LineRenderer was destroyed, gives true.
        IntPtr ptr_value = LuaDLL.lua_touserdata(L, 1);

        LineRenderer ret_obj = null;
        object got_obj;
		if (objs.TryGetValue(ptr_value.ToInt64(), out got_obj)) {
			ret_obj = (LineRenderer)got_obj;
			LuaDLL.lua_pushboolean(L, ret_obj == null);
		} else {
            LuaDLL.lua_pushboolean(L, true);
		}
        return 1;
    }
    
    public static void Register(IntPtr L)
    {

        LuaDLL.lua_newtable(L);
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_useWorldSpace));
        LuaDLL.lua_setfield(L, -2, "get_useWorldSpace");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_useWorldSpace));
        LuaDLL.lua_setfield(L, -2, "set_useWorldSpace");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetWidth));
        LuaDLL.lua_setfield(L, -2, "SetWidth");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetColors));
        LuaDLL.lua_setfield(L, -2, "SetColors");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetVertexCount));
        LuaDLL.lua_setfield(L, -2, "SetVertexCount");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetPosition));
        LuaDLL.lua_setfield(L, -2, "SetPosition");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
        LuaDLL.lua_setfield(L, -2, "get_isnil");
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
        LuaDLL.lua_setfield(L, -2, "unbind");
        
        // The copy keeps the method table on the stack after setglobal, so the proxy's __index can
        // point at it; the final pop balances the stack.
        LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtLineRenderer");
        
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index");
        LuaDLL.lua_setglobal(L, "mtpLineRenderer");
        
        LuaDLL.lua_pop(L, 1);

    }

   
    public static void SetMtLink(IntPtr L)
    {
        
        // Requires Register to have run for this class and for Renderer, plus the createcstable
        // global; lookups missing from mtLineRenderer then fall through to mtpRenderer.
        LuaDLL.lua_getglobal(L, "mtLineRenderer");
        
        LuaDLL.lua_getglobal(L, "mtpRenderer");
        LuaDLL.lua_setmetatable(L, -2);
        
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "LineRenderer");
        LuaDLL.lua_setfield(L, -2, "name");
        
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
        LuaDLL.lua_setfield(L, -2, "__gc");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
        LuaDLL.lua_setfield(L, -2, "__towatch");

        
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_getglobal(L, "createcstable");
        
        // createcstable receives mtLineRenderer, the named table and the new table, in that order;
        // the new table then becomes the metatable of the global LineRenderer table.
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "LineRenderer");
        LuaDLL.lua_pop(L, 1);
        
        
    }
    
}
}
