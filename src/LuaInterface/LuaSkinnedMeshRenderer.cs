/*
 * Binds UnityEngine.SkinnedMeshRenderer to Lua as native callbacks. Each property becomes a get_
 * or set_ pair, and each call takes the renderer as argument 1. Every instance callback resolves
 * that argument through Funcs.GetObj and raises a Lua error with a traceback when it is not a live
 * renderer. Register builds the method table and its mtpSkinnedMeshRenderer proxy. SetMtLink then
 * chains the table to mtpRenderer, so inherited Renderer members resolve, and publishes the global
 * SkinnedMeshRenderer.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaSkinnedMeshRenderer
	{
        /// <summary>
        /// This aliases LuaStatic's dictionary of wrapped objects, keyed by the userdata address as
        /// a long; get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bones(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            Int32 count = 0;
            // The bones are returned as a new Lua array with indices starting at 1, not as a C#
            // array object.
            LuaDLL.lua_newtable(L);
            foreach (Transform t in o.bones) {
	            if (t == null) {
	                LuaStatic.addGameObject2Lua(L, null);
	            } else {
	                // Each bone is wrapped with the class name Transform, so Lua gets Transform
	                // methods whatever the bone's runtime type.
	                LuaStatic.addGameObject2Lua(L, t, "Transform");
	            }
	            ++count;
	            // The index is pushed after the value and lua_insert moves it beneath, so
	            // lua_settable(-3) stores table[count] = bone. With three bones the keys are 1, 2
	            // and 3.
	            LuaDLL.lua_pushnumber(L, count);
	            LuaDLL.lua_insert(L, -2);
	            LuaDLL.lua_settable(L, -3);
        	}
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bones(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            
            List<Transform> list_bones = new List<Transform>();
            // The length of argument 2 fixes how many slots are read. A table of 4 entries gives
            // keys 1 to 4, and a nil among them becomes a null bone, keeping later bones in place.
            int length = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i<length; ++i) {
            	Transform bone = null;
            	LuaDLL.lua_pushinteger(L, i + 1);
	            LuaDLL.lua_gettable(L, 2);
	            if(!LuaDLL.lua_isnoneornil(L, -1))
	            {
	                bone= (Transform)Funcs.GetObj(L, -1);
	            }
	            else
	            {
	                bone = null;
	            }
	            // Popping each fetched value keeps the stack balanced, so argument 2 stays at
	            // index 2 for the next lua_gettable.
	            LuaDLL.lua_pop(L, 1);
	            list_bones.Add(bone);
	        }
            // The whole array is replaced in one assignment, so an empty table clears every bone.
            o.bones = list_bones.ToArray();
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localBounds(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
        	// Bounds is a struct, so the boxed value is wrapped and Lua edits to it do not reach
        	// the renderer until set_localBounds is called.
        	LuaStatic.addGameObject2Lua(L, o.localBounds, "Bounds");
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_localBounds(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            if(!LuaDLL.lua_isnoneornil(L, 2))
            {
                o.localBounds = (Bounds)Funcs.GetObj(L, 2);
            }
            else
            {
                // nil resets the bounds to default(Bounds): centre and extents all zero.
                o.localBounds = default(Bounds);
            }
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_quality(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
		    // The SkinQuality enum crosses to Lua as its integer value, and set_quality casts the
		    // integer back without range checking.
		    LuaDLL.lua_pushinteger(L, (int)o.quality);
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_quality(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            o.quality = (SkinQuality)LuaDLL.lua_tointeger(L, 2);
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sharedMesh(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            // A mesh that is missing or destroyed goes out as null, and any other mesh is wrapped
            // as Mesh.
            if (o.sharedMesh == null) {
                LuaStatic.addGameObject2Lua(L, null);
            } else {
                LuaStatic.addGameObject2Lua(L, o.sharedMesh, "Mesh");
            }
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sharedMesh(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            if(!LuaDLL.lua_isnoneornil(L, 2))
            {
                o.sharedMesh = (Mesh)Funcs.GetObj(L, 2);
            }
            else
            {
                o.sharedMesh = null;
            }
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_updateWhenOffscreen(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
		    LuaDLL.lua_pushboolean(L, o.updateWhenOffscreen);
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_updateWhenOffscreen(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            // lua_toboolean follows Lua truth, where only nil and false give false, so 0 or an
            // empty string turn the flag on.
            o.updateWhenOffscreen = LuaDLL.lua_toboolean(L, 2);
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int BakeMesh(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            Mesh a1 = null;
            // A nil or absent second argument passes null to BakeMesh instead of failing the cast.
            if(!LuaDLL.lua_isnoneornil(L, 2))
            {
                a1= (Mesh)Funcs.GetObj(L, 2);
            }
            else
            {
                a1 = null;
            }
            
            o.BakeMesh( a1 );
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetBlendShapeWeight(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            Int32 a1 = 0;
            // The blend shape index from Lua goes straight to Unity unchanged, so indices here
            // start at 0, unlike the bones array.
            a1 = LuaDLL.lua_tointeger(L, 2);
            
            float gen_ret = o.GetBlendShapeWeight( a1 );
            
            LuaDLL.lua_pushnumber(L, gen_ret);
            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetBlendShapeWeight(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            Int32 a1 = 0;
            a1 = LuaDLL.lua_tointeger(L, 2);
            float a2 = 0;
            a2 = (float)LuaDLL.lua_tonumber(L, 3);

            o.SetBlendShapeWeight( a1, (float)a2 );
            
            
            
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SkinnedMeshRenderer o = Funcs.GetObj( L, 1 ) as SkinnedMeshRenderer;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            // A fresh record is used for each dump, and the new table pushed here is the single
            // value returned to Lua.
            Dictionary<object, bool> record = new Dictionary<object, bool>();
            LuaDLL.lua_newtable( L );
            LuaDump.DumpValue(L, o, "SkinnedMeshRenderer", 0, record);
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr hPtr = LuaDLL.lua_touserdata(L, 1);
            SkinnedMeshRenderer o = null;
            object theObj = null;
            // An address not in objs counts as nil. A stored renderer that Unity has destroyed
            // also compares equal to null through UnityEngine.Object's == overload.
            if (objs.TryGetValue(hPtr.ToInt64(),out theObj)) {
                o = (SkinnedMeshRenderer)theObj;
                LuaDLL.lua_pushboolean(L, (o == null) ? true : false);
            } else {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

		public static void Register(System.IntPtr L)
		{
			
			// Each lua_setfield pops the function just pushed, so the method table stays at -2 for
			// the next one.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_bones));
			LuaDLL.lua_setfield(L, -2, "get_bones");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_bones));
			LuaDLL.lua_setfield(L, -2, "set_bones");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_localBounds));
			LuaDLL.lua_setfield(L, -2, "get_localBounds");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_localBounds));
			LuaDLL.lua_setfield(L, -2, "set_localBounds");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_quality));
			LuaDLL.lua_setfield(L, -2, "get_quality");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_quality));
			LuaDLL.lua_setfield(L, -2, "set_quality");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sharedMesh));
			LuaDLL.lua_setfield(L, -2, "get_sharedMesh");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sharedMesh));
			LuaDLL.lua_setfield(L, -2, "set_sharedMesh");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_updateWhenOffscreen));
			LuaDLL.lua_setfield(L, -2, "get_updateWhenOffscreen");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_updateWhenOffscreen));
			LuaDLL.lua_setfield(L, -2, "set_updateWhenOffscreen");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(BakeMesh));
			LuaDLL.lua_setfield(L, -2, "BakeMesh");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetBlendShapeWeight));
			LuaDLL.lua_setfield(L, -2, "GetBlendShapeWeight");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetBlendShapeWeight));
			LuaDLL.lua_setfield(L, -2, "SetBlendShapeWeight");

			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			
			// lua_setglobal consumes the copy, leaving the method table beneath the proxy built
			// next.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtSkinnedMeshRenderer");
			
			LuaDLL.lua_newtable(L);
			
			// The proxy's __index is the method table, so any object given mtpSkinnedMeshRenderer
			// as its metatable finds these functions there.
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpSkinnedMeshRenderer");
			
			// Popping the method table returns the stack to the height it had on entry.
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(System.IntPtr L) {
			// This needs Register to have run first. If the global mtpRenderer is missing, nil is
			// pushed and lua_setmetatable clears the link instead of making one.
			LuaDLL.lua_getglobal(L, "mtSkinnedMeshRenderer");
			
			LuaDLL.lua_getglobal(L, "mtpRenderer");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "SkinnedMeshRenderer");
			LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( __towatch ) );
            LuaDLL.lua_setfield( L, -2, "__towatch" );

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
		    // With the stack holding the method table, meta table, new table and createcstable,
		    // each copy from -4 takes the next of the three tables. The pcall therefore receives
		    // them in that order and keeps no result.
		    LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pcall (L, 3, 0, 0);
            
            // The new table becomes the metatable of the meta table. The meta table is then
            // published as the global SkinnedMeshRenderer, and the final pop removes the method
            // table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "SkinnedMeshRenderer");

			LuaDLL.lua_pop(L, 1);
		}
	}
}
