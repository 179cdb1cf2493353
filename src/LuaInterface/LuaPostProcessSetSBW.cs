/*
 * Exposes the fields of a PostProcessSetSBW object to Lua as get_/set_ function pairs, with type
 * checks done at runtime. Every accessor reads its target from Lua stack index 1 and, for setters,
 * the new value from index 2. Each one converts between Lua values and the field's C# type:
 * numbers, booleans, an enum, the Color struct and Unity object references. Register builds a
 * method table from these functions and stores it, and an __index proxy for it, as Lua globals.
 * SetMtLink must run after Register and after the base table "mtpPostProcessBase" exists. It
 * chains this table to that base and publishes the class table as the global "PostProcessSetSBW".
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LuaInterface
{
/// <summary>
/// Only static members, so it is never instantiated; it works purely as a container of Lua C
/// functions plus the two setup routines.
/// </summary>
public class LuaPostProcessSetSBW
{
    /// <summary>
    /// Shared registry of wrapped objects, keyed by the userdata pointer as a 64-bit integer; only
    /// get_isnil reads it here. It refers to the same dictionary instance LuaStatic.objs held when
    /// this class was initialised, so a later reassignment of LuaStatic.objs would not be seen
    /// here.
    /// </summary>
    public static readonly Dictionary<long, object> objs = LuaStatic.objs;
    /// <summary>
    /// Getter pattern shared by every get_ function: resolve the receiver from argument 1, push
    /// exactly one value and return 1, which tells Lua the function produced one result.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_ppSimpleMat(IntPtr L)
    {
        // The `as` cast yields null both when nothing resolves and when the resolved object is of
        // another type, so a wrong receiver takes the same error path as a nil one.
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            // LuaStatic.traceback receives the message before lua_error raises it as a Lua error,
            // so the script sees a failure instead of a silently missing value.
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // A null reference is pushed through addGameObject2Lua with an empty type name, so Lua
        // gets a value for an unassigned material as well as for a set one.
        if (self.ppSimpleMat == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            // The third argument tells addGameObject2Lua which Unity type the pushed reference
            // has; it matches the field type, Material.
            LuaStatic.addGameObject2Lua(L, self.ppSimpleMat, "Material");
        }
        return 1;
    }

    /// <summary>
    /// Setter pattern shared by every set_ function: argument 1 is the receiver and argument 2 is
    /// the new value. It returns 0 because nothing is pushed back to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_ppSimpleMat(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Both an explicit nil and a missing second argument clear the field. A call with only the
        // receiver therefore resets the reference to null instead of failing.
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
            // The explicit cast throws an InvalidCastException, not a Lua error, if argument 2
            // resolves to something other than a Material; a null from GetObj passes through
            // unchanged.
            self.ppSimpleMat = (UnityEngine.Material)Funcs.GetObj(L, 2);
        }
        else
        {
            self.ppSimpleMat = null;
        }
        return 0;
    }

    /// <summary>
    /// Same getter pattern as get_ppSimpleMat, with "Shader" as the pushed type name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_postProcessShader(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (self.postProcessShader == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, self.postProcessShader, "Shader");
        }
        return 1;
    }

    /// <summary>
    /// Same nil-clears rule as set_ppSimpleMat, applied to the shader reference.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_postProcessShader(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
            // Argument 2 must resolve to a Shader or null; any other object type makes the cast
            // throw.
            self.postProcessShader = (UnityEngine.Shader)Funcs.GetObj(L, 2);
        }
        else
        {
            self.postProcessShader = null;
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_blurIterations(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // The int field is pushed as a Lua integer, so scripts read a whole number back.
        LuaDLL.lua_pushinteger(L, self.blurIterations);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_blurIterations(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Following the Lua C API, a missing or non-numeric argument converts to 0, so the field
        // becomes 0 instead of raising an error.
        self.blurIterations = (int)LuaDLL.lua_tointeger(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_bloomThreshhold(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // The float field is widened to a Lua number (double) without loss; all the float getters
        // below follow this same path.
        LuaDLL.lua_pushnumber(L, self.bloomThreshhold);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_bloomThreshhold(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Lua numbers are doubles, so the value is narrowed. For example, 0.1 is stored as the
        // nearest float, and reading it back gives about 0.100000001 rather than 0.1. A
        // non-numeric argument stores 0.
        self.bloomThreshhold = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_bloomIntensity(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.bloomIntensity);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_bloomIntensity(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.bloomIntensity = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_bloomBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.bloomBlurSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_bloomBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.bloomBlurSize = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_bloomScreenFilter(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.bloomScreenFilter);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_bloomScreenFilter(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.bloomScreenFilter = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    /// <summary>
    /// Boolean getter: the field is pushed as a Lua boolean, never as 0 or 1.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isSunShaft(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushboolean(L, self.isSunShaft);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isSunShaft(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Lua truthiness applies: only nil and false store false, so passing the number 0 or an
        // empty string sets the flag to true.
        self.isSunShaft = LuaDLL.lua_toboolean(L, 2);
        return 0;
    }

    /// <summary>
    /// Transform getter; same null handling as the other reference getters, with "Transform" as the
    /// type name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sun(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (self.sun == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, self.sun, "Transform");
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sun(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
            // Argument 2 must resolve to a Transform or null; a GameObject or other component
            // would make the cast throw.
            self.sun = (UnityEngine.Transform)Funcs.GetObj(L, 2);
        }
        else
        {
            self.sun = null;
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunThreshhold(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunThreshhold);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunThreshhold(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunThreshhold = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunIntensity(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunIntensity);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunIntensity(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunIntensity = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunBlurSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunBlurSize = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunScreeFilter(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunScreeFilter);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunScreeFilter(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunScreeFilter = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunMaxRadius(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunMaxRadius);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunMaxRadius(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunMaxRadius = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunRangeLow(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunRangeLow);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunRangeLow(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunRangeLow = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunRangeHigh(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.sunRangeHigh);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunRangeHigh(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.sunRangeHigh = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    /// <summary>
    /// Color is a struct and can never be null, so unlike the reference getters there is no null
    /// branch; the value is boxed and passed with the "Color" type name.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_sunColor(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaStatic.addGameObject2Lua(L, self.sunColor, "Color");
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_sunColor(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
            // This is an unboxing cast, so GetObj must return a boxed Color. A null result throws
            // a NullReferenceException, and any other type throws an InvalidCastException.
            self.sunColor = (UnityEngine.Color)Funcs.GetObj(L, 2);
        }
        else
        {
            // For a nil or missing argument the struct is reset to its default, all four channels
            // 0, which is transparent black, rather than to any previous value.
            self.sunColor = new UnityEngine.Color();
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isFly(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushboolean(L, self.isFly);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isFly(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // Same truthiness rule as set_isSunShaft: any value other than nil or false enables it.
        self.isFly = LuaDLL.lua_toboolean(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_flyBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.flyBlurSize);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_flyBlurSize(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.flyBlurSize = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_flyBlurStrength(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.flyBlurStrength);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_flyBlurStrength(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.flyBlurStrength = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_flyBlurStartDist(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        LuaDLL.lua_pushnumber(L, self.flyBlurStartDist);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_flyBlurStartDist(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        self.flyBlurStartDist = (float)LuaDLL.lua_tonumber(L, 2);
        return 0;
    }

    /// <summary>
    /// Texture getter; "Texture2D" is the pushed type name, and a null texture still pushes a
    /// value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_ccLutTex(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (self.ccLutTex == null)
        {
            LuaStatic.addGameObject2Lua(L, null, string.Empty);
        }
        else
        {
            LuaStatic.addGameObject2Lua(L, self.ccLutTex, "Texture2D");
        }
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_ccLutTex(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnoneornil(L, 2))
        {
            // Argument 2 must resolve to a Texture2D or null; a RenderTexture or other texture
            // type makes the cast throw.
            self.ccLutTex = (UnityEngine.Texture2D)Funcs.GetObj(L, 2);
        }
        else
        {
            self.ccLutTex = null;
        }
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_debugPass(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // The enum crosses into Lua as its underlying integer, so scripts compare against numbers,
        // not names.
        LuaDLL.lua_pushinteger(L, (int)self.debugPass);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_debugPass(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // C# enum casts do not check range, so an integer that matches no DebugPass member, e.g.
        // 99, is stored as-is; a non-numeric argument stores the member whose value is 0.
        self.debugPass = (PostProcessSetSBW.DebugPass)LuaDLL.lua_tointeger(L, 2);
        return 0;
    }

    /// <summary>
    /// Debug hook installed as the metatable's __towatch entry by SetMtLink. It builds a Lua-side
    /// snapshot of the object and returns one value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int __towatch(IntPtr L)
    {
        PostProcessSetSBW self = Funcs.GetObj(L, 1) as PostProcessSetSBW;
        if (self == null)
        {
            LuaStatic.traceback(L, "nullobj call");
            LuaDLL.lua_error(L);
            return 1;
        }
        // A fresh dictionary per call, so nothing carries over from one dump to the next.
        Dictionary<object, bool> touched = new Dictionary<object, bool>();
        // The new table is pushed before DumpValue runs, which receives the stack with it on top;
        // depth starts at 0 and the label is the class name.
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, self, "PostProcessSetSBW", 0, touched);
        return 1;
    }

    /// <summary>
    /// Returns true when the Lua handle no longer maps to a live wrapped object. Unlike the other
    /// accessors it never raises an error for a missing receiver.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isnil(IntPtr L)
    {

        // Argument 1 is read as a raw userdata pointer, and its address is the key into the shared
        // registry.
        IntPtr userData = LuaDLL.lua_touserdata(L, 1);
        PostProcessSetSBW self = null;
        object o = null;
        // An address missing from the registry counts as nil, so this returns true instead of
        // failing.
        if (objs.TryGetValue(userData.ToInt64(), out o))
        {
            // A found entry must be a PostProcessSetSBW or null; an entry of another type makes
            // this cast throw. The pushed result is true only when the entry compares equal to
            // null.
            self = (PostProcessSetSBW)o;
            LuaDLL.lua_pushboolean(L, (self == null));
        }
        else
        {
            LuaDLL.lua_pushboolean(L, true);
        }


        return 1;
    }
    /// <summary>
    /// Builds the method table for this class and publishes it twice; the Lua stack is left as it
    /// was found. Must run before SetMtLink, which reads the global set here.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // Stack: [T], where T is the method table. Every pushstdcallcfunction/setfield pair below
        // stores T[name] = function and pops the function, so T stays on top at -2 after each
        // push.
        LuaDLL.lua_newtable(L);

        LuaDLL.lua_pushstdcallcfunction(L, get_ppSimpleMat);
        LuaDLL.lua_setfield(L, -2, "get_ppSimpleMat");
        LuaDLL.lua_pushstdcallcfunction(L, set_ppSimpleMat);
        LuaDLL.lua_setfield(L, -2, "set_ppSimpleMat");

        LuaDLL.lua_pushstdcallcfunction(L, get_postProcessShader);
        LuaDLL.lua_setfield(L, -2, "get_postProcessShader");
        LuaDLL.lua_pushstdcallcfunction(L, set_postProcessShader);
        LuaDLL.lua_setfield(L, -2, "set_postProcessShader");

        LuaDLL.lua_pushstdcallcfunction(L, get_blurIterations);
        LuaDLL.lua_setfield(L, -2, "get_blurIterations");
        LuaDLL.lua_pushstdcallcfunction(L, set_blurIterations);
        LuaDLL.lua_setfield(L, -2, "set_blurIterations");

        LuaDLL.lua_pushstdcallcfunction(L, get_bloomThreshhold);
        LuaDLL.lua_setfield(L, -2, "get_bloomThreshhold");
        LuaDLL.lua_pushstdcallcfunction(L, set_bloomThreshhold);
        LuaDLL.lua_setfield(L, -2, "set_bloomThreshhold");

        LuaDLL.lua_pushstdcallcfunction(L, get_bloomIntensity);
        LuaDLL.lua_setfield(L, -2, "get_bloomIntensity");
        LuaDLL.lua_pushstdcallcfunction(L, set_bloomIntensity);
        LuaDLL.lua_setfield(L, -2, "set_bloomIntensity");

        LuaDLL.lua_pushstdcallcfunction(L, get_bloomBlurSize);
        LuaDLL.lua_setfield(L, -2, "get_bloomBlurSize");
        LuaDLL.lua_pushstdcallcfunction(L, set_bloomBlurSize);
        LuaDLL.lua_setfield(L, -2, "set_bloomBlurSize");

        LuaDLL.lua_pushstdcallcfunction(L, get_bloomScreenFilter);
        LuaDLL.lua_setfield(L, -2, "get_bloomScreenFilter");
        LuaDLL.lua_pushstdcallcfunction(L, set_bloomScreenFilter);
        LuaDLL.lua_setfield(L, -2, "set_bloomScreenFilter");

        LuaDLL.lua_pushstdcallcfunction(L, get_isSunShaft);
        LuaDLL.lua_setfield(L, -2, "get_isSunShaft");
        LuaDLL.lua_pushstdcallcfunction(L, set_isSunShaft);
        LuaDLL.lua_setfield(L, -2, "set_isSunShaft");

        LuaDLL.lua_pushstdcallcfunction(L, get_sun);
        LuaDLL.lua_setfield(L, -2, "get_sun");
        LuaDLL.lua_pushstdcallcfunction(L, set_sun);
        LuaDLL.lua_setfield(L, -2, "set_sun");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunThreshhold);
        LuaDLL.lua_setfield(L, -2, "get_sunThreshhold");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunThreshhold);
        LuaDLL.lua_setfield(L, -2, "set_sunThreshhold");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunIntensity);
        LuaDLL.lua_setfield(L, -2, "get_sunIntensity");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunIntensity);
        LuaDLL.lua_setfield(L, -2, "set_sunIntensity");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunBlurSize);
        LuaDLL.lua_setfield(L, -2, "get_sunBlurSize");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunBlurSize);
        LuaDLL.lua_setfield(L, -2, "set_sunBlurSize");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunScreeFilter);
        LuaDLL.lua_setfield(L, -2, "get_sunScreeFilter");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunScreeFilter);
        LuaDLL.lua_setfield(L, -2, "set_sunScreeFilter");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunMaxRadius);
        LuaDLL.lua_setfield(L, -2, "get_sunMaxRadius");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunMaxRadius);
        LuaDLL.lua_setfield(L, -2, "set_sunMaxRadius");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunRangeLow);
        LuaDLL.lua_setfield(L, -2, "get_sunRangeLow");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunRangeLow);
        LuaDLL.lua_setfield(L, -2, "set_sunRangeLow");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunRangeHigh);
        LuaDLL.lua_setfield(L, -2, "get_sunRangeHigh");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunRangeHigh);
        LuaDLL.lua_setfield(L, -2, "set_sunRangeHigh");

        LuaDLL.lua_pushstdcallcfunction(L, get_sunColor);
        LuaDLL.lua_setfield(L, -2, "get_sunColor");
        LuaDLL.lua_pushstdcallcfunction(L, set_sunColor);
        LuaDLL.lua_setfield(L, -2, "set_sunColor");

        LuaDLL.lua_pushstdcallcfunction(L, get_isFly);
        LuaDLL.lua_setfield(L, -2, "get_isFly");
        LuaDLL.lua_pushstdcallcfunction(L, set_isFly);
        LuaDLL.lua_setfield(L, -2, "set_isFly");

        LuaDLL.lua_pushstdcallcfunction(L, get_flyBlurSize);
        LuaDLL.lua_setfield(L, -2, "get_flyBlurSize");
        LuaDLL.lua_pushstdcallcfunction(L, set_flyBlurSize);
        LuaDLL.lua_setfield(L, -2, "set_flyBlurSize");

        LuaDLL.lua_pushstdcallcfunction(L, get_flyBlurStrength);
        LuaDLL.lua_setfield(L, -2, "get_flyBlurStrength");
        LuaDLL.lua_pushstdcallcfunction(L, set_flyBlurStrength);
        LuaDLL.lua_setfield(L, -2, "set_flyBlurStrength");

        LuaDLL.lua_pushstdcallcfunction(L, get_flyBlurStartDist);
        LuaDLL.lua_setfield(L, -2, "get_flyBlurStartDist");
        LuaDLL.lua_pushstdcallcfunction(L, set_flyBlurStartDist);
        LuaDLL.lua_setfield(L, -2, "set_flyBlurStartDist");

        LuaDLL.lua_pushstdcallcfunction(L, get_ccLutTex);
        LuaDLL.lua_setfield(L, -2, "get_ccLutTex");
        LuaDLL.lua_pushstdcallcfunction(L, set_ccLutTex);
        LuaDLL.lua_setfield(L, -2, "set_ccLutTex");

        LuaDLL.lua_pushstdcallcfunction(L, get_debugPass);
        LuaDLL.lua_setfield(L, -2, "get_debugPass");
        LuaDLL.lua_pushstdcallcfunction(L, set_debugPass);
        LuaDLL.lua_setfield(L, -2, "set_debugPass");


        // get_isnil is registered like a property getter, so scripts can test whether the handle
        // is still live without triggering the nullobj error.
        LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
        LuaDLL.lua_setfield(L, -2, "get_isnil");
        // "unbind" is bound to a LuaStatic function, not one from this class, so scripts use it
        // through this table.
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
        LuaDLL.lua_setfield(L, -2, "unbind");

        // T is duplicated because setglobal pops its value: after this, global mtPostProcessSetSBW
        // = T and the stack is back to [T].
        LuaDLL.lua_pushvalue(L, -1);
        LuaDLL.lua_setglobal(L, "mtPostProcessSetSBW");
        // Stack: [T, P]; pushing T again and setting P.__index = T leaves [T, P], so P can act as
        // a metatable whose missing lookups go to T.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushvalue(L, -2);
        LuaDLL.lua_setfield(L, -2, "__index");
        // Global mtpPostProcessSetSBW = P; setglobal pops P, leaving [T].
        LuaDLL.lua_setglobal(L, "mtpPostProcessSetSBW");
        // Pops T, so the stack ends exactly as it started.
        LuaDLL.lua_pop(L, 1);
    }
    /// <summary>
    /// Links this class to its base and creates the global class table. Requires
    /// mtPostProcessSetSBW from Register and the global mtpPostProcessBase to exist already. If
    /// either were missing, the nil values would reach lua_setmetatable and the chain would not
    /// form.
    /// </summary>
    public static void SetMtLink(IntPtr L)
    {
        // Stack: [T, B], where B is the base class's proxy table.
        LuaDLL.lua_getglobal(L, "mtPostProcessSetSBW");
        LuaDLL.lua_getglobal(L, "mtpPostProcessBase");
        // B becomes T's metatable and is popped, leaving [T]; lookups that miss in T then follow
        // B's metamethods, including any __index it defines.
        LuaDLL.lua_setmetatable(L, -2);
        // Stack: [T, M], where M will be the class table; its "name" field carries the class name
        // as a string.
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "PostProcessSetSBW");
        LuaDLL.lua_setfield(L, -2, "name");

        // GC and watch hooks go on M, so M is used as a metatable elsewhere, not just as a plain
        // table.
        LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
        LuaDLL.lua_setfield(L, -2, "__gc");
        LuaDLL.lua_pushstdcallcfunction(L, __towatch);
        LuaDLL.lua_setfield(L, -2, "__towatch");
        // Stack: [T, M, G]; G is an empty table that later becomes M's metatable.
        LuaDLL.lua_newtable(L);

        // Stack: [T, M, G, f]. After this push, index -4 is T.
        LuaDLL.lua_getglobal(L, "createcstable");
        // Each push shifts the stack by one, so the three identical pushvalue(-4) calls copy T,
        // then M, then G, giving f(T, M, G).
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        // The function and its three arguments are consumed with no results requested; on success
        // the stack is back to [T, M, G].
        LuaDLL.lua_pcall(L, 3, 0, 0);

        // G, on top, becomes M's metatable and is popped, leaving [T, M].
        LuaDLL.lua_setmetatable(L, -2);
        // setglobal pops M, so global PostProcessSetSBW = M and the stack is [T].
        LuaDLL.lua_setglobal(L, "PostProcessSetSBW");
        // Pops T, restoring the stack to its state before the call.
        LuaDLL.lua_pop(L, 1);
    }

}
}
