/*
 * Exposes a UIStretch component's fields to Lua as C functions that each read or write one field,
 * with the component passed as Lua argument 1. Register collects these functions into one table,
 * publishes it as the global mtUIStretch, and sets it as the __index of a second global,
 * mtpUIStretch. SetMtLink must run after Register. It makes the global mtpMonoBehaviour the
 * metatable of mtUIStretch, then builds the global UIStretch table, which holds the name, __gc and
 * __towatch entries and whose metatable is a new table passed to createcstable. Every function
 * except get_isnil first resolves the component and raises a Lua error when it cannot. Getters
 * push one value and setters push none.
 */
namespace LuaInterface
{
    public class LuaUIStretch
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, not a copy, keyed by the address of a
        /// Lua userdata. get_isnil looks up entries here to tell whether a userdata still maps to a
        /// live component.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<System.Int64, System.Object> objs = LuaStatic.objs;
        /// <summary>
        /// Getter for uiCamera. It pushes one value through addGameObject2Lua tagged "Camera", or
        /// with an empty type name when the field is unset. Unity's overloaded == makes a destroyed
        /// Camera compare equal to null, so a destroyed camera also takes the empty branch.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_uiCamera(System.IntPtr L)
        {
            // The as cast turns both a missing object and an object of another type into null, so
            // passing a UITable here takes the same error path as passing nil. The same check
            // opens every accessor below.
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                // Reports the fixed message through LuaStatic.traceback, then lua_error raises it
                // as an error in the calling Lua script.
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            if (self.uiCamera == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, self.uiCamera, "Camera");
            }
            return 1;
        }
        /// <summary>
        /// Setter for uiCamera. A nil or absent argument 2 clears the field. Any other value is
        /// cast directly to Camera, so a non-Camera object throws InvalidCastException instead of
        /// being ignored.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_uiCamera(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaInterface.LuaDLL.lua_isnoneornil(L, 2))
            {
                self.uiCamera = (UnityEngine.Camera)Funcs.GetObj(L, 2);
            }
            else
            {
                self.uiCamera = null;
            }
            return 0;
        }
        /// <summary>
        /// Same scheme as get_uiCamera, but the pushed object is tagged "GameObject".
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_container(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            if (self.container == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, self.container, "GameObject");
            }
            return 1;
        }
        /// <summary>
        /// Clears container for nil or a missing argument. Any other value must resolve to a
        /// GameObject, or the direct cast throws.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_container(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            if (!LuaInterface.LuaDLL.lua_isnoneornil(L, 2))
            {
                self.container = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                self.container = null;
            }
            return 0;
        }
        /// <summary>
        /// Pushes the Style enum as its underlying integer, so Lua sees a number rather than a
        /// member name. set_style takes the same integers back.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_style(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushinteger(L, (System.Int32)self.style);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_style(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tointeger yields 0 for a value that is neither a number nor a numeric string.
            // The enum cast does no range check, so an integer outside Style's members is stored
            // as it is.
            self.style = (UIStretch.Style)LuaInterface.LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_runOnlyOnce(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaInterface.LuaDLL.lua_pushboolean(L, self.runOnlyOnce);
            return 1;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_runOnlyOnce(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean follows Lua truthiness: only nil and false give false. Passing the
            // number 0 therefore sets runOnlyOnce to true.
            self.runOnlyOnce = LuaInterface.LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Converts the Vector2 field through LuaStatic.WriteVector2ToLua. get_initialSize and
        /// get_borderPadding below follow the same path.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_relativeSize(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, self.relativeSize);
            return 1;
        }
        /// <summary>
        /// Reads argument 2 through ReadVector2FromLua. Vector2 is a value type, so the field
        /// receives its own copy, and later edits to the Lua value leave the component unchanged
        /// until this setter runs again.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_relativeSize(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector2 v2;
            v2 = LuaStatic.ReadVector2FromLua(L, 2);
            self.relativeSize = v2;
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_initialSize(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, self.initialSize);
            return 1;
        }
        /// <summary>
        /// Same conversion as set_relativeSize, applied to initialSize.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_initialSize(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector2 v2;
            v2 = LuaStatic.ReadVector2FromLua(L, 2);
            self.initialSize = v2;
            return 0;
        }
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_borderPadding(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, self.borderPadding);
            return 1;
        }
        /// <summary>
        /// Same conversion as set_relativeSize, applied to borderPadding.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 set_borderPadding(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            UnityEngine.Vector2 v2;
            v2 = LuaStatic.ReadVector2FromLua(L, 2);
            self.borderPadding = v2;
            return 0;
        }
        /// <summary>
        /// Debug view that SetMtLink installs as __towatch on the UIStretch table. It pushes a new
        /// table, then calls LuaDump.DumpValue on the component under the label "UIStretch". A
        /// fresh dictionary is created per call, so nothing recorded during one dump carries into
        /// the next.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 __towatch(System.IntPtr L)
        {
            UIStretch self = Funcs.GetObj(L, 1) as UIStretch;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaInterface.LuaDLL.lua_error(L);
                return 1;
            }
            System.Collections.Generic.Dictionary<System.Object, System.Boolean> ws = new System.Collections.Generic.Dictionary<System.Object, System.Boolean>();
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDump.DumpValue(L, self, "UIStretch", 0, ws);
            return 1;
        }
        /// <summary>
        /// Reports whether argument 1 still refers to a live component, without the nullobj error
        /// path. It pushes true when the userdata's address has no entry in objs. When an entry
        /// exists, it pushes true only if the stored object compares equal to null, which under
        /// Unity's == includes a destroyed component.
        /// </summary>
        [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
        static public System.Int32 get_isnil(System.IntPtr L)
        {
            System.IntPtr p = LuaInterface.LuaDLL.lua_touserdata(L, 1);
            UIStretch value = null;
            System.Object oriObj = null;
            if (objs.TryGetValue(p.ToInt64(), out oriObj))
            {
                // The direct cast throws InvalidCastException if the address maps to an object
                // that is not a UIStretch.
                value = (UIStretch)oriObj;
                LuaInterface.LuaDLL.lua_pushboolean(L, value == null);
            }
            else
            {
                LuaInterface.LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        /// <summary>
        /// Builds the method table on the stack. Each pushstdcallcfunction/setfield pair stores one
        /// function under its name and pops it, which keeps the table at -2 for the next pair. When
        /// the method returns, the stack is as it was on entry.
        /// </summary>
        public static void Register(System.IntPtr L)
        {
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_uiCamera));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_uiCamera");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_uiCamera));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_uiCamera");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_container));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_container");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_container));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_container");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_style));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_style");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_style));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_style");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_runOnlyOnce));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_runOnlyOnce");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_runOnlyOnce));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_runOnlyOnce");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_relativeSize));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_relativeSize");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_relativeSize));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_relativeSize");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_initialSize));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_initialSize");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_initialSize));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_initialSize");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_borderPadding));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_borderPadding");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_borderPadding));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "set_borderPadding");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaInterface.LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache, the same function
            // LuaUITable registers.
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table so setglobal consumes the copy while the original stays on top
            // for the __index step.
            LuaInterface.LuaDLL.lua_pushvalue(L, -1);
            LuaInterface.LuaDLL.lua_setglobal(L, "mtUIStretch");
            // Creates mtpUIStretch with __index set to the method table. Any table or userdata
            // that uses mtpUIStretch as its metatable then finds these functions by name, the role
            // mtpMonoBehaviour plays in SetMtLink.
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushvalue(L, -2);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__index");
            LuaInterface.LuaDLL.lua_setglobal(L, "mtpUIStretch");
            // Pops the method table, which stays reachable through the global mtUIStretch.
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Must run after Register, and after the global mtpMonoBehaviour holds a table. If that
        /// global is nil, lua_setmetatable receives nil, and lookups on mtUIStretch stop at this
        /// class's own entries.
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaInterface.LuaDLL.lua_getglobal(L, "mtUIStretch");
            LuaInterface.LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Sets mtpMonoBehaviour as the metatable of mtUIStretch and pops it. Names not found
            // in mtUIStretch then resolve through that table's __index.
            LuaInterface.LuaDLL.lua_setmetatable(L, -2);
            // Starts the table that becomes the global UIStretch, holding the class name and the
            // __gc and __towatch handlers.
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_pushstring(L, "UIStretch");
            LuaInterface.LuaDLL.lua_setfield(L, -2, "name");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__gc");
            LuaInterface.LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaInterface.LuaDLL.lua_setfield(L, -2, "__towatch");
            // Trace with T = mtUIStretch, N = the class table and C = this empty table. The stack
            // becomes T N C createcstable. Each pushvalue(-4) copies the element four from the
            // top, pushing T, then N, then C. The result is the call createcstable(T, N, C), with
            // no results kept.
            LuaInterface.LuaDLL.lua_newtable(L);
            LuaInterface.LuaDLL.lua_getglobal(L, "createcstable");
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            LuaInterface.LuaDLL.lua_pushvalue(L, -4);
            LuaInterface.LuaDLL.lua_pcall(L, 3, 0, 0);
            // Makes C the metatable of N and pops C. setglobal then stores N as UIStretch, and the
            // final pop removes T.
            LuaInterface.LuaDLL.lua_setmetatable(L, -2);
            LuaInterface.LuaDLL.lua_setglobal(L, "UIStretch");
            LuaInterface.LuaDLL.lua_pop(L, 1);
        }
    }
}
