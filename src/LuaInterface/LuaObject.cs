/*
 * Exposes UnityEngine.Object members to Lua as C callbacks. Each callback reads its target from
 * stack slot 1 through Funcs.GetObj, checks it, calls the Unity member and pushes any result back
 * onto the Lua stack. Register builds one method table and publishes it as global mtObject, plus a
 * proxy mtpObject whose __index is that table. SetMtLink reads mtObject back, so it must run after
 * Register. New clones from Instantiate and InstantiateEx go to LuaStatic.addGameObject2Lua, and
 * Destroy passes the raw userdata pointer to LuaStatic.RemoveGameObject.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaObject
    {
        /// <summary>
        /// Alias of LuaStatic.objs, keyed by userdata address as a long. IsEq looks its arguments
        /// up here directly rather than through Funcs.GetObj.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
	    
        /// <summary>
        /// Pattern shared by the accessors below: the as cast yields null for any value that is not
        /// a UnityEngine.Object, and Unity's overloaded == also treats a destroyed object as null,
        /// so both cases raise "nullobj call". In the Lua C API lua_error does not return, so the
        /// return after it only satisfies the C# compiler.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_name(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L, obj.name);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_name(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tostring also accepts a Lua number, which becomes its text before it is assigned
            // to name.
            obj.name = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_hideFlags(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // HideFlags is a flags enum, so Lua sees the combined bit mask as one integer;
            // HideInHierarchy plus NotEditable arrives as 1 | 8 = 9.
            LuaDLL.lua_pushinteger(L, (int)obj.hideFlags);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_hideFlags(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The enum cast is unchecked, so the integer becomes the flag set bit for bit, and Lua
            // can build combinations with arithmetic before passing them.
            obj.hideFlags = (HideFlags)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int GetInstanceID(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int ret = obj.GetInstanceID();
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int ToString(IntPtr L)
        {
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string ret = obj.ToString();
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int DontDestroyOnLoad(IntPtr L)
        {
            UnityEngine.Object arg1 = null;
            // A nil or missing argument passes null to GameObject.DontDestroyOnLoad. The explicit
            // cast here, unlike the as cast in the getters, throws if the value is not a
            // UnityEngine.Object.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                arg1 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            }
            else
            {
                arg1 = null;
            }
            GameObject.DontDestroyOnLoad(arg1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            // Hooked up as __towatch in SetMtLink. It pushes a new table, which is the single
            // value returned, and hands it to LuaDump.DumpValue at depth 0 under the label
            // "Object". out_dic starts empty on every call.
            UnityEngine.Object obj = Funcs.GetObj(L, 1) as UnityEngine.Object;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> out_dic = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Object", 0, out_dic);
            return 1;
        }

		/// <summary>
		/// Leaves the stack as it found it. Each pushstdcallcfunction/setfield pair stores one
		/// callback in the table, with -2 addressing the table beneath the function just pushed.
		/// Lua names match the C# names except unbind, which maps to
		/// LuaStatic.removeGameObjectFrameCache.
		/// </summary>
		static public void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
		
		    LuaDLL.lua_pushstdcallcfunction(L, get_name);
            LuaDLL.lua_setfield(L, -2, "get_name");
            LuaDLL.lua_pushstdcallcfunction(L, set_name);
			LuaDLL.lua_setfield(L, -2, "set_name");
            LuaDLL.lua_pushstdcallcfunction(L, get_hideFlags);
			LuaDLL.lua_setfield(L, -2, "get_hideFlags");
            LuaDLL.lua_pushstdcallcfunction(L, set_hideFlags);
			LuaDLL.lua_setfield(L, -2, "set_hideFlags");
            LuaDLL.lua_pushstdcallcfunction(L, GetInstanceID);
			LuaDLL.lua_setfield(L, -2, "GetInstanceID");
            LuaDLL.lua_pushstdcallcfunction(L, ToString);
			LuaDLL.lua_setfield(L, -2, "ToString");
            LuaDLL.lua_pushstdcallcfunction(L, DontDestroyOnLoad);
			LuaDLL.lua_setfield(L, -2, "DontDestroyOnLoad");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushstdcallcfunction(L, IsEq);
			LuaDLL.lua_setfield(L, -2, "IsEq");
            LuaDLL.lua_pushstdcallcfunction(L, Instantiate);
			LuaDLL.lua_setfield(L, -2, "Instantiate");
            LuaDLL.lua_pushstdcallcfunction(L, InstantiateEx);
			LuaDLL.lua_setfield(L, -2, "InstantiateEx");
			LuaDLL.lua_pushstdcallcfunction(L, Destroy);
			LuaDLL.lua_setfield(L, -2, "Destroy");
			LuaDLL.lua_pushstdcallcfunction(L, DestroyImmediate);
			LuaDLL.lua_setfield(L, -2, "DestroyImmediate");
			
		
			// Copies the table so setglobal consumes the copy and the original stays on the stack
			// for the proxy step.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtObject");
		
			LuaDLL.lua_newtable(L);
		    
		    // The stack is [methods, proxy], so -2 is the methods table: proxy.__index = methods,
		    // and setglobal then pops proxy into mtpObject.
		    LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpObject");
	
			// Pops the methods table itself.
			LuaDLL.lua_pop(L, 1);
		}
		
		static public void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtObject");
		
		    // This new table (meta) carries the type name and the __gc and __towatch hooks for
		    // values of this type.
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushstring(L, "Object");
			LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			
			LuaDLL.lua_newtable(L);
			
			// The stack is now [mtObject, meta, table, createcstable]. Each pushvalue -4 copies
			// the next of the three tables, so createcstable receives (mtObject, meta, table) in
			// that order. A successful pcall with 0 results pops the function and its arguments;
			// the status it returns is not checked.
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);	
					
			// Stack is [mtObject, meta, table]. This pops table into meta's metatable, and the
			// next line pops meta into global Object.
			LuaDLL.lua_setmetatable(L, -2);
		    LuaDLL.lua_setglobal(L, "Object");
		
		    
		    // Pops mtObject, the one value this method pushed that is still on the stack.
		    LuaDLL.lua_pop(L, 1);
		}

        /// <summary>
        /// Compares the registry entries behind two userdata with reference equality on object, not
        /// with Unity's overloaded ==. A nil argument counts as null, so IsEq(nil, nil) is true and
        /// IsEq(nil, x) is false for any registered non-null x. Any exception becomes a Lua error
        /// carrying its text.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int IsEq(IntPtr L)
        {
            try
            {
                object obj1 = null;
                object obj2 = null;
                if (LuaDLL.lua_isnil(L, 1))
                {
                    obj1 = null;
                }
                else
                {
                    IntPtr arg1 = LuaDLL.lua_touserdata(L, 1);
                    // The key is the userdata block address. An address not in objs raises a
                    // traceback error, and an address mapped to a null entry raises "nullobj
                    // call".
                    if (objs.TryGetValue(arg1.ToInt64(), out obj1))
                    {
                        if (obj1 == null)
                        {
                            LuaStatic.traceback(L, "nullobj call");
                            LuaDLL.lua_error(L);
                            return 1;
                        }
                    }
                    else
                    {
                        LuaStatic.traceback(L, "Lua traceback:");
                        LuaDLL.lua_error(L);
                        return 1;
                    }
                }
                if (LuaDLL.lua_isnil(L, 2))
                {
                    obj2 = null;
                }
                else
                {
                    IntPtr arg2 = LuaDLL.lua_touserdata(L, 2);
                    if (objs.TryGetValue(arg2.ToInt64(), out obj2))
                    {
                        if (obj2 == null)
                        {
                            LuaStatic.traceback(L, "nullobj call");
                            LuaDLL.lua_error(L);
                            return 1;
                        }
                    }
                    else
                    {
                        LuaStatic.traceback(L, "Lua traceback:");
                        LuaDLL.lua_error(L);
                        return 1;
                    }
                }

                LuaDLL.lua_pushboolean(L, obj1 == obj2);
                return 1;
            }
            catch (Exception e)
            {
                string errStr = e.ToString();
                LuaStatic.traceback(L, errStr);
                LuaDLL.lua_error(L);
                return 1;
            }
        }

        /// <summary>
        /// The raw userdata pointer goes to LuaStatic.RemoveGameObject in both branches, so that
        /// call runs even when argument 1 is nil or its Unity object is already destroyed; only a
        /// live object also reaches Object.Destroy.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Destroy(IntPtr L)
        {
            UnityEngine.Object arg1 = null;
            if (!LuaDLL.lua_isnil(L, 1))
            {
                arg1 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            }
            if (arg1 != null)
            {
                // lua_tonumber turns a nil or missing delay into 0. Destroy(go, 2.5) waits 2.5
                // seconds, while Destroy(go) destroys at Unity's default timing for a zero delay.
                float arg2 = (float)LuaDLL.lua_tonumber(L, 2);
                IntPtr arg1_ptr = LuaDLL.lua_touserdata(L, 1);
                LuaStatic.RemoveGameObject(arg1_ptr);
                UnityEngine.Object.Destroy(arg1, arg2);
                return 0;
            }
            else
            {
                IntPtr arg1_ptr = LuaDLL.lua_touserdata(L, 1);
                LuaStatic.RemoveGameObject(arg1_ptr);
                return 0;
            }
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int DestroyImmediate(IntPtr L)
        {
            UnityEngine.Object arg1 = null;
            if (!LuaDLL.lua_isnil(L, 1))
            {
                arg1 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            }
            else
            {
                arg1 = null;
            }
            // A nil, missing or destroyed argument is ignored, and nothing is pushed.
            if (arg1 != null)
            {
                bool arg2 = false;
                // lua_toboolean is false for nil or missing, so allowDestroyingAssets is set only
                // when Lua passes a truthy second argument.
                arg2 = LuaDLL.lua_toboolean(L, 2);
                UnityEngine.Object.DestroyImmediate(arg1, arg2);
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 whether or not a clone was made. When argument 1 is nil or destroyed,
        /// addGameObject2Lua is called with null and an empty tag. Otherwise the debug tag is the
        /// clone's runtime type name, for example "GameObject", unless slot 2 overrides it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int Instantiate(IntPtr L)
        {
            UnityEngine.Object arg1 = null;
            if(!LuaDLL.lua_isnil(L,1))
            {
                arg1 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            }
            else
            {
                arg1 = null;
            }
           

            UnityEngine.Object obj = null;
            if (arg1 != null)
            {
                obj = GameObject.Instantiate(arg1);
            }
            string debug_tag = obj != null ? obj.GetType().Name : string.Empty;
            // lua_isstring is also true for numbers, so a number in slot 2 becomes its text as the
            // tag.
            if (LuaDLL.lua_isstring(L, 2))
                debug_tag = LuaDLL.lua_tostring(L, 2);
            if (obj == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj, debug_tag);
            }
            return 1;
        }


        /// <summary>
        /// Works like Instantiate, but position comes from slot 2 via LuaStatic.ReadVector3FromLua
        /// and rotation from slot 3, and the tag moves to slot 4. Position and rotation are read
        /// only when there is a live object to clone.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int InstantiateEx(IntPtr L)
        {
            UnityEngine.Object arg1 = null;
            if (!LuaDLL.lua_isnil(L, 1))
            {
                arg1 = (UnityEngine.Object)Funcs.GetObj(L, 1);
            }
            else
            {
                arg1 = null;
            }

            UnityEngine.Object obj = null;
            if (arg1 != null)
            {
                Vector3 arg2 = LuaStatic.ReadVector3FromLua(L, 2);
                Quaternion arg3;
                if (!LuaDLL.lua_isnil(L, 3))
                {
                    // The unboxing cast needs the stored value to be exactly a Quaternion.
                    arg3 = (Quaternion)Funcs.GetObj(L, 3);
                }
                else
                {
                    // A nil rotation means identity.
                    arg3 = Quaternion.identity;
                }
                obj = UnityEngine.GameObject.Instantiate(arg1, arg2, arg3);
            }
            string debug_tag = obj != null ? obj.GetType().Name : string.Empty;
            if (LuaDLL.lua_isstring(L, 4))
                debug_tag = LuaDLL.lua_tostring(L, 4);
            if (obj == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj, debug_tag);
            }
            return 1;
        }

		
	}
}
