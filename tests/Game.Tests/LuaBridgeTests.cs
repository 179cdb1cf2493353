using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using LuaInterface;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Lua bridge over Lua 5.1 in the game's own state (built by EntryPoint, bindings
    /// registered by Lua_Register) and the native file and zlib stand-ins.
    /// </summary>
    [Collection("Game")]
    public class LuaBridgeTests
    {
        private static readonly string Data = Path.Combine(GameHost.RepoRoot, "tests", "Game.Tests", "Data", "LuaBridge");

        [Fact]
        public void RequiredChunkCreatesMovesAndFindsAGameObject()
        {
            GameHost.Start();
            string baseDir = LuaStatic.BaseDir;
            // require resolves 'bridge.make_object' against BaseDir, so BaseDir points at the
            // fixtures only for this call. The finally puts the old value back because the host is
            // shared by the whole Game collection.
            LuaStatic.BaseDir = Path.Combine(Data, "lua");
            try
            {
                Assert.Equal("bridge_object_renamed|1.5|2|-3", GameHost.Lua("return require 'bridge.make_object'"));
            }
            finally
            {
                LuaStatic.BaseDir = baseDir;
            }

            GameObject go = GameObject.Find("bridge_object_renamed");
            Assert.Equal(new Vector3(1.5f, 2f, -3f), go.transform.position);
            LuaDLL.lua_getglobal(GameHost.L, "BridgeObject");
            IntPtr ud = LuaDLL.lua_touserdata(GameHost.L, -1);
            LuaDLL.lua_pop(GameHost.L, 1);
            // The userdata's address is the key LuaStatic.objs is indexed by, and getting the very
            // same instance shows the Lua global refers to the object found by name.
            Assert.Same(go, LuaStatic.objs[ud.ToInt64()]);
        }

        [Fact]
        public void MethodOnDestroyedObjectRaisesNullobjCallThatPcallCatches()
        {
            GameHost.Start();
            GameHost.Lua("Doomed = GameObject.GameObject('doomed')");
            UnityEngine.Object.Destroy(GameObject.Find("doomed"));
            GameHost.Frames(1);

            // Taken before the loop so that any value the 100 failing calls left on the Lua stack
            // would show up as a changed top afterwards.
            int top = LuaDLL.lua_gettop(GameHost.L);
            Assert.Equal("2|false|true", GameHost.Lua(@"
                for i = 1, 100 do R = { pcall(Doomed.SetActive, Doomed, true) } end
                return table.concat({ select('#', unpack(R)), tostring(R[1]),
                    tostring(string.find(R[2], 'nullobj call', 1, true) ~= nil) }, '|')"));
            Assert.Equal(top, LuaDLL.lua_gettop(GameHost.L));

            // Two more frames and then a trivial chunk show the state still runs after the errors.
            GameHost.Frames(2);
            Assert.Equal(2.0, GameHost.Lua("return 1 + 1"));
        }

        [Fact]
        public void ZlibInflatesDotNetDeflateAndAssetsPathsReadStreamingAssets()
        {
            // Repeating the phrase 200 times makes the data compressible, so the length check
            // proves real deflate output reached uncompress, which is given the exact original
            // length.
            byte[] text = Encoding.UTF8.GetBytes(string.Concat(System.Linq.Enumerable.Repeat("zlib stand-in ", 200)));
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                z.Write(text, 0, text.Length);
            Assert.True(packed.Length < text.Length);
            Assert.Equal(text, ZlibWrapper.uncompress(packed.ToArray(), text.Length));

            GameHost.Start("ProjectRoot=" + Data);
            Assert.Equal("assets file read through the native file layer\n",
                AFileWrapper.af_ReadAllText("assets://bridge/hello.txt"));
        }
    }
}
