/*
 * Exposes the fields, static members and two methods of the Unity component UIModel to Lua as
 * C-callable functions. Each function reads its arguments from the Lua stack and pushes its
 * results. Instance accessors find the UIModel at stack slot 1 through Funcs.GetObj and read any
 * new value from slot 2. Static accessors have no instance, so their value sits at slot 1.
 * Register gathers every function into a table published as the global mtUIModel, along with a
 * proxy table mtpUIModel whose __index is that table. SetMtLink reads mtUIModel back from the
 * globals, so Register must run first in the same Lua state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
    public class LuaUIModel
    {
        public LuaUIModel()
        {
        }
        /// <summary>
        /// Shares the dictionary owned by LuaStatic rather than holding a copy. get_isnil uses it
        /// to map a userdata address, widened to Int64, to the C# object bound to it.
        /// </summary>
        public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getters follow one pattern: resolve argument 1 to a UIModel, push one value, and return
        /// 1 so Lua sees one result. If the object is missing, wrong-typed or destroyed, they raise
        /// a Lua error instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_Orthographic(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            // The cast to UnityEngine.Object selects Unity's overloaded equality, so a component
            // that was destroyed but is still referenced also counts as null. A non-UIModel
            // argument also lands here, because the "as" cast yields null.
            if((UnityEngine.Object)o==null)
            {
                // Attaches a stack trace with the text "nullobj call" before raising, so the Lua
                // side can see which call hit a dead object.
                LuaStatic.traceback(L,"nullobj call");
                // In the standard Lua C API, lua_error does not return; it unwinds to the nearest
                // protected call.
                LuaDLL.lua_error(L);
                // Only satisfies the C# return type; the error path is not expected to reach here.
                return 1;
            }
            // Pushes a Lua boolean, so Lua receives true or false rather than a number.
            LuaDLL.lua_pushboolean(L, o.Orthographic); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_Orthographic(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0 or
            // an empty string sets Orthographic to true. A missing argument counts as nil and
            // gives false.
            o.Orthographic = LuaDLL.lua_toboolean(L, 2); 
            // Setters return 0 because they push nothing back to Lua.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_IsLayerChanglable(IntPtr L)
        {
            // Only a getter is registered for IsLayerChanglable, so Lua can read this flag but has
            // no function here to change it.
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, o.IsLayerChanglable); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_cameraDepth(IntPtr L)
        {
            // Static member: no instance is resolved, so this works even when no UIModel exists.
            LuaDLL.lua_pushinteger(L, UIModel.cameraDepth); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_cameraDepth(IntPtr L)
        {
            // With no instance argument, the new value is read from slot 1. In standard Lua,
            // lua_tointeger gives 0 for a non-numeric argument, so a bad call resets the depth to
            // 0 rather than failing.
            UIModel.cameraDepth = LuaDLL.lua_tointeger(L, 1); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_root2attachCamera(IntPtr L)
        {
            // Calls addGameObject2Lua on both branches, passing null and an empty type name when
            // the shared root is unset or destroyed.
            if (UIModel.root2attachCamera == null)
            {
                LuaStatic.addGameObject2Lua(L,null,string.Empty);
            }
            else
            {
            // The type name "GameObject" tells addGameObject2Lua which Lua-side type to bind the
            // pushed object as.
            LuaStatic.addGameObject2Lua(L,UIModel.root2attachCamera,"GameObject");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mOffsetY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The float field is widened to a Lua number (double) on the way out. For example,
            // 0.1f arrives as about 0.10000000149.
            LuaDLL.lua_pushnumber(L, o.mOffsetY); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mOffsetY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The Lua double is narrowed to float, so precision beyond single precision is lost. A
            // missing or non-numeric argument becomes 0 under standard lua_tonumber, so the offset
            // is reset rather than left alone.
            o.mOffsetY = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mOffsetX(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mOffsetX); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mOffsetX(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion as the Y offset: double to float, and non-numbers become 0.
            o.mOffsetX = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mOffsetZ(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mOffsetZ); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mOffsetZ(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion as the other offsets; the three offsets are independent fields, each
            // with its own setter.
            o.mOffsetZ = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mFov(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mFov); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mFov(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored without any range check, so values such as 0 or negative numbers pass
            // straight into the field.
            o.mFov = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mFarClipPlane(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mFarClipPlane); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mFarClipPlane(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Also unchecked here; whatever float Lua supplies becomes the far clip value.
            o.mFarClipPlane = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_fx(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Unity's equality also routes a destroyed effect object into the null branch.
            if (o.fx == null)
            {
                LuaStatic.addGameObject2Lua(L,null,string.Empty);
            }
            else
            {
            LuaStatic.addGameObject2Lua(L,o.fx,"GameObject");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_fx(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // nil, or an absent second argument, clears the field explicitly instead of being
            // resolved through Funcs.GetObj.
            if (!LuaDLL.lua_isnoneornil(L,2))
            {
            // The direct cast throws InvalidCastException if argument 2 resolves to a
            // non-GameObject, unlike the "as" cast used for the instance.
            o.fx = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                // Clearing drops only this reference; it does not destroy the effect object.
                o.fx = null;
            }
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mLookAtBone(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the bone name as a Lua string.
            LuaDLL.lua_pushstring(L, o.mLookAtBone); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mLookAtBone(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Reads the bone name from argument 2 and stores it as-is, with no check that such a
            // bone exists.
            o.mLookAtBone = LuaDLL.lua_tostring(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mLookAtBoneDist(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mLookAtBoneDist); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mLookAtBoneDist(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same double-to-float narrowing as the other numeric setters.
            o.mLookAtBoneDist = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mLookBoneOffsetX(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mLookBoneOffsetX); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mLookBoneOffsetX(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Stored directly with no clamping; a missing argument writes 0.
            o.mLookBoneOffsetX = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mLookBoneOffsetY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mLookBoneOffsetY); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mLookBoneOffsetY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Like the X variant; the two look-at offsets are set by separate calls.
            o.mLookBoneOffsetY = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_modelCamera(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Destroyed or unset cameras take the null branch.
            if (o.modelCamera == null)
            {
                LuaStatic.addGameObject2Lua(L,null,string.Empty);
            }
            else
            {
            // Bound as "Camera" rather than "GameObject", so Lua receives the component itself.
            LuaStatic.addGameObject2Lua(L,o.modelCamera,"Camera");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_modelCamera(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaDLL.lua_isnoneornil(L,2))
            {
            // Argument 2 must resolve to a UnityEngine.Camera; any other object makes the direct
            // cast throw.
            o.modelCamera = (UnityEngine.Camera)Funcs.GetObj(L, 2);
            }
            else
            {
                o.modelCamera = null;
            }
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_uiCamera(IntPtr L)
        {
            // Static: one camera shared across all UIModel instances, read without any instance
            // argument.
            if (UIModel.uiCamera == null)
            {
                LuaStatic.addGameObject2Lua(L,null,string.Empty);
            }
            else
            {
            LuaStatic.addGameObject2Lua(L,UIModel.uiCamera,"Camera");
            }
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_uiCamera(IntPtr L)
        {
            // The static setter reads its camera from slot 1, since no instance is passed.
            if (!LuaDLL.lua_isnoneornil(L,1))
            {
            // Like the instance setters, a non-Camera object at slot 1 makes this cast throw.
            UIModel.uiCamera = (UnityEngine.Camera)Funcs.GetObj(L, 1);
            }
            else
            {
                UIModel.uiCamera = null;
            }
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mBoneOffY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mBoneOffY); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mBoneOffY(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Narrowed to float like the other offsets.
            o.mBoneOffY = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_mBoneOffY_Dest(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushnumber(L, o.mBoneOffY_Dest); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_mBoneOffY_Dest(IntPtr L)
        {
            UIModel o = Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null)
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Paired with mBoneOffY; this setter writes only the _Dest field and leaves mBoneOffY
            // unchanged.
            o.mBoneOffY_Dest = (float)LuaDLL.lua_tonumber(L, 2); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_s_CurModelCullMask(IntPtr L)
        {
            // Static integer shared by all UIModel instances; pushed as a Lua integer.
            LuaDLL.lua_pushinteger(L, UIModel.s_CurModelCullMask); 
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_s_CurModelCullMask(IntPtr L)
        {
            // The mask comes from slot 1; a non-numeric value becomes 0 under standard
            // lua_tointeger.
            UIModel.s_CurModelCullMask = LuaDLL.lua_tointeger(L, 1); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int ChangeCameraCullingMask(IntPtr L)
        {
            // Static method wrapper: the only argument is the layer mask at slot 1, and nothing is
            // returned to Lua.
            int layermask = 0;
            layermask = LuaDLL.lua_tointeger(L, 1);
            UIModel.ChangeCameraCullingMask(layermask); 
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int TransitTo(IntPtr L)
        {
            // Instance method wrapper: argument 1 is the UIModel and arguments 2 to 6 are the
            // call's parameters.
            UIModel o =  Funcs.GetObj(L,1) as UIModel;
            if((UnityEngine.Object)o==null) 
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L); 
                return 1;
            }
            Single fx = 0;
            // Arguments are positional: 2, 3 and 4 give x, y and z, 5 the time and 6 the rotation
            // in degrees. Under standard lua_tonumber, any missing trailing argument becomes 0, so
            // TransitTo(m, 1, 2, 3) runs with time 0 and rotation 0.
            fx = (Single)(LuaDLL.lua_tonumber(L, 2));
            Single fy = 0;
            fy = (Single)(LuaDLL.lua_tonumber(L, 3));
            Single fz = 0;
            fz = (Single)(LuaDLL.lua_tonumber(L, 4));
            Single ftime = 0;
            ftime = (Single)(LuaDLL.lua_tonumber(L, 5));
            Single frotatedeg = 0;
            frotatedeg = (Single)(LuaDLL.lua_tonumber(L, 6));
            // Each value is already a Single, so the casts in this call change nothing.
            o.TransitTo((Single)(fx), (Single)(fy), (Single)(fz), (Single)(ftime), (Single)(frotatedeg));
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // Builds a debug view of the object for Lua's __towatch hook, which SetMtLink
            // installs.
            var p = Funcs.GetObj(L,1) as UIModel;
            if(p == null) 
            {
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh dictionary is created for each call, so nothing recorded during one dump
            // carries over to the next.
            var init = new Dictionary<object, bool>();
            // The new table is the single value returned to Lua, provided DumpValue leaves it at
            // the top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L,p,"UIModel",0,init);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Checks only the userdata address at slot 1, without Funcs.GetObj, so it does not
            // raise an error the way the accessors do.
            var ptr = LuaDLL.lua_touserdata(L,1);
            UIModel c = null;
            object o = null;
            // An address with no entry in objs counts as nil, so unbound or already-removed
            // userdata report true.
            if (objs.TryGetValue(ptr.ToInt64(), out o))
            {
                // Assumes the stored object is a UIModel; an entry of any other type makes this
                // cast throw.
                c = (UIModel)o;
                // Unity's equality makes a destroyed component report true even though the
                // dictionary entry still exists.
                LuaDLL.lua_pushboolean(L,c==null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L,true);
            }
            return 1;
        }
        
        /// <summary>
        /// Registration leaves the Lua stack as it found it. One table is filled, then duplicated
        /// so one copy becomes the global mtUIModel. A second table gets __index set to the first
        /// and becomes mtpUIModel, and the remaining copy is popped.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Every pushstdcallcfunction/setfield(-2) pair below adds one field to this table,
            // leaving it on top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L,get_Orthographic);
            LuaDLL.lua_setfield(L,-2,"get_Orthographic");
            LuaDLL.lua_pushstdcallcfunction(L,set_Orthographic);
            LuaDLL.lua_setfield(L,-2,"set_Orthographic");
            LuaDLL.lua_pushstdcallcfunction(L,get_IsLayerChanglable);
            LuaDLL.lua_setfield(L,-2,"get_IsLayerChanglable");
            LuaDLL.lua_pushstdcallcfunction(L,get_cameraDepth);
            LuaDLL.lua_setfield(L,-2,"get_cameraDepth");
            LuaDLL.lua_pushstdcallcfunction(L,set_cameraDepth);
            LuaDLL.lua_setfield(L,-2,"set_cameraDepth");
            LuaDLL.lua_pushstdcallcfunction(L,get_root2attachCamera);
            LuaDLL.lua_setfield(L,-2,"get_root2attachCamera");
            LuaDLL.lua_pushstdcallcfunction(L,get_mOffsetY);
            LuaDLL.lua_setfield(L,-2,"get_mOffsetY");
            LuaDLL.lua_pushstdcallcfunction(L,set_mOffsetY);
            LuaDLL.lua_setfield(L,-2,"set_mOffsetY");
            LuaDLL.lua_pushstdcallcfunction(L,get_mOffsetX);
            LuaDLL.lua_setfield(L,-2,"get_mOffsetX");
            LuaDLL.lua_pushstdcallcfunction(L,set_mOffsetX);
            LuaDLL.lua_setfield(L,-2,"set_mOffsetX");
            LuaDLL.lua_pushstdcallcfunction(L,get_mOffsetZ);
            LuaDLL.lua_setfield(L,-2,"get_mOffsetZ");
            LuaDLL.lua_pushstdcallcfunction(L,set_mOffsetZ);
            LuaDLL.lua_setfield(L,-2,"set_mOffsetZ");
            LuaDLL.lua_pushstdcallcfunction(L,get_mFov);
            LuaDLL.lua_setfield(L,-2,"get_mFov");
            LuaDLL.lua_pushstdcallcfunction(L,set_mFov);
            LuaDLL.lua_setfield(L,-2,"set_mFov");
            LuaDLL.lua_pushstdcallcfunction(L,get_mFarClipPlane);
            LuaDLL.lua_setfield(L,-2,"get_mFarClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L,set_mFarClipPlane);
            LuaDLL.lua_setfield(L,-2,"set_mFarClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L,get_fx);
            LuaDLL.lua_setfield(L,-2,"get_fx");
            LuaDLL.lua_pushstdcallcfunction(L,set_fx);
            LuaDLL.lua_setfield(L,-2,"set_fx");
            LuaDLL.lua_pushstdcallcfunction(L,get_mLookAtBone);
            LuaDLL.lua_setfield(L,-2,"get_mLookAtBone");
            LuaDLL.lua_pushstdcallcfunction(L,set_mLookAtBone);
            LuaDLL.lua_setfield(L,-2,"set_mLookAtBone");
            LuaDLL.lua_pushstdcallcfunction(L,get_mLookAtBoneDist);
            LuaDLL.lua_setfield(L,-2,"get_mLookAtBoneDist");
            LuaDLL.lua_pushstdcallcfunction(L,set_mLookAtBoneDist);
            LuaDLL.lua_setfield(L,-2,"set_mLookAtBoneDist");
            LuaDLL.lua_pushstdcallcfunction(L,get_mLookBoneOffsetX);
            LuaDLL.lua_setfield(L,-2,"get_mLookBoneOffsetX");
            LuaDLL.lua_pushstdcallcfunction(L,set_mLookBoneOffsetX);
            LuaDLL.lua_setfield(L,-2,"set_mLookBoneOffsetX");
            LuaDLL.lua_pushstdcallcfunction(L,get_mLookBoneOffsetY);
            LuaDLL.lua_setfield(L,-2,"get_mLookBoneOffsetY");
            LuaDLL.lua_pushstdcallcfunction(L,set_mLookBoneOffsetY);
            LuaDLL.lua_setfield(L,-2,"set_mLookBoneOffsetY");
            LuaDLL.lua_pushstdcallcfunction(L,get_modelCamera);
            LuaDLL.lua_setfield(L,-2,"get_modelCamera");
            LuaDLL.lua_pushstdcallcfunction(L,set_modelCamera);
            LuaDLL.lua_setfield(L,-2,"set_modelCamera");
            LuaDLL.lua_pushstdcallcfunction(L,get_uiCamera);
            LuaDLL.lua_setfield(L,-2,"get_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L,set_uiCamera);
            LuaDLL.lua_setfield(L,-2,"set_uiCamera");
            LuaDLL.lua_pushstdcallcfunction(L,get_mBoneOffY);
            LuaDLL.lua_setfield(L,-2,"get_mBoneOffY");
            LuaDLL.lua_pushstdcallcfunction(L,set_mBoneOffY);
            LuaDLL.lua_setfield(L,-2,"set_mBoneOffY");
            LuaDLL.lua_pushstdcallcfunction(L,get_mBoneOffY_Dest);
            LuaDLL.lua_setfield(L,-2,"get_mBoneOffY_Dest");
            LuaDLL.lua_pushstdcallcfunction(L,set_mBoneOffY_Dest);
            LuaDLL.lua_setfield(L,-2,"set_mBoneOffY_Dest");
            LuaDLL.lua_pushstdcallcfunction(L,get_s_CurModelCullMask);
            LuaDLL.lua_setfield(L,-2,"get_s_CurModelCullMask");
            LuaDLL.lua_pushstdcallcfunction(L,set_s_CurModelCullMask);
            LuaDLL.lua_setfield(L,-2,"set_s_CurModelCullMask");
            LuaDLL.lua_pushstdcallcfunction(L,ChangeCameraCullingMask);
            LuaDLL.lua_setfield(L, -2, "ChangeCameraCullingMask");
            LuaDLL.lua_pushstdcallcfunction(L,TransitTo);
            LuaDLL.lua_setfield(L, -2, "TransitTo");
            LuaDLL.lua_pushstdcallcfunction(L,get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The Lua name "unbind" is mapped to LuaStatic.removeGameObjectFrameCache rather than
            // to a function in this class.
            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L,-2,"unbind");
            // Duplicated because setglobal pops its value, and the table is still needed as the
            // __index target below.
            LuaDLL.lua_pushvalue(L,-1);
            LuaDLL.lua_setglobal(L,"mtUIModel");

            // Stack is now the method table, then this new table; pushvalue(-2) copies the method
            // table so setfield can store it as __index.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L,-2);
            LuaDLL.lua_setfield(L,-2,"__index");
            // Pops the proxy table into the global mtpUIModel, leaving only the method table.
            LuaDLL.lua_setglobal(L,"mtpUIModel");
            // Removes the method table so the net stack effect of Register is zero.
            LuaDLL.lua_pop(L,1);
        }
        /// <summary>
        /// Sets up the Lua-side UIModel global. It relies on the global mtUIModel, which Register
        /// creates, and on the global mtpUIParticle, which this file does not set.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L,"mtUIModel");
            LuaDLL.lua_getglobal(L,"mtpUIParticle");
            // Pops the mtpUIParticle value and makes it the metatable of mtUIModel, so names
            // missing from mtUIModel are then looked up through that metatable.
            LuaDLL.lua_setmetatable(L,-2);
            // This table becomes the global UIModel. It carries the type name "UIModel", a __gc
            // hook pointing to LuaStatic.GameObjectGC, and the __towatch debug hook.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L,"UIModel");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A second empty table, later set as the metatable of the UIModel table, so the stack
            // is mtUIModel, UIModel table, this table.
            LuaDLL.lua_newtable(L);
            // Fetches the Lua function createcstable to run against the three tables.
            LuaDLL.lua_getglobal(L,"createcstable");
            // Each pushvalue(-4) shifts the stack by one, so the three calls copy mtUIModel, the
            // UIModel table and the new empty table in that order as the call's arguments.
            LuaDLL.lua_pushvalue(L,-4);
            LuaDLL.lua_pushvalue(L,-4);
            LuaDLL.lua_pushvalue(L,-4);
            // Calls createcstable with those three arguments, expecting no results; with error
            // handler 0, any error message is left on the stack.
            LuaDLL.lua_pcall(L,3,0,0);
            // Pops the empty table filled by createcstable and sets it as the metatable of the
            // UIModel table below it.
            LuaDLL.lua_setmetatable(L,-2);
            // Publishes the UIModel table under the global name "UIModel".
            LuaDLL.lua_setglobal(L,"UIModel");
            // Pops the mtUIModel copy fetched at the start, restoring the stack when the call
            // above succeeded.
            LuaDLL.lua_pop(L,1);
        }
    }

}
