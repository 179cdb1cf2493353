/*
 * Exposes Unity's static QualitySettings to a Lua state through functions that native Lua code
 * calls, each reading its arguments from the Lua stack and pushing its results there. Getters push
 * one value and return 1, and setters read the new value from stack slot 1 and return 0. Enum
 * properties cross the boundary as plain integers, and float properties cross as Lua numbers.
 * Register builds a table of these functions, stores it as the global mtQualitySettings, and
 * stores a second global, mtpQualitySettings, whose __index points at that table. SetMtLink reads
 * mtQualitySettings and mtpObject back from the globals, so it relies on both already existing,
 * and it builds the global QualitySettings table through the Lua function createcstable.
 */
using LuaInterface;
using System;
using System.Collections.Generic;
using UnityEngine;


namespace LuaInterface
{
    public class LuaQualitySettings
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, not a copy, so entries added
        /// elsewhere are visible here. get_isnil looks up userdata addresses in it, keyed by their
        /// 64-bit value.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// The attribute marks the method as callable from native code, as ahead-of-time compiled
        /// Mono and IL2CPP builds require for Lua callbacks. get_names returns a new Lua array of
        /// the quality level names with 1-based keys, so the first name lands at key 1. When there
        /// are no names it returns an empty table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_names(IntPtr L)
        {
            int num = 0;
            LuaDLL.lua_newtable(L);
            // The table stays at the stack top between iterations because each settable below pops
            // the key and the value it used.
            foreach (string current in QualitySettings.names)
            {
                LuaDLL.lua_pushstring(L, current);
                num++;
                LuaDLL.lua_pushnumber(L, (double)num);
                // Before this call the stack is table, name, index, and the insert turns it into
                // table, index, name. That order lets settable at -3 store table[index] = name and
                // then pop both entries.
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            // The single result is the filled table, which is still on the stack.
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_currentLevel(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.currentLevel);
            return 1;
        }
        /// <summary>
        /// Reads the new level from the first argument, not from a receiver object. The integer is
        /// cast straight to the enum and is not range-checked here. Under the standard Lua C API,
        /// an argument that cannot be converted to a number reads as 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_currentLevel(IntPtr L)
        {
            // The integer-to-enum cast keeps whatever number arrives, even one with no named
            // member.
            QualitySettings.currentLevel = (QualityLevel)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_pixelLightCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.pixelLightCount);
            return 1;
        }
        /// <summary>
        /// Follows the same pattern as every integer setter in this class: slot 1 is converted and
        /// assigned directly, and the method returns no values to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_pixelLightCount(IntPtr L)
        {
            QualitySettings.pixelLightCount = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_shadowProjection(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.shadowProjection);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_shadowProjection(IntPtr L)
        {
            QualitySettings.shadowProjection = (ShadowProjection)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_shadowCascades(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.shadowCascades);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_shadowCascades(IntPtr L)
        {
            QualitySettings.shadowCascades = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_shadowDistance(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, (double)QualitySettings.shadowDistance);
            return 1;
        }
        /// <summary>
        /// Lua numbers are doubles, so the getter widens the float and this setter narrows the
        /// value back to float.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_shadowDistance(IntPtr L)
        {
            // Narrowing to float can lose precision, so 0.1 read back from get_shadowDistance
            // returns float 0.1 as a double, not exactly 0.1.
            QualitySettings.shadowDistance = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_masterTextureLimit(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.masterTextureLimit);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_masterTextureLimit(IntPtr L)
        {
            QualitySettings.masterTextureLimit = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_anisotropicFiltering(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.anisotropicFiltering);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_anisotropicFiltering(IntPtr L)
        {
            QualitySettings.anisotropicFiltering = (AnisotropicFiltering)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_lodBias(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, (double)QualitySettings.lodBias);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_lodBias(IntPtr L)
        {
            QualitySettings.lodBias = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_maximumLODLevel(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.maximumLODLevel);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_maximumLODLevel(IntPtr L)
        {
            QualitySettings.maximumLODLevel = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_particleRaycastBudget(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.particleRaycastBudget);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_particleRaycastBudget(IntPtr L)
        {
            QualitySettings.particleRaycastBudget = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        /// <summary>
        /// Booleans cross as real Lua booleans, not as integers.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_softVegetation(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, QualitySettings.softVegetation);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_softVegetation(IntPtr L)
        {
            // Follows Lua truthiness: only nil and false give false, so passing 0 from Lua sets
            // the property to true.
            QualitySettings.softVegetation = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_maxQueuedFrames(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.maxQueuedFrames);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_maxQueuedFrames(IntPtr L)
        {
            QualitySettings.maxQueuedFrames = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_vSyncCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.vSyncCount);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_vSyncCount(IntPtr L)
        {
            QualitySettings.vSyncCount = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_antiAliasing(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, QualitySettings.antiAliasing);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_antiAliasing(IntPtr L)
        {
            QualitySettings.antiAliasing = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        /// <summary>
        /// Only getters are registered for desiredColorSpace and activeColorSpace, so Lua can read
        /// them but has no setter for either.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_desiredColorSpace(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.desiredColorSpace);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_activeColorSpace(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.activeColorSpace);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_blendWeights(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)QualitySettings.blendWeights);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_blendWeights(IntPtr L)
        {
            QualitySettings.blendWeights = (BlendWeights)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }

        /// <summary>
        /// Calls the engine method rather than reading a property. The level comes back as an index
        /// into the names array, which is 0-based on the C# side even though get_names builds a
        /// 1-based Lua array.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetQualityLevel(IntPtr L)
        {
            int level = QualitySettings.GetQualityLevel();
            LuaDLL.lua_pushinteger(L, level);
            return 1;
        }

        /// <summary>
        /// Takes two arguments, the index in slot 1 and the flag in slot 2. A missing second
        /// argument reads as false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetQualityLevel(IntPtr L)
        {
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 1);
            bool applyExpensiveChanges = false;
            // The initial false is overwritten at once; lua_toboolean already yields false for an
            // absent slot.
            applyExpensiveChanges = LuaDLL.lua_toboolean(L, 2);
            QualitySettings.SetQualityLevel(index, applyExpensiveChanges);
            return 0;
        }
        /// <summary>
        /// Lua has no overloading, so the one-argument engine overload is registered under its own
        /// name with the _2 suffix. It passes only the index to the engine.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int SetQualityLevel_2(IntPtr L)
        {
            int index = 0;
            index = LuaDLL.lua_tointeger(L, 1);
            QualitySettings.SetQualityLevel(index);
            return 0;
        }

        /// <summary>
        /// Reads the flag from slot 1, so calling it with no arguments passes false.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int IncreaseLevel(IntPtr L)
        {
            bool applyExpensiveChanges = false;
            applyExpensiveChanges = LuaDLL.lua_toboolean(L, 1);
            QualitySettings.IncreaseLevel(applyExpensiveChanges);
            return 0;
        }
        /// <summary>
        /// Calls the engine overload that takes no parameters, and reads nothing from the stack.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int IncreaseLevel_2(IntPtr L)
        {
            QualitySettings.IncreaseLevel();
            return 0;
        }

        /// <summary>
        /// Mirrors IncreaseLevel: the flag comes from slot 1 and defaults to false when absent.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DecreaseLevel(IntPtr L)
        {
            bool applyExpensiveChanges = false;
            applyExpensiveChanges = LuaDLL.lua_toboolean(L, 1);
            QualitySettings.DecreaseLevel(applyExpensiveChanges);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int DecreaseLevel_2(IntPtr L)
        {
            QualitySettings.DecreaseLevel();
            return 0;
        }

        /// <summary>
        /// Debug dump hook that SetMtLink installs as __towatch. The object comes from slot 1
        /// through Funcs.GetObj and must be a QualitySettings instance.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // The as-cast gives null both for a missing object and for an object of another type,
            // and both cases take the error path below.
            QualitySettings obj = Funcs.GetObj(L, 1) as QualitySettings;
            if (obj == null)
            {
                // Records a traceback labelled "nullobj call", then raises a Lua error.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh record table is created for each call, so no dump state carries over between
            // calls.
            Dictionary<object, bool> recordTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // The new table stays on the stack as the function's single result. DumpValue receives
            // the object, the label "QualitySettings" and depth 0.
            LuaDump.DumpValue(L, obj, "QualitySettings", 0, recordTable);
            return 1;
        }

        /// <summary>
        /// Answers whether the userdata in slot 1 still maps to a live object. It pushes true when
        /// the address is unknown or the stored value compares equal to null.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr addr = LuaDLL.lua_touserdata(L, 1);
            QualitySettings obj = null;
            object value = null;
            // The key is the userdata's address as a long, which must match how entries are stored
            // in the shared objs dictionary.
            if (LuaQualitySettings.objs.TryGetValue(addr.ToInt64(), out value))
            {
                obj = (QualitySettings)value;
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                // An address missing from the dictionary counts as nil.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        /// <summary>
        /// Leaves the Lua stack as it found it: one table is pushed, kept through every field
        /// store, and popped at the end.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Each pushstdcallcfunction and setfield pair below stores table[name] = function and
            // pops the function, so this table stays at -1. The function names match the C# method
            // names, except that LuaStatic.removeGameObjectFrameCache is stored as "unbind".
            // __towatch is not stored here; SetMtLink adds it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_names));
            LuaDLL.lua_setfield(L, -2, "get_names");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_currentLevel));
            LuaDLL.lua_setfield(L, -2, "get_currentLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_currentLevel));
            LuaDLL.lua_setfield(L, -2, "set_currentLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_pixelLightCount));
            LuaDLL.lua_setfield(L, -2, "get_pixelLightCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_pixelLightCount));
            LuaDLL.lua_setfield(L, -2, "set_pixelLightCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_shadowProjection));
            LuaDLL.lua_setfield(L, -2, "get_shadowProjection");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_shadowProjection));
            LuaDLL.lua_setfield(L, -2, "set_shadowProjection");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_shadowCascades));
            LuaDLL.lua_setfield(L, -2, "get_shadowCascades");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_shadowCascades));
            LuaDLL.lua_setfield(L, -2, "set_shadowCascades");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_shadowDistance));
            LuaDLL.lua_setfield(L, -2, "get_shadowDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_shadowDistance));
            LuaDLL.lua_setfield(L, -2, "set_shadowDistance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_masterTextureLimit));
            LuaDLL.lua_setfield(L, -2, "get_masterTextureLimit");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_masterTextureLimit));
            LuaDLL.lua_setfield(L, -2, "set_masterTextureLimit");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_anisotropicFiltering));
            LuaDLL.lua_setfield(L, -2, "get_anisotropicFiltering");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_anisotropicFiltering));
            LuaDLL.lua_setfield(L, -2, "set_anisotropicFiltering");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_lodBias));
            LuaDLL.lua_setfield(L, -2, "get_lodBias");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_lodBias));
            LuaDLL.lua_setfield(L, -2, "set_lodBias");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_maximumLODLevel));
            LuaDLL.lua_setfield(L, -2, "get_maximumLODLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_maximumLODLevel));
            LuaDLL.lua_setfield(L, -2, "set_maximumLODLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_particleRaycastBudget));
            LuaDLL.lua_setfield(L, -2, "get_particleRaycastBudget");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_particleRaycastBudget));
            LuaDLL.lua_setfield(L, -2, "set_particleRaycastBudget");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_softVegetation));
            LuaDLL.lua_setfield(L, -2, "get_softVegetation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_softVegetation));
            LuaDLL.lua_setfield(L, -2, "set_softVegetation");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_maxQueuedFrames));
            LuaDLL.lua_setfield(L, -2, "get_maxQueuedFrames");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_maxQueuedFrames));
            LuaDLL.lua_setfield(L, -2, "set_maxQueuedFrames");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_vSyncCount));
            LuaDLL.lua_setfield(L, -2, "get_vSyncCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_vSyncCount));
            LuaDLL.lua_setfield(L, -2, "set_vSyncCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_antiAliasing));
            LuaDLL.lua_setfield(L, -2, "get_antiAliasing");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_antiAliasing));
            LuaDLL.lua_setfield(L, -2, "set_antiAliasing");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_desiredColorSpace));
            LuaDLL.lua_setfield(L, -2, "get_desiredColorSpace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_activeColorSpace));
            LuaDLL.lua_setfield(L, -2, "get_activeColorSpace");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_blendWeights));
            LuaDLL.lua_setfield(L, -2, "get_blendWeights");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.set_blendWeights));
            LuaDLL.lua_setfield(L, -2, "set_blendWeights");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.GetQualityLevel));
            LuaDLL.lua_setfield(L, -2, "GetQualityLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.SetQualityLevel));
            LuaDLL.lua_setfield(L, -2, "SetQualityLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.SetQualityLevel_2));
            LuaDLL.lua_setfield(L, -2, "SetQualityLevel_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.IncreaseLevel));
            LuaDLL.lua_setfield(L, -2, "IncreaseLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.IncreaseLevel_2));
            LuaDLL.lua_setfield(L, -2, "IncreaseLevel_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.DecreaseLevel));
            LuaDLL.lua_setfield(L, -2, "DecreaseLevel");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.DecreaseLevel_2));
            LuaDLL.lua_setfield(L, -2, "DecreaseLevel_2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal pops its value, so a copy is pushed first. The global mtQualitySettings
            // then refers to the same table that stays on the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtQualitySettings");

            // Builds a second table whose __index is the function table. Lookups on any table that
            // uses mtpQualitySettings as its metatable then fall through to those functions.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpQualitySettings");
            // Pops the function table, the last value Register left on the stack.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Must run after Register, because it reads the global mtQualitySettings that Register
        /// sets. It also reads mtpObject, which this class never defines. The stack returns to its
        /// starting depth when the method ends.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtQualitySettings");
            LuaDLL.lua_getglobal(L, "mtpObject");

            // Pops mtpObject and makes it the metatable of the function table, so names missing
            // from that table are looked up through mtpObject.
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global QualitySettings. It carries the type name, the __gc
            // finalizer and the __towatch dump hook.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "QualitySettings");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaQualitySettings.__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // This empty table is passed to createcstable and then becomes the metatable of the
            // table above.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack is function table, named table, empty table, createcstable. Each -4 copy
            // therefore picks the next of the three tables in turn, so createcstable receives them
            // in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with three arguments and asks for no results. The return status
            // is not examined.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the empty table that was passed to createcstable and sets it as the metatable
            // of the named table below it.
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the named table as the global QualitySettings and pops it from the stack.
            LuaDLL.lua_setglobal(L, "QualitySettings");
            // Pops the function table pushed at the start of the method.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
