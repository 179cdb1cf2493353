/*
 * Gives MatChanging objects a Lua face with no property accessors: only get_isnil, unbind and a
 * __towatch dump. Register publishes the method table as mtMatChanging and an __index wrapper as
 * mtpMatChanging. SetMtLink, run afterwards, hangs mtMatChanging under mtpMonoBehaviour and builds
 * the global MatChanging table holding name, __gc and __towatch.
 */
using UnityEngine;
using System;

namespace LuaInterface
{
    public class LuaMatChanging
    {
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs, keyed by userdata address as long.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			MatChanging self = Funcs.GetObj(L,1) as MatChanging;
			// A missing or wrongly typed argument 1 raises a Lua error carrying the traceback; the
			// return is only for the C# signature.
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			System.Collections.Generic.Dictionary<object, bool> trace = new System.Collections.Generic.Dictionary<object, bool> ();
			LuaDLL.lua_newtable (L);
			//push self
			LuaDump.DumpValue (L, self, "MatChanging", 0, trace);
			return 1;
		}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MatChanging self = null;
            object o = null;
            // Reports true for unbound userdata as well as for a stored reference that compares
            // equal to null, without raising an error.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                self = (MatChanging)o;
                LuaDLL.lua_pushboolean(L, self == null);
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
            // The copy is consumed by setglobal; the original stays for the __index wrapper below
            // and is popped at the end.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMatChanging");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            //方法，mtp所有方法表作为lua里返回值对象表的元表，使返回的值具有调用这些方法的能力。
            LuaDLL.lua_setglobal(L, "mtpMatChanging");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Relies on Register having published mtMatChanging and on mtpMonoBehaviour existing.
            LuaDLL.lua_getglobal(L, "mtMatChanging");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);//把mtMatChanging 的元表设置为mtpMonoBehaviour
            LuaDLL.lua_newtable(L);//new a table t
            //table mt
            LuaDLL.lua_pushstring(L, "MatChanging");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
            
            // Stack becomes mt, t, t2, createcstable; each pushvalue(-4) copies mt, t, then t2 as
            // its three arguments, and t2 then becomes t's metatable.
            LuaDLL.lua_newtable(L);//new a table t
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MatChanging");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
