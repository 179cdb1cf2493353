/*
 * Exposes a Unity UIBasicSprite's properties and its ResizeCollider method to Lua as static
 * functions that native Lua code calls. Each function takes the sprite as Lua argument 1 and
 * raises a Lua error when that argument does not resolve to a UIBasicSprite. A getter then pushes
 * one value, and a setter reads argument 2. Register collects them all in one method table,
 * publishes it as global mtUIBasicSprite, and publishes a wrapper whose __index is that table as
 * mtpUIBasicSprite. SetMtLink relies on mtUIBasicSprite and mtpUIWidget already being globals: it
 * chains the sprite method table to the widget's and builds the global UIBasicSprite table.
 * get_isnil bypasses Funcs.GetObj and reads the shared objs map directly.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaUIBasicSprite
    {

        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, not a copy, so entries added or removed
        /// there are seen here. get_isnil keys it by the address of a Lua userdata block.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// The MonoPInvokeCallback attribute marks a static method as callable from native code,
        /// which ahead-of-time compiled Unity builds need. Each function here follows the Lua C
        /// function contract: its return value is how many results it left on the Lua stack.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_type(IntPtr L)
        {
            // Lua method syntax such as s:get_type() passes the object as argument 1. The as-cast
            // gives null both when GetObj finds nothing and when it finds an object of another
            // type, and both cases take the error branch.
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                // lua_error raises the value on top of the stack as a Lua error, so the caller's
                // script is aborted instead of receiving a result.
                LuaDLL.lua_error(L);
                return 1;
            }
            // The enum is pushed as its underlying integer, so Lua code compares it against
            // numbers rather than names.
            LuaDLL.lua_pushinteger(L,(int)o.type);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_type(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The cast does not check the number against the enum's members: C# stores any integer
            // in an enum unchanged. A missing or non-numeric argument converts to 0 and sets the
            // first underlying value.
            o.type = (UIBasicSprite.Type)LuaDLL.lua_tointeger(L,2);
            // Zero results, so a Lua assignment through this setter yields nothing on the stack.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_flip(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // flip crosses to Lua as a plain integer, the same way type does.
            LuaDLL.lua_pushinteger(L,(int)o.flip);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_flip(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion rules as set_type: out-of-range numbers are stored as is, and nil
            // becomes 0.
            o.flip = (UIBasicSprite.Flip)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_fillDirection(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.fillDirection);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_fillDirection(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // fillDirection follows the same integer round trip as the other enum setters.
            o.fillDirection = (UIBasicSprite.FillDirection)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_fillAmount(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The float is widened to double for Lua. Reading back a value set from Lua can
            // therefore show float rounding, for example 0.1 returns as about 0.10000000149.
            LuaDLL.lua_pushnumber(L,(double)o.fillAmount);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_fillAmount(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The Lua number is narrowed from double to float, so precision beyond float is lost.
            // Nothing here clamps the value, and a non-number argument sets it to 0.
            o.fillAmount = (float)LuaDLL.lua_tonumber(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_minWidth(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Only a getter is registered for minWidth, as for minHeight, hasBorder,
            // premultipliedAlpha and pixelSize, so these are read-only from Lua.
            LuaDLL.lua_pushinteger(L,o.minWidth);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_minHeight(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,o.minHeight);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_invert(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The C# bool becomes a Lua boolean, not the integers 0 or 1.
            LuaDLL.lua_pushboolean(L,o.invert);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_invert(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean applies Lua truthiness: only nil and false give false, so a missing
            // argument clears invert, while 0 or an empty string sets it.
            o.invert = LuaDLL.lua_toboolean(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_hasBorder(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushes the current hasBorder value without changing it.
            LuaDLL.lua_pushboolean(L,o.hasBorder);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_premultipliedAlpha(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L,o.premultipliedAlpha);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_pixelSize(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // pixelSize is a float, widened to a Lua number the same way fillAmount is.
            LuaDLL.lua_pushnumber(L,(double)o.pixelSize);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_centerType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.centerType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_centerType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // centerType, leftType, rightType, bottomType and topType all share the AdvancedType
            // enum, so the same integers mean the same modes on every side.
            o.centerType = (UIBasicSprite.AdvancedType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_leftType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.leftType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_leftType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same unchecked integer-to-enum conversion as centerType.
            o.leftType = (UIBasicSprite.AdvancedType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_rightType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.rightType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_rightType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same unchecked integer-to-enum conversion as centerType.
            o.rightType = (UIBasicSprite.AdvancedType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_bottomType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.bottomType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_bottomType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same unchecked integer-to-enum conversion as centerType.
            o.bottomType = (UIBasicSprite.AdvancedType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_topType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,(int)o.topType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_topType(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same unchecked integer-to-enum conversion as centerType.
            o.topType = (UIBasicSprite.AdvancedType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int ResizeCollider(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The sprite's own ResizeCollider is called with no Lua arguments, and nothing is
            // returned to Lua.
            o.ResizeCollider();
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIBasicSprite o = Funcs.GetObj(L,1) as UIBasicSprite;
            if(o == null){
                LuaStatic.traceback(L,"nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }     
            // A fresh dictionary on every call, so no visited state carries over between
            // inspections.
            Dictionary<object, bool> visited_tables = new Dictionary<object, bool>();  
            // This new table sits on top of the stack and is the single value returned.
            // LuaDump.DumpValue gets the sprite, the label "UIBasicSprite" and a starting depth of
            // 0.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, o, "UIBasicSprite", 0, visited_tables);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // The key is the address of the userdata block itself, not its contents. It only
            // matches when objs holds an entry for that exact block.
            var ptr = LuaDLL.lua_touserdata(L, 1);
            UIBasicSprite o = null;
            object val;
            if (objs.TryGetValue(ptr.ToInt64(), out val))
            {
                // The direct cast throws if the mapped object is not a UIBasicSprite, so the map
                // entry for this userdata must be one.
                o = (UIBasicSprite)val;    
                // Casting to UnityEngine.Object makes == use Unity's overloaded equality, which
                // also reports a destroyed but still referenced component as null.
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)o == null);
            }
            else
            {
                // No entry in objs counts as nil, so Lua sees true for unbound or unknown
                // userdata.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        
        /// <summary>
        /// The stack is left as it was found. One table is created, filled and stored in two
        /// globals, then popped.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // The method table stays at index -1 between pairs. Each pushed function is at -1, so
            // the table is at -2 for lua_setfield, which pops the function.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_type);
            LuaDLL.lua_setfield(L, -2, "get_type");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_type);
            LuaDLL.lua_setfield(L, -2, "set_type");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_flip);
            LuaDLL.lua_setfield(L, -2, "get_flip");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_flip);
            LuaDLL.lua_setfield(L, -2, "set_flip");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_fillDirection);
            LuaDLL.lua_setfield(L, -2, "get_fillDirection");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_fillDirection);
            LuaDLL.lua_setfield(L, -2, "set_fillDirection");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_fillAmount);
            LuaDLL.lua_setfield(L, -2, "get_fillAmount");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_fillAmount);
            LuaDLL.lua_setfield(L, -2, "set_fillAmount");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_minWidth);
            LuaDLL.lua_setfield(L, -2, "get_minWidth");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_minHeight);
            LuaDLL.lua_setfield(L, -2, "get_minHeight");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_invert);
            LuaDLL.lua_setfield(L, -2, "get_invert");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_invert);
            LuaDLL.lua_setfield(L, -2, "set_invert");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_hasBorder);
            LuaDLL.lua_setfield(L, -2, "get_hasBorder");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_premultipliedAlpha);
            LuaDLL.lua_setfield(L, -2, "get_premultipliedAlpha");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelSize);
            LuaDLL.lua_setfield(L, -2, "get_pixelSize");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_centerType);
            LuaDLL.lua_setfield(L, -2, "get_centerType");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_centerType);
            LuaDLL.lua_setfield(L, -2, "set_centerType");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_leftType);
            LuaDLL.lua_setfield(L, -2, "get_leftType");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_leftType);
            LuaDLL.lua_setfield(L, -2, "set_leftType");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_rightType);
            LuaDLL.lua_setfield(L, -2, "get_rightType");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_rightType);
            LuaDLL.lua_setfield(L, -2, "set_rightType");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_bottomType);
            LuaDLL.lua_setfield(L, -2, "get_bottomType");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_bottomType);
            LuaDLL.lua_setfield(L, -2, "set_bottomType");
            
            LuaDLL.lua_pushstdcallcfunction(L, get_topType);
            LuaDLL.lua_setfield(L, -2, "get_topType");
            
            LuaDLL.lua_pushstdcallcfunction(L, set_topType);
            LuaDLL.lua_setfield(L, -2, "set_topType");
            
            LuaDLL.lua_pushstdcallcfunction(L, ResizeCollider);
            // ResizeCollider is the only plain method. Every other entry uses the get_ or set_
            // prefix.
            LuaDLL.lua_setfield(L, -2, "ResizeCollider");
            
            
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            // get_isnil is registered with the getter prefix even though it computes its value
            // from objs rather than reading a sprite property.
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            // Lua code calls unbind, which runs LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy is consumed by lua_setglobal, so the method table itself stays on the stack
            // for the next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIBasicSprite");

            LuaDLL.lua_newtable(L);
            // The wrapper's __index points at the method table. Any table using mtpUIBasicSprite
            // as its metatable then finds the sprite functions by name.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIBasicSprite");
            // Pops the original method table and restores the stack height the caller had.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Stack trace: mtUIBasicSprite T, then the new class table M, then its metatable X. The
        /// three are passed to createcstable, X becomes M's metatable, M is stored as global
        /// UIBasicSprite, and T is popped.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L,"mtUIBasicSprite");
            LuaDLL.lua_getglobal(L,"mtpUIWidget");
            // Sets mtpUIWidget as the metatable of mtUIBasicSprite, so a name missing from the
            // sprite table is looked up through the widget's metatable. This pops mtpUIWidget.
            LuaDLL.lua_setmetatable(L,-2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIBasicSprite");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            // Garbage collection of a Lua object using M as its metatable goes to
            // LuaStatic.GameObjectGC.
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L,-2,"__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue -4 copies the next of T, M and X in turn, because every push shifts
            // them one slot deeper. createcstable therefore receives the arguments (T, M, X).
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall consumes the function and its three arguments and requests no results, leaving
            // T, M and X on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // lua_setmetatable pops X and installs it as the metatable of M at -2.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIBasicSprite");

            // Removes mtUIBasicSprite, the last value left, so the call leaves the stack balanced.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
