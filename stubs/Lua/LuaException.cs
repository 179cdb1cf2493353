// Stand-in for LuaInterface.LuaException (the Lua bridge library): the error the bridge throws in C#
// when Lua reports an error outside of a Lua-called C# function (panic, failed lua_call, lua_error).
using System;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        // registry reference of the Lua error value when the error came from Lua inside a Lua-called
        // C# function (LuaDLL raises that value again if the exception leaves the function)
        internal int errorRef = -2;

        public LuaException(string message) : base(message)
        {
        }
    }
}
