/*
 * Exposes the ECGameSession singleton and its challenge-protocol handler to Lua. Instance pushes
 * the current session under a chosen name. OnPrtc_Challenge forwards a stream argument to the
 * session and returns its boolean result, and __towatch dumps a session for inspection. Register
 * builds mtECGameSession and its proxy mtpECGameSession. SetMtLink then chains the method table to
 * mtpGameSession so that lookups missing here fall through, and publishes the global
 * ECGameSession.
 */
namespace LuaInterface
{
    using LANRAREL.Common;
    using System;
    using System.Collections.Generic;

    public class LuaECGameSession
    {
        /// <summary>
        /// Refers to the same dictionary object as LuaStatic.objs.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Instance(IntPtr L)
        {
            ECGameSession session = ECGameSession.Instance();
            // The name defaults to the session's runtime type name, so an instance of a subclass
            // is tagged with the subclass name. A string at argument 1 overrides it, and
            // lua_isstring also accepts numbers.
            string name = (session != null) ? session.GetType().Name : string.Empty;
            if (LuaDLL.lua_isstring(L, 1))
            {
                name = LuaDLL.lua_tostring(L, 1);
            }
            if (session == null)
            {
                // With no session, null and an empty name go to addGameObject2Lua, and any name
                // given by the caller is ignored.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, session, name);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OnPrtc_Challenge(IntPtr L)
        {
            ECGameSession session = Funcs.GetObj(L, 1) as ECGameSession;
            if (session == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            OctetsStream @in = null;
            // A missing or nil second argument passes a null stream to the session. Any other
            // value must be an OctetsStream, because the direct cast throws for another type.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                @in = (OctetsStream) Funcs.GetObj(L, 2);
            }
            else
            {
                @in = null;
            }
            bool n = session.OnPrtc_Challenge(@in);
            LuaDLL.lua_pushboolean(L, n);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECGameSession item = Funcs.GetObj(L, 1) as ECGameSession;
            if (item == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
            }
            else
            {
                Dictionary<object, bool> visited = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, item, "ECGameSession", 0, visited);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Instance));
            LuaDLL.lua_setfield(L, -2, "Instance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(OnPrtc_Challenge));
            LuaDLL.lua_setfield(L, -2, "OnPrtc_Challenge");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECGameSession");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECGameSession");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECGameSession");
            // Setting mtpGameSession as the metatable of mtECGameSession makes keys not found here
            // resolve through mtpGameSession's __index.
            LuaDLL.lua_getglobal(L, "mtpGameSession");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECGameSession");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECGameSession");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
