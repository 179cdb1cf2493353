/*
 * Exposes a Unity Light component to Lua as C# callbacks that read or write its type, color,
 * intensity, shadow settings, culling mask and range. Each callback takes the wrapped Light as Lua
 * argument 1, resolves it through Funcs.GetObj, and raises a Lua error when that yields nothing.
 * Register must run first: it builds the method table and publishes it as the global mtLight,
 * along with a proxy mtpLight whose __index points at it. SetMtLink runs afterwards, once
 * mtpBehaviour and createcstable exist; it chains mtLight to the Behaviour table and builds the
 * global Light table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
public class LuaLight
{
     /// <summary>
     /// Holds the dictionary LuaStatic.objs refers to when this class is initialised, the same one
     /// LuaLineRenderer and LuaLinearMotor copy; get_isnil looks entries up in it by userdata
     /// address.
     /// </summary>
     public static readonly Dictionary<long, object> objs = LuaStatic.objs;


    /// <summary>
    /// Getter: pushes the light type as its underlying enum integer, so Lua compares it against
    /// numbers, not names; returns 1 for the one value pushed.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_type(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        // `as` yields null both when argument 1 is missing and when it holds something other than
        // a Light, and Light's == inherited from UnityEngine.Object also treats a destroyed
        // component as null, so all three cases reach this branch.
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            // lua_error raises the error and unwinds back into Lua, so the return that follows
            // only satisfies the compiler.
            LuaDLL.lua_error(L);
            return 1;
        }


        
        
        LuaDLL.lua_pushinteger(L, (int)obj.type);

        return 1;
    }

      
    
    /// <summary>
    /// Setter: lua_tointeger gives 0 for a missing or non-numeric argument 2, and the enum cast
    /// does no range check, so any integer reaches the Light unchanged; returns 0 because nothing
    /// is pushed.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_type(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        obj.type = (UnityEngine.LightType)LuaDLL.lua_tointeger(L, 2);

        return 0;
    }

      
    
    /// <summary>
    /// Color is a struct, so the value handed to LuaStatic.addGameObject2Lua is a boxed copy;
    /// changing that copy does not alter the light until it is passed back through set_color.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_color(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        
        LuaStatic.addGameObject2Lua(L, obj.color, "Color");

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_color(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        // A nil or absent argument 2 resets the color to default(Color), all four channels 0
        // (transparent black); anything else is unboxed with a direct cast, which throws
        // InvalidCastException if the stored object is not a Color.
        if (!LuaDLL.lua_isnoneornil(L, 2)) {
            obj.color = (Color)Funcs.GetObj(L, 2);
        } else {
            obj.color = default(Color);
        }

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_intensity(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        // The float intensity widens to a Lua number without loss.
        LuaDLL.lua_pushnumber(L, obj.intensity);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_intensity(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        // lua_tonumber returns a double that is narrowed to float here; a missing or non-numeric
        // argument gives 0, so the intensity becomes 0 rather than staying as it was.
        // set_shadowStrength, set_shadowBias and set_range read their argument the same way.
        obj.intensity = (float)LuaDLL.lua_tonumber(L, 2);

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_shadows(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        
        // Same integer form as get_type, here for the LightShadows enum.
        LuaDLL.lua_pushinteger(L, (int)obj.shadows);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_shadows(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        // Same unchecked enum cast as set_type, so an integer outside LightShadows is still
        // stored.
        obj.shadows = (UnityEngine.LightShadows)LuaDLL.lua_tointeger(L, 2);

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_shadowStrength(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        LuaDLL.lua_pushnumber(L, obj.shadowStrength);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_shadowStrength(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        obj.shadowStrength = (float)LuaDLL.lua_tonumber(L, 2);

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_shadowBias(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        LuaDLL.lua_pushnumber(L, obj.shadowBias);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_shadowBias(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        obj.shadowBias = (float)LuaDLL.lua_tonumber(L, 2);

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_cullingMask(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        // The culling mask is a layer bitmask passed as a plain integer both ways; for example 256
        // (1 << 8) limits the light to layer 8, and -1 sets every bit.
        LuaDLL.lua_pushinteger(L, obj.cullingMask);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_cullingMask(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        
        obj.cullingMask = LuaDLL.lua_tointeger(L, 2);

        return 0;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_range(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        LuaDLL.lua_pushnumber(L, obj.range);

        return 1;
    }

      
    
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 set_range(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }


        obj.range = (float)LuaDLL.lua_tonumber(L, 2);

        return 0;
    }

      
    
    /// <summary>
    /// Debug view: pushes a new table, then hands the light, the label "Light" and a fresh
    /// dumpedObjs dictionary to LuaDump.DumpValue, so no state carries over between calls;
    /// returning 1 gives Lua the top stack slot.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 __towatch(IntPtr L)
    {

        Light obj = Funcs.GetObj(L, 1) as Light;
        
        if (obj == null) {

            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }

        
        var dumpedObjs = new Dictionary<object, bool>();
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, obj, "Light", 0, dumpedObjs);
        
        return 1;
    }

    /// <summary>
    /// Answers true when the Lua value no longer maps to a live Light, using the userdata address
    /// at index 1 as the key into objs. An address with no entry gives true; a found entry is cast
    /// to Light, which throws if another type is stored, and Unity's == reports a destroyed
    /// component as null. Unlike the other callbacks it never raises the nullobj error.
    /// </summary>
    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    public static Int32 get_isnil(IntPtr L)
    {
        IntPtr ptr_value = LuaDLL.lua_touserdata(L, 1);

        Light ret_obj = null;
        object got_obj;
		if (objs.TryGetValue(ptr_value.ToInt64(), out got_obj)) {
			ret_obj = (Light)got_obj;
			LuaDLL.lua_pushboolean(L, ret_obj == null);
		} else {
            LuaDLL.lua_pushboolean(L, true);
		}
        return 1;
    }
    
    /// <summary>
    /// Builds the method table from the property callbacks, get_isnil and unbind
    /// (LuaStatic.removeGameObjectFrameCache); __towatch is attached in SetMtLink instead. The Lua
    /// stack ends as it started.
    /// </summary>
    public static void Register(IntPtr L)
    {

        LuaDLL.lua_newtable(L);
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_type));
        LuaDLL.lua_setfield(L, -2, "get_type");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_type));
        LuaDLL.lua_setfield(L, -2, "set_type");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_color));
        LuaDLL.lua_setfield(L, -2, "get_color");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_color));
        LuaDLL.lua_setfield(L, -2, "set_color");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_intensity));
        LuaDLL.lua_setfield(L, -2, "get_intensity");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_intensity));
        LuaDLL.lua_setfield(L, -2, "set_intensity");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shadows));
        LuaDLL.lua_setfield(L, -2, "get_shadows");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shadows));
        LuaDLL.lua_setfield(L, -2, "set_shadows");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shadowStrength));
        LuaDLL.lua_setfield(L, -2, "get_shadowStrength");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shadowStrength));
        LuaDLL.lua_setfield(L, -2, "set_shadowStrength");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shadowBias));
        LuaDLL.lua_setfield(L, -2, "get_shadowBias");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shadowBias));
        LuaDLL.lua_setfield(L, -2, "set_shadowBias");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_cullingMask));
        LuaDLL.lua_setfield(L, -2, "get_cullingMask");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_cullingMask));
        LuaDLL.lua_setfield(L, -2, "set_cullingMask");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_range));
        LuaDLL.lua_setfield(L, -2, "get_range");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_range));
        LuaDLL.lua_setfield(L, -2, "set_range");
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
        LuaDLL.lua_setfield(L, -2, "get_isnil");
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
        LuaDLL.lua_setfield(L, -2, "unbind");
        
        // Copies the table before setglobal pops it, so the original stays on the stack for the
        // proxy built next.
        LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtLight");
        
        // mtpLight is a separate table whose __index is mtLight, so any table given mtpLight as
        // its metatable falls back to mtLight for keys it lacks.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index");
        LuaDLL.lua_setglobal(L, "mtpLight");
        
        // Pops the method table left over from the copy step.
        LuaDLL.lua_pop(L, 1);

    }

   
    /// <summary>
    /// Must run after Register for this class and for Behaviour, and after createcstable is
    /// defined, or the getglobal calls push nil. Making mtpBehaviour the metatable of mtLight means
    /// a key missing from mtLight is looked up in the Behaviour method table next.
    /// </summary>
    public static void SetMtLink(IntPtr L)
    {
        
        LuaDLL.lua_getglobal(L, "mtLight");
        
        LuaDLL.lua_getglobal(L, "mtpBehaviour");
        LuaDLL.lua_setmetatable(L, -2);
        
        // This table becomes the global Light and carries the name, __gc and __towatch entries.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "Light");
        LuaDLL.lua_setfield(L, -2, "name");
        
        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
        LuaDLL.lua_setfield(L, -2, "__gc");

        
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
        LuaDLL.lua_setfield(L, -2, "__towatch");

        
        // The stack now holds mtLight, the Light table, a new table and createcstable; each
        // pushvalue -4 copies the next of the first three, so createcstable receives them in that
        // order. pcall keeps no results, and its status is not read.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_getglobal(L, "createcstable");
        
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        // Pops the third table and makes it the metatable of the Light table; setglobal then
        // publishes the Light table, and the final pop removes mtLight, leaving the stack
        // balanced.
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "Light");
        LuaDLL.lua_pop(L, 1);
        
        
    }
    
}
}
