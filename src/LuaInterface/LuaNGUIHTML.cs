/*
 * Exposes the members and methods of an NGUIHTML component to Lua as C functions that take the Lua
 * state. Each instance accessor gets the component from stack slot 1 through Funcs.GetObj. When
 * that yields no NGUIHTML it raises a Lua error with a traceback; otherwise it reads a new value
 * from slot 2 or pushes a result. The current* accessors work on static NGUIHTML members instead
 * and use slot 1 for the value. Register builds the function table and publishes it as mtNGUIHTML
 * and mtpNGUIHTML, and SetMtLink reads those globals, so it depends on Register having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    /// <summary>
    /// Stateless holder of static Lua callbacks; its only data is the shared objs reference.
    /// </summary>
    public class LuaNGUIHTML
    {

        public LuaNGUIHTML()
        {

        }

        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, keyed by a userdata address
        /// widened to long; get_isnil reads it directly.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Every callback returns how many values it left on the Lua stack for the caller: getters
        /// 1, setters and void methods 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_html(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            // The as-cast turns both a missing object and an object of another type into null, so
            // either case becomes a Lua error rather than a C# exception.
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L,o.html);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_html(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Slot 1 is the instance and slot 2 the new value, matching a Lua method call
            // obj:set_html(text).
            o.html = LuaDLL.lua_tostring(L,2);
            return 0;
        }

        /// <summary>
        /// Static member, so slot 1 holds no instance and there is no null-object check.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentRoot(IntPtr L)
        {
            // A null root still goes through addGameObject2Lua, with an empty type name, so the
            // function can report one result in both branches.
            if (NGUIHTML.currentRoot == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, NGUIHTML.currentRoot, "UIRoot");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentRoot(IntPtr L)
        {
            // A nil or absent argument clears the static root. Any other value is converted with a
            // direct cast, unlike the as-cast on instances, so an object of another type throws
            // InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                NGUIHTML.currentRoot = (UIRoot)Funcs.GetObj(L,1);
                
            }
            else
            {
                NGUIHTML.currentRoot = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentDepth(IntPtr L)
        {
            // The value is pushed as a Lua integer.
            LuaDLL.lua_pushinteger(L,NGUIHTML.currentDepth);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentDepth(IntPtr L)
        {
            // Static setters have no self argument, so the value is read from slot 1 rather than
            // slot 2.
            NGUIHTML.currentDepth = LuaDLL.lua_tointeger(L,1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentLabelOverflow(IntPtr L)
        {
            // Enums cross as their integer value. The getter casts to int, and the setter casts
            // the number back without a range check, so 3 becomes the UILabel.Overflow with
            // underlying value 3 even if no named member has it.
            LuaDLL.lua_pushinteger(L,(int)NGUIHTML.currentLabelOverflow);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentLabelOverflow(IntPtr L)
        {
            // Same integer-to-enum conversion as the getter above, applied in reverse.
            NGUIHTML.currentLabelOverflow = (UILabel.Overflow)LuaDLL.lua_tointeger(L,1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentLabelCrispness(IntPtr L)
        {
            // Crispness follows the same integer round trip as the overflow accessors.
            LuaDLL.lua_pushinteger(L,(int)NGUIHTML.currentLabelCrispness);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentLabelCrispness(IntPtr L)
        {
            NGUIHTML.currentLabelCrispness = (UILabel.Crispness)LuaDLL.lua_tointeger(L,1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentDefaultFont(IntPtr L)
        {
            // A null font takes the same empty-type-name path as a null root; otherwise the value
            // is tagged with the Lua type name Font.
            if (NGUIHTML.currentDefaultFont == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, NGUIHTML.currentDefaultFont, "Font");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentDefaultFont(IntPtr L)
        {
            // Nil clears the static default font; any other value must be a UnityEngine.Font or
            // the direct cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                NGUIHTML.currentDefaultFont = (UnityEngine.Font)Funcs.GetObj(L,1);
                
            }
            else
            {
                NGUIHTML.currentDefaultFont = null;
            }
            return 0;
        }

        /// <summary>
        /// Reads and writes the _html member under its own Lua names get__html and set__html,
        /// separately from the html accessors above.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get__html(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L,o._html);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set__html(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o._html = LuaDLL.lua_tostring(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxLineWidth(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua integer; set_maxLineWidth stores whatever integer Lua passes,
            // including zero or negatives.
            LuaDLL.lua_pushinteger(L,o.maxLineWidth);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxLineWidth(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.maxLineWidth = LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_autoScroll(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // AutoScrollType travels as its underlying integer in both directions, with no check
            // that the number names a defined member.
            LuaDLL.lua_pushinteger(L,(int)o.autoScroll);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_autoScroll(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.autoScroll = (NGUIHTML.AutoScrollType)LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depth(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Instance depth, separate from the static currentDepth accessors.
            LuaDLL.lua_pushinteger(L,o.depth);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depth(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.depth = LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_labelOverflow(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Instance counterpart of currentLabelOverflow, using the same integer cast.
            LuaDLL.lua_pushinteger(L,(int)o.labelOverflow);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_labelOverflow(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.labelOverflow = (UILabel.Overflow)LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_labelCrispness(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Instance counterpart of currentLabelCrispness.
            LuaDLL.lua_pushinteger(L,(int)o.labelCrispness);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_labelCrispness(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.labelCrispness = (UILabel.Crispness)LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultFont(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Uses the same null-or-typed push as the static font getter, with the value from the
            // instance.
            if (o.defaultFont == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o.defaultFont, "Font");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_defaultFont(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Here the font sits in slot 2 because slot 1 is the instance. Nil clears it, and a
            // non-Font throws on the direct cast.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                o.defaultFont = (UnityEngine.Font)Funcs.GetObj(L,2);
                
            }
            else
            {
                o.defaultFont = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Height and width are exchanged as plain integers in both directions.
            LuaDLL.lua_pushinteger(L,o.height);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.height = LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,o.width);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_width(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            o.width = LuaDLL.lua_tointeger(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_target(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A null target is pushed with an empty type name; otherwise it is tagged as a
            // Transform.
            if (o.target == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o.target, "Transform");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_target(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Nil clears the target; any other value must cast to UnityEngine.Transform.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                o.target = (UnityEngine.Transform)Funcs.GetObj(L,2);
                
            }
            else
            {
                o.target = null;
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_forceUpdateNow(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua boolean rather than a number.
            LuaDLL.lua_pushboolean(L,o.forceUpdateNow);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_forceUpdateNow(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Lua truthiness applies: only nil and false give false, so passing 0 from Lua sets
            // the flag to true.
            o.forceUpdateNow = LuaDLL.lua_toboolean(L,2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ForceHtmlText(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The text comes from slot 2 and is handed to the instance method; nothing is pushed
            // back.
            string arg0 = null;
            arg0 = LuaDLL.lua_tostring(L,2);
            o.ForceHtmlText(arg0);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ForceUpdate(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Takes no arguments beyond the instance and returns no values to Lua.
            o.ForceUpdate();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TotalHeight(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The method result is pushed as an integer, giving Lua one return value.
            int ret = o.TotalHeight();
            LuaDLL.lua_pushinteger(L,ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int TotalWidth(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same shape as TotalHeight, using the instance width method.
            int ret = o.TotalWidth();
            LuaDLL.lua_pushinteger(L,ret);
            return 1;
        }

        /// <summary>
        /// Installed as the __towatch field of the class table in SetMtLink rather than in the
        /// Register table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            NGUIHTML o = Funcs.GetObj(L,1) as NGUIHTML;
            
            if (o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh visited map is created on every call, so nothing from an earlier dump
            // carries over.
            var visited = new Dictionary<object, bool>();

            // The new table sits on the stack before DumpValue runs with the instance, the label
            // NGUIHTML and 0. Returning 1 hands Lua the value on top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, o, "NGUIHTML", 0, visited);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Unlike the other callbacks, this one skips Funcs.GetObj: it looks up the raw
            // userdata address from slot 1 in objs itself.
            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            NGUIHTML o = null;
            object oo = null;

            // An address that is absent from objs reports true. A stored entry is cast directly to
            // NGUIHTML and compared with null using that type's equality.
            if (objs.TryGetValue(ptr.ToInt64(), out oo))
            {
                o = (NGUIHTML)oo;
                LuaDLL.lua_pushboolean(L, o == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }

            return 1;
        }


        /// <summary>
        /// Each lua_setfield(L, -2, name) pops the function just pushed and stores it in the table
        /// below it, so the method table stays on top between pairs.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_html);
            LuaDLL.lua_setfield(L, -2, "get_html");
            LuaDLL.lua_pushstdcallcfunction(L, set_html);
            LuaDLL.lua_setfield(L, -2, "set_html");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentRoot);
            LuaDLL.lua_setfield(L, -2, "get_currentRoot");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentRoot);
            LuaDLL.lua_setfield(L, -2, "set_currentRoot");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentDepth);
            LuaDLL.lua_setfield(L, -2, "get_currentDepth");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentDepth);
            LuaDLL.lua_setfield(L, -2, "set_currentDepth");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentLabelOverflow);
            LuaDLL.lua_setfield(L, -2, "get_currentLabelOverflow");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentLabelOverflow);
            LuaDLL.lua_setfield(L, -2, "set_currentLabelOverflow");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentLabelCrispness);
            LuaDLL.lua_setfield(L, -2, "get_currentLabelCrispness");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentLabelCrispness);
            LuaDLL.lua_setfield(L, -2, "set_currentLabelCrispness");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentDefaultFont);
            LuaDLL.lua_setfield(L, -2, "get_currentDefaultFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentDefaultFont);
            LuaDLL.lua_setfield(L, -2, "set_currentDefaultFont");
            LuaDLL.lua_pushstdcallcfunction(L, get__html);
            LuaDLL.lua_setfield(L, -2, "get__html");
            LuaDLL.lua_pushstdcallcfunction(L, set__html);
            LuaDLL.lua_setfield(L, -2, "set__html");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxLineWidth);
            LuaDLL.lua_setfield(L, -2, "get_maxLineWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxLineWidth);
            LuaDLL.lua_setfield(L, -2, "set_maxLineWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_autoScroll);
            LuaDLL.lua_setfield(L, -2, "get_autoScroll");
            LuaDLL.lua_pushstdcallcfunction(L, set_autoScroll);
            LuaDLL.lua_setfield(L, -2, "set_autoScroll");
            LuaDLL.lua_pushstdcallcfunction(L, get_depth);
            LuaDLL.lua_setfield(L, -2, "get_depth");
            LuaDLL.lua_pushstdcallcfunction(L, set_depth);
            LuaDLL.lua_setfield(L, -2, "set_depth");
            LuaDLL.lua_pushstdcallcfunction(L, get_labelOverflow);
            LuaDLL.lua_setfield(L, -2, "get_labelOverflow");
            LuaDLL.lua_pushstdcallcfunction(L, set_labelOverflow);
            LuaDLL.lua_setfield(L, -2, "set_labelOverflow");
            LuaDLL.lua_pushstdcallcfunction(L, get_labelCrispness);
            LuaDLL.lua_setfield(L, -2, "get_labelCrispness");
            LuaDLL.lua_pushstdcallcfunction(L, set_labelCrispness);
            LuaDLL.lua_setfield(L, -2, "set_labelCrispness");
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultFont);
            LuaDLL.lua_setfield(L, -2, "get_defaultFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_defaultFont);
            LuaDLL.lua_setfield(L, -2, "set_defaultFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_height);
            LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height);
            LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_width);
            LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width);
            LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_target);
            LuaDLL.lua_setfield(L, -2, "get_target");
            LuaDLL.lua_pushstdcallcfunction(L, set_target);
            LuaDLL.lua_setfield(L, -2, "set_target");
            LuaDLL.lua_pushstdcallcfunction(L, get_forceUpdateNow);
            LuaDLL.lua_setfield(L, -2, "get_forceUpdateNow");
            LuaDLL.lua_pushstdcallcfunction(L, set_forceUpdateNow);
            LuaDLL.lua_setfield(L, -2, "set_forceUpdateNow");
            LuaDLL.lua_pushstdcallcfunction(L, ForceHtmlText);
            LuaDLL.lua_setfield(L, -2, "ForceHtmlText");
            LuaDLL.lua_pushstdcallcfunction(L, ForceUpdate);
            LuaDLL.lua_setfield(L, -2, "ForceUpdate");
            LuaDLL.lua_pushstdcallcfunction(L, TotalHeight);
            LuaDLL.lua_setfield(L, -2, "TotalHeight");
            LuaDLL.lua_pushstdcallcfunction(L, TotalWidth);
            LuaDLL.lua_setfield(L, -2, "TotalWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The unbind field is bound to LuaStatic.removeGameObjectFrameCache, not to a callback
            // of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The method table is duplicated so setglobal consumes the copy and the original stays
            // on the stack for the wrapper step below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtNGUIHTML");

            // Stack trace: [mt] becomes [mt, new], then [mt, new, mt]; setfield stores new.__index
            // = mt, setglobal pops new as mtpNGUIHTML, and the final pop removes mt, so the stack
            // ends as it started.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpNGUIHTML");
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// The net stack effect is zero, and it leaves the global NGUIHTML as a table holding name,
        /// __gc and __towatch, with its own metatable.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtNGUIHTML");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Pops mtpMonoBehaviour and makes it the metatable of mtNGUIHTML, chaining the
            // NGUIHTML method table onto that table.
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "NGUIHTML");
            LuaDLL.lua_setfield(L, -2, "name");

            // Garbage collection of the Lua-side value goes through LuaStatic.GameObjectGC.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // The stack is now [mt, T, U]: the method table, the name/__gc/__towatch table, and a
            // new empty table.
            LuaDLL.lua_newtable(L);

            // set mt to its metatable
            LuaDLL.lua_getglobal(L, "createcstable");
            // After the function is pushed, each pushvalue(-4) reaches one slot further along
            // because the stack grows by one each time. The three calls push mt, T and U in that
            // order, and pcall passes them as three arguments and keeps no results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // Pops U and sets it as the metatable of T, leaving [mt, T].
            LuaDLL.lua_setmetatable(L, -2);

            // setglobal pops T as the global NGUIHTML, and the pop removes mt, restoring the
            // stack.
            LuaDLL.lua_setglobal(L, "NGUIHTML");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
