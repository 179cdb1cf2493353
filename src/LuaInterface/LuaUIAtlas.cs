/*
 * Exposes a UIAtlas to Lua as C callbacks that each take the atlas userdata at stack index 1, read
 * or write one member, and return how many values they left on the Lua stack. Every instance
 * wrapper resolves its object through Funcs.GetObj and raises a Lua error with a traceback when
 * that fails. Register puts all the callbacks in one table, publishes it as the global mtUIAtlas,
 * and adds a proxy mtpUIAtlas whose __index is that table. SetMtLink reads mtUIAtlas back, so it
 * depends on Register having run first and on mtpMonoBehaviour already being a global.
 */
using System;

using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public class LuaUIAtlas
    {
        /// <summary>
        /// The same dictionary object as LuaStatic.objs, keyed by a userdata pointer widened to
        /// Int64; get_isnil looks up handles here directly.
        /// </summary>
        public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_texture(IntPtr L)
        {
			// The "as" cast makes a missing object and an object of another type both null, so
			// both take the error branch.
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				// traceback receives the message text, and lua_error then raises a Lua error in
				// the calling script instead of returning a value.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (null == gameObj.texture) 
			{
				// A missing texture is still pushed, with an empty class name, so Lua always
				// receives exactly one value and the return count of 1 holds.
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			} 
			else 
			{
				LuaStatic.addGameObject2Lua(L, gameObj.texture, "Texture");
			}
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_pixelSize(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushnumber(L, gameObj.pixelSize);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_pixelSize(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Argument 2 is read as a Lua number (a double) and narrowed to Single; a non-numeric
            // argument reads as 0 under standard lua_tonumber.
            gameObj.pixelSize =(Single)LuaDLL.lua_tonumber(L,2);
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_spriteMaterial(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (null == gameObj.spriteMaterial) 
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			} 
			else 
			{
				LuaStatic.addGameObject2Lua(L, gameObj.spriteMaterial, "Material");
			}
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_spriteMaterial(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A nil or absent argument 2 clears the material. Any other value goes through an
			// explicit cast, which throws InvalidCastException if the stored object is not a
			// Material.
			if( !LuaDLL.lua_isnoneornil(L, 2) )
			{
            	gameObj.spriteMaterial =(Material)Funcs.GetObj(L,2);
			}
			else
			{
				gameObj.spriteMaterial =null;
			}
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_spriteList(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int count=0;
			// Builds a 1-based Lua array. Each pass pushes the item, pushes its index, and moves
			// the index under the item with lua_insert. lua_settable(-3) then stores table[index]
			// = item and pops both, leaving only the table. With two sprites, the table gets keys
			// 1 and 2.
			LuaDLL.lua_newtable(L);
			foreach(UISpriteData item in gameObj.spriteList)
			{
				if (null == item) 
				{
					LuaStatic.addGameObject2Lua(L, null, string.Empty);
				} 
				else 
				{
					LuaStatic.addGameObject2Lua(L, item, "UISpriteData");
				}
				++count;
				LuaDLL.lua_pushnumber(L,count);
		        LuaDLL.lua_insert(L, -2);
		        LuaDLL.lua_settable(L, -3);
			}
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_spriteList(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The old list is dropped before any element is read, so the atlas ends up with only
			// what argument 2 supplies.
			gameObj.spriteList=new List<UISpriteData>();
			// lua_objlen gives the array length of the table at index 2; for {a, b, c} it is 3,
			// and keys 1 to 3 are read.
			int cnt=LuaDLL.lua_objlen(L,2);
			for (int i = 0; i < cnt; i++)
			{
				UISpriteData item = null;
				LuaDLL.lua_pushinteger(L, i + 1);
				// lua_gettable replaces the pushed key i+1 with table[i+1], so the element sits at
				// -1.
				LuaDLL.lua_gettable(L,2);
				if( !LuaDLL.lua_isnoneornil(L, -1) )
				{
	            	item =(UISpriteData)Funcs.GetObj(L,-1);
				}
				else
				{
					item =null;
				}
				// Popping the element keeps the stack at its starting height on every pass; a nil
				// element is kept as a null entry in the list.
				LuaDLL.lua_pop(L,1);
				gameObj.spriteList.Add(item);
			}
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_premultipliedAlpha(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // premultipliedAlpha and externalMaterialImagePath have getters here but no setters,
            // so Lua can only read them.
            LuaDLL.lua_pushboolean(L, gameObj.premultipliedAlpha);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_replacement(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (null == gameObj.replacement) 
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			} 
			else 
			{
				LuaStatic.addGameObject2Lua(L, gameObj.replacement, "UIAtlas");
			}
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_replacement(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if( !LuaDLL.lua_isnoneornil(L, 2) )
			{
            	gameObj.replacement =(UIAtlas)Funcs.GetObj(L,2);
			}
			else
			{
				gameObj.replacement =null;
			}
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_alone(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushboolean(L, gameObj.alone);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_alone(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // lua_toboolean treats only nil and false as false, so 0 or an empty string sets alone
            // to true.
            gameObj.alone =LuaDLL.lua_toboolean(L,2);
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_externalMaterialImagePath(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushstring(L, gameObj.externalMaterialImagePath);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_stamp(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            LuaDLL.lua_pushinteger(L, gameObj.stamp);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_stamp(IntPtr L)
        {
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            gameObj.stamp =LuaDLL.lua_tointeger(L,2);
			return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int MarkAsChanged(IntPtr L)
		{
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Lua gets no return values; the call only forwards to the atlas.
			gameObj.MarkAsChanged();
			return 0;
			
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int GetSprite(IntPtr L)
		{
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			System.String arg0 =null;
			// Argument 2 is the sprite name passed to UIAtlas.GetSprite.
			arg0=LuaDLL.lua_tostring(L,2);
			UISpriteData gen_ret=gameObj.GetSprite(arg0);
			// By default the Lua-side class name is the runtime type name of the returned sprite
			// data.
			string classname = gen_ret == null ? String.Empty : gen_ret.GetType().Name;
			// An optional third argument overrides that class name. In standard Lua, lua_isstring
			// is also true for numbers, so a numeric third argument is converted and used.
			if( LuaDLL.lua_isstring(L, 3) )
			{
				classname = LuaDLL.lua_tostring(L, 3);
			}
			// A null result is pushed with an empty class name whatever the third argument says.
			if(gen_ret == null)
			{
				LuaStatic.addGameObject2Lua(L, gen_ret, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, gen_ret, classname);
			}
			
			
			return 1;
			
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SortAlphabetically(IntPtr L)
		{
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			gameObj.SortAlphabetically();
			return 0;
			
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int CheckIfRelated(IntPtr L)
		{
			// A static wrapper with no self argument and no error path; a nil or absent argument
			// becomes null before it is handed to UIAtlas.CheckIfRelated.
			UIAtlas arg0 =null;
			if( !LuaDLL.lua_isnoneornil(L, 1) )
			{
				arg0=(UIAtlas)Funcs.GetObj(L,1);
			}
			else
			{
				arg0=null;
			}
			UIAtlas arg1 =null;
			if( !LuaDLL.lua_isnoneornil(L, 2) )
			{
				arg1=(UIAtlas)Funcs.GetObj(L,2);
			}
			else
			{
				arg1=null;
			}
			System.Boolean gen_ret=UIAtlas.CheckIfRelated(arg0,arg1);
			LuaDLL.lua_pushboolean(L, gen_ret);
			return 1;
			
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SetExternalMaterial(IntPtr L)
		{
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Material arg0 =null;
			// A nil or absent argument 2 passes a null material. Argument 3 is read as a string
			// and given as the second parameter.
			if( !LuaDLL.lua_isnoneornil(L, 2) )
			{
				arg0=(Material)Funcs.GetObj(L,2);
			}
			else
			{
				arg0=null;
			}
			System.String arg1 =null;
			arg1=LuaDLL.lua_tostring(L,3);
			gameObj.SetExternalMaterial(arg0,arg1);
			return 0;
			
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UIAtlas gameObj=Funcs.GetObj(L,1) as UIAtlas;
			if (null == gameObj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Each call starts DumpValue with an empty reference dictionary, so nothing from
			// earlier dumps carries over.
			Dictionary<object,bool > oldRef = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, gameObj, "UIAtlas", 0, oldRef);
            return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// This wrapper reads the raw userdata pointer instead of calling Funcs.GetObj, so a
			// stale handle reports true instead of raising the "nullobj call" error.
			IntPtr iptr = LuaDLL.lua_touserdata(L, 1);
			UIAtlas obj = null;
			object tobj = null;
			// It pushes true when the pointer is not in objs or its stored value is null, and
			// false only when a live object is found.
			if( objs.TryGetValue(iptr.ToInt64(), out tobj) )
			{
				obj = (UIAtlas)tobj;
				LuaDLL.lua_pushboolean(L, (null == obj));
			}else LuaDLL.lua_pushboolean(L, true);
			return 1;
		}

		public static void Register(IntPtr L) {

			// Every push/setfield pair below stores one callback in the new table under its Lua
			// name, leaving that table on top of the stack.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_texture);
			LuaDLL.lua_setfield(L, -2, "get_texture");
			LuaDLL.lua_pushstdcallcfunction(L, get_pixelSize);
			LuaDLL.lua_setfield(L, -2, "get_pixelSize");
			LuaDLL.lua_pushstdcallcfunction(L, set_pixelSize);
			LuaDLL.lua_setfield(L, -2, "set_pixelSize");
			LuaDLL.lua_pushstdcallcfunction(L, get_spriteMaterial);
			LuaDLL.lua_setfield(L, -2, "get_spriteMaterial");
			LuaDLL.lua_pushstdcallcfunction(L, set_spriteMaterial);
			LuaDLL.lua_setfield(L, -2, "set_spriteMaterial");
			LuaDLL.lua_pushstdcallcfunction(L, get_spriteList);
			LuaDLL.lua_setfield(L, -2, "get_spriteList");
			LuaDLL.lua_pushstdcallcfunction(L, set_spriteList);
			LuaDLL.lua_setfield(L, -2, "set_spriteList");
			LuaDLL.lua_pushstdcallcfunction(L, get_premultipliedAlpha);
			LuaDLL.lua_setfield(L, -2, "get_premultipliedAlpha");
			LuaDLL.lua_pushstdcallcfunction(L, get_replacement);
			LuaDLL.lua_setfield(L, -2, "get_replacement");
			LuaDLL.lua_pushstdcallcfunction(L, set_replacement);
			LuaDLL.lua_setfield(L, -2, "set_replacement");
			LuaDLL.lua_pushstdcallcfunction(L, get_alone);
			LuaDLL.lua_setfield(L, -2, "get_alone");
			LuaDLL.lua_pushstdcallcfunction(L, set_alone);
			LuaDLL.lua_setfield(L, -2, "set_alone");
			LuaDLL.lua_pushstdcallcfunction(L, get_externalMaterialImagePath);
			LuaDLL.lua_setfield(L, -2, "get_externalMaterialImagePath");
			LuaDLL.lua_pushstdcallcfunction(L, get_stamp);
			LuaDLL.lua_setfield(L, -2, "get_stamp");
			LuaDLL.lua_pushstdcallcfunction(L, set_stamp);
			LuaDLL.lua_setfield(L, -2, "set_stamp");
			LuaDLL.lua_pushstdcallcfunction(L, MarkAsChanged);
			LuaDLL.lua_setfield(L, -2, "MarkAsChanged");
			LuaDLL.lua_pushstdcallcfunction(L, GetSprite);
			LuaDLL.lua_setfield(L, -2, "GetSprite");
			LuaDLL.lua_pushstdcallcfunction(L, SortAlphabetically);
			LuaDLL.lua_setfield(L, -2, "SortAlphabetically");
			LuaDLL.lua_pushstdcallcfunction(L, CheckIfRelated);
			LuaDLL.lua_setfield(L, -2, "CheckIfRelated");
			LuaDLL.lua_pushstdcallcfunction(L, SetExternalMaterial);
			LuaDLL.lua_setfield(L, -2, "SetExternalMaterial");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// Lua's "unbind" name maps to LuaStatic.removeGameObjectFrameCache rather than to a
			// wrapper in this class.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			// The duplicate is consumed by setglobal, so the method table stays on the stack for
			// the proxy.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIAtlas");

			// The proxy table gets __index pointing at the method table and is then popped into
			// the global mtpUIAtlas.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIAtlas");

			// Pops the method table so the stack is back at its height on entry.
			LuaDLL.lua_pop(L, 1);
		}
        
        public static void SetMtLink(IntPtr L)
        {
            // Pushes mtUIAtlas and mtpMonoBehaviour, then makes the latter the metatable of the
            // former. Names missing from mtUIAtlas are then looked up through mtpMonoBehaviour.
            LuaDLL.lua_getglobal(L, "mtUIAtlas");
		    LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
		    LuaDLL.lua_setmetatable(L, -2);

			// Builds a table with the type name plus the __gc and __towatch callbacks. The stack
			// is now mtUIAtlas, this table.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIAtlas");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			// The stack becomes mtUIAtlas, the callback table, a new empty table, createcstable.
			// Each pushvalue(-4) copies one of the first three, so createcstable receives them in
			// that order and returns nothing.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// setmetatable(-2) pops the empty table and makes it the metatable of the callback
			// table, which is then published as the global UIAtlas.
			LuaDLL.lua_setmetatable(L, -2);

			LuaDLL.lua_setglobal(L, "UIAtlas");
			// Pops mtUIAtlas so the stack ends at its height on entry.
			LuaDLL.lua_pop(L, 1);
        }
	}
}
