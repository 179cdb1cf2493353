/*
 * Exposes UnityEngine.ParticleSystemRenderer to Lua through static callbacks. Each callback
 * resolves the target object from stack slot 1 with Funcs.GetObj and then reads or assigns one
 * property. Register puts these callbacks into a method table, publishes it as the global
 * mtParticleSystemRenderer, and makes it the __index of a second global,
 * mtpParticleSystemRenderer. SetMtLink reads the global that Register sets, so Register must run
 * first. SetMtLink chains the method table to mtpRenderer, builds the instance metatable, hands
 * the tables to the Lua function createcstable and publishes the result as ParticleSystemRenderer.
 */
namespace LuaInterface
{
	using System;
	using System.Collections.Generic;

	public class LuaParticleSystemRenderer
	{
		 public LuaParticleSystemRenderer()
		 {
		 }

		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, keyed by a userdata address as a
		/// long; get_isnil looks wrappers up here.
		/// </summary>
		public static readonly Dictionary< long, object > objs = LuaStatic.objs;

		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_renderMode( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			// The as cast yields null for an object of any other type, so a wrong-typed receiver
			// takes the same traceback-and-error path as a missing or destroyed one; every
			// callback below repeats this guard.
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// Lua sees the enum as its underlying integer, and set_renderMode turns the same
			// integer back into the enum.
			LuaDLL.lua_pushinteger( L, (int)obj.renderMode );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_renderMode( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// lua_tointeger gives 0 for an argument that is not a number, which selects the enum
			// member whose value is 0.
			obj.renderMode = (UnityEngine.ParticleSystemRenderMode)LuaDLL.lua_tointeger( L, 2 ) ;
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_lengthScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			LuaDLL.lua_pushnumber( L, obj.lengthScale );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_lengthScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// Lua numbers are doubles, so the value is narrowed to float and any precision beyond
			// float is lost; the other float setters narrow the same way.
			obj.lengthScale = (float)LuaDLL.lua_tonumber( L, 2 ) ;
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_velocityScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			LuaDLL.lua_pushnumber( L, obj.velocityScale );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_velocityScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			obj.velocityScale = (float)LuaDLL.lua_tonumber( L, 2 ) ;
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_cameraVelocityScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			LuaDLL.lua_pushnumber( L, obj.cameraVelocityScale );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_cameraVelocityScale( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			obj.cameraVelocityScale = (float)LuaDLL.lua_tonumber( L, 2 ) ;
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_maxParticleSize( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			LuaDLL.lua_pushnumber( L, obj.maxParticleSize );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_maxParticleSize( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			obj.maxParticleSize = (float)LuaDLL.lua_tonumber( L, 2 ) ;
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_mesh( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// Unity's overloaded == also treats a destroyed mesh as null, so a destroyed mesh
			// reaches Lua through the null branch with an empty type name instead of the "Mesh"
			// tag.
			if ( obj.mesh == null ) 
			{
				LuaStatic.addGameObject2Lua( L, null, string.Empty );
			}
			else 
			{
				LuaStatic.addGameObject2Lua( L, obj.mesh, "Mesh" );
			}
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int set_mesh( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// A nil or absent argument clears the mesh; any other value is cast directly, so an
			// object that is not a Mesh throws InvalidCastException.
			if ( !LuaDLL.lua_isnoneornil( L, 2 ) ) 
			{
				obj.mesh = (UnityEngine.Mesh)Funcs.GetObj( L, 2 ) ;
			}
			else 
			{
				obj.mesh = (UnityEngine.Mesh)null;
			}
			return 0;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int __towatch( System.IntPtr L )
		{
			 UnityEngine.ParticleSystemRenderer obj = Funcs.GetObj( L, 1 ) as UnityEngine.ParticleSystemRenderer;
			if ( obj == null ) 
			{
				LuaStatic.traceback( L, "nullobj call" );
				LuaDLL.lua_error( L );
				return 1;
			}
			// A fresh dictionary is made on each call, so nothing DumpValue records carries over
			// between dumps.
			Dictionary< object, bool > tdic = new Dictionary<object, bool>();
			// The new table is on top of the stack when DumpValue runs, and the callback reports
			// one return value.
			LuaDLL.lua_newtable( L );
			LuaDump.DumpValue( L, obj, "ParticleSystemRenderer", 0, tdic );
			return 1;
		}
		[MonoPInvokeCallback( typeof( LuaCSFunction ) )]
		public static int get_isnil( System.IntPtr L )
		{
			// Unlike the other callbacks, this reads the raw userdata address and uses it as the
			// objs key without going through Funcs.GetObj.
			IntPtr ptr = LuaDLL.lua_touserdata( L, 1 );
			UnityEngine.ParticleSystemRenderer t = null;
			object to = null;
			if (objs.TryGetValue(ptr.ToInt64(), out to)) {
				t = (UnityEngine.ParticleSystemRenderer)to;
				// Unity's overloaded == makes a destroyed component report true here even though
				// its wrapper is still in objs.
				LuaDLL.lua_pushboolean(L, t == null);
			}
			else {
				// An address with no entry in objs also counts as nil.
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;		
		}

		public static void Register( System.IntPtr L )
		{
			// The method table sits at -1, so each lua_setfield at -2 below stores the function
			// just pushed into it and pops that function.
			LuaDLL.lua_newtable( L );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_renderMode ) );
			LuaDLL.lua_setfield( L, -2, "get_renderMode" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_renderMode ) );
			LuaDLL.lua_setfield( L, -2, "set_renderMode" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_lengthScale ) );
			LuaDLL.lua_setfield( L, -2, "get_lengthScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_lengthScale ) );
			LuaDLL.lua_setfield( L, -2, "set_lengthScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_velocityScale ) );
			LuaDLL.lua_setfield( L, -2, "get_velocityScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_velocityScale ) );
			LuaDLL.lua_setfield( L, -2, "set_velocityScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_cameraVelocityScale ) );
			LuaDLL.lua_setfield( L, -2, "get_cameraVelocityScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_cameraVelocityScale ) );
			LuaDLL.lua_setfield( L, -2, "set_cameraVelocityScale" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_maxParticleSize ) );
			LuaDLL.lua_setfield( L, -2, "get_maxParticleSize" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_maxParticleSize ) );
			LuaDLL.lua_setfield( L, -2, "set_maxParticleSize" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_mesh ) );
			LuaDLL.lua_setfield( L, -2, "get_mesh" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( set_mesh ) );
			LuaDLL.lua_setfield( L, -2, "set_mesh" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( get_isnil ) );
			LuaDLL.lua_setfield( L, -2, "get_isnil" );
			// unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a callback of
			// this class.
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( LuaStatic.removeGameObjectFrameCache ) );
			LuaDLL.lua_setfield( L, -2, "unbind" );

			// The copy is consumed by lua_setglobal, so the method table stays on the stack to be
			// used as __index.
			LuaDLL.lua_pushvalue( L, -1 );
			LuaDLL.lua_setglobal( L, "mtParticleSystemRenderer" );
			LuaDLL.lua_newtable( L );

			LuaDLL.lua_pushvalue( L, -2 );
			LuaDLL.lua_setfield( L, -2, "__index" );
			LuaDLL.lua_setglobal( L, "mtpParticleSystemRenderer" );
			// Pops the method table, leaving the stack as it was before Register.
			LuaDLL.lua_pop( L, 1 );
		}

		public static void SetMtLink( System.IntPtr L )
		{
			LuaDLL.lua_getglobal( L, "mtParticleSystemRenderer" );

			// Making mtpRenderer the metatable of this table means names missing from it are
			// looked up through the Renderer tables.
			LuaDLL.lua_getglobal( L, "mtpRenderer" );
			LuaDLL.lua_setmetatable( L, -2 );
			// Creates the instance metatable, which gets name, __gc and __towatch.
			LuaDLL.lua_newtable( L );
			LuaDLL.lua_pushstring( L, "ParticleSystemRenderer" );
			LuaDLL.lua_setfield( L, -2, "name" );

			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( LuaStatic.GameObjectGC ) );
			LuaDLL.lua_setfield( L, -2, "__gc" );
			LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( __towatch ) );
			LuaDLL.lua_setfield( L, -2, "__towatch" );
			// The stack is now method table, instance metatable and this new table; each pushvalue
			// at -4 below copies them in that order above createcstable.
			LuaDLL.lua_newtable( L );	
			LuaDLL.lua_getglobal( L, "createcstable" );
			LuaDLL.lua_pushvalue( L, -4 );
			LuaDLL.lua_pushvalue( L, -4 );
			LuaDLL.lua_pushvalue( L, -4 );

			// Calls createcstable(methodTable, instanceMeta, newTable) and keeps no results.
			LuaDLL.lua_pcall( L, 3, 0, 0);
			// Pops the new table and sets it as the metatable of the instance metatable.
			LuaDLL.lua_setmetatable( L, -2 );
			// Publishes the instance metatable as the global ParticleSystemRenderer; the final pop
			// removes the method table.
			LuaDLL.lua_setglobal( L, "ParticleSystemRenderer" );
			LuaDLL.lua_pop( L, 1 );
		}
	}
}
