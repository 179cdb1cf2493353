/*
 * Builds a new Lua state for each test the way the game's start-up does, then runs short Lua
 * snippets through one helper. The tests check that the class tables, inherited members and engine
 * tables reach the same C# objects the test builds. The constructor resets the engine loop and the
 * Lua state, and Dispose closes it, so every test starts from nothing. The shared "Game"
 * collection keeps these tests from running in parallel with the others in it.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The Lua binding tables: a Lua state built the way EntryPoint builds it, then scripts that
/// use the class tables.
/// </summary>
[Collection("Game")]
public class BindingTests : IDisposable
{
    /// <summary>
    /// Handle copied once in the constructor and passed to every LuaDLL call in the Lua helper.
    /// </summary>
    readonly IntPtr L;

    /// <summary>
    /// The order matters: the engine loop and native state are cleared first, the new state is
    /// created, and only then is its handle passed to the native setup and the C# functions
    /// registered.
    /// </summary>
    public BindingTests()
    {
        EngineLoop.Reset();
        ANativeRuntime.exp_clear_luastate();
        wLua.L = new LuaState();
        ANativeRuntime.exp_setup_luastate(wLua.L.L);
        wLua.L.RegisterCSFuncs();
        L = wLua.L.L;
        // the start loads lua/Types/Vector3.lua for this; a plain table is enough here
        Lua("_Vector3Ctor_ = function(x, y, z) return {x = x, y = y, z = z} end");
    }

    public void Dispose()
    {
        // Closing the state and nulling the shared reference keeps the next test's constructor
        // from finding this test's state.
        wLua.L.Close();
        wLua.L = null;
    }

    // runs the chunk as a function body and returns tostring of its first result
    string Lua(string chunk)
    {
        // Wrapping the chunk in a function lets it use plain return; tostring turns any result,
        // even nil, into a string, so a chunk with no return gives "nil".
        byte[] b = Encoding.UTF8.GetBytes("local r = (function() " + chunk + "\nend)() return tostring(r)");
        int top = LuaDLL.lua_gettop(L);
        try
        {
            // A load error or a runtime error leaves its message on the stack top, which becomes
            // the exception text; callers that expect a Lua error assert on Exception.
            if (LuaDLL.luaL_loadbuffer(L, b, b.Length, "test") != 0 || LuaDLL.lua_pcall(L, 0, 1, 0) != 0)
                throw new Exception(LuaDLL.lua_tostring(L, -1));
            return LuaDLL.lua_tostring(L, -1);
        }
        finally
        {
            // Runs after the return value or error message has been read, so each call leaves the
            // Lua stack as deep as it found it.
            LuaDLL.lua_settop(L, top);
        }
    }

    static string ThisDir([CallerFilePath] string file = null)
    {
        return Path.GetDirectoryName(file);
    }

    [Fact]
    public void EveryClassOfLuaRegisterHasItsTables()
    {
        // CallerFilePath gives this source file's compile-time path, so the register file is found
        // relative to the test sources, not the build output.
        string text = File.ReadAllText(Path.Combine(ThisDir(), "../../src/LuaInterface/Lua_Register.cs"));
        int n = 0;
        // Each LuaX.SetMtLink(L) call yields one class name X. The snippet returns that name when
        // a table is missing, so a failure shows which class broke.
        foreach (Match m in Regex.Matches(text, @"\bLua(\w+)\.SetMtLink\(L\)"))
        {
            string x = m.Groups[1].Value;
            Assert.Equal("ok", Lua($"if type(mt{x}) ~= 'table' or type(mtp{x}) ~= 'table' or type({x}) ~= 'table' " +
                $"or {x}.name ~= '{x}' or getmetatable({x}) == nil then return '{x}' end return 'ok'"));
            n++;
        }
        // Guards against the regex silently matching nothing and the loop checking no class.
        Assert.True(n > 200);
        // the parents that only the bindings of Lua_Register create
        Assert.Equal("true", Lua("return getmetatable(mtCollider) == mtpComponent and getmetatable(mtLineRenderer) == mtpRenderer " +
            "and getmetatable(mtUIBasicSprite) == mtpUIWidget and getmetatable(mtUIModel) == mtpUIParticle " +
            "and getmetatable(mtUISlider) == mtpUIProgressBar"));
        // KeyCode.Backspace / 8 must print as 1, so Backspace has to be 8; the last part only
        // checks that two functions exist.
        Assert.Equal("4 1 1 true", Lua("return UIWidget.Pivot.Center .. ' ' .. KeyCode.Backspace / 8 .. ' ' .. Space.Self " +
            ".. ' ' .. tostring(type(UIScrollList.setCount) == 'function' and type(NativeLuaBridge.SendLuaEvent) == 'function')"));
    }

    [Fact]
    public void ScriptsReachMembersThroughClassTablesAndParents()
    {
        var go = new GameObject("host");
        go.transform.position = new Vector3(1f, 2f, 3f);
        var child = new GameObject("child");
        child.transform.parent = go.transform;
        UILabel label = child.AddComponent<UILabel>();
        UISprite sprite = child.AddComponent<UISprite>();
        BoxCollider box = go.AddComponent<BoxCollider>();
        Game.Tests.GameHost.Global("go", go, "GameObject");
        Game.Tests.GameHost.Global("label", label, "UILabel");
        Game.Tests.GameHost.Global("sprite", sprite, "UISprite");
        Game.Tests.GameHost.Global("box", box, "BoxCollider");

        // The child is found by name because of the parent set above; the position reads back as 1
        // 2 3 since host is a root.
        Assert.Equal("1 2 3 child", Lua("local p = go.transform.position local t = go.transform:Find('child') " +
            "return p.x .. ' ' .. p.y .. ' ' .. p.z .. ' ' .. t.name"));
        // label.depth reads sprite.depth after it is set in the same chunk: 7 + 1 gives the
        // expected 8.
        Lua("label.text = 'hello' sprite.depth = 7 label.depth = sprite.depth + 1 box.enabled = false");
        Assert.Equal("hello", label.text);
        Assert.Equal(7, sprite.depth);
        Assert.Equal(8, label.depth);
        Assert.False(box.enabled);
        // BoxCollider -> Collider -> Component -> Object
        Assert.Equal("false host host 0.5 false", Lua("return tostring(box.enabled) .. ' ' .. box.gameObject.name .. ' ' .. box.transform.name " +
            ".. ' ' .. box.extents.x .. ' ' .. tostring(box.isnil)"));
        // localScale is given a plain Lua table, not a Vector3; the asserts check that both
        // assignments reach the C# transform.
        Lua("go.transform.rotation = Quaternion.Euler(0, 90, 0) go.transform.localScale = {x = 2, y = 2, z = 2}");
        Assert.Equal(90f, go.transform.eulerAngles.y, 3);
        Assert.Equal(2f, go.transform.localScale.x);
        Assert.Equal("0.5", Lua("local c = Color.Color(1, 0.5, 0, 1) label.color = c return label.color.g"));
        // After unbind the object reports isnil, and any later member read is a Lua error, which
        // the helper turns into an Exception.
        Assert.Equal("true", Lua("sprite:unbind() return tostring(sprite.isnil)"));
        Assert.Throws<Exception>(() => Lua("return sprite.depth"));
    }

    [Fact]
    public void EngineTablesAnswerFromTheStandIn()
    {
        EngineLoop.Run(3);
        var wall = new GameObject("wall");
        wall.AddComponent<BoxCollider>();
        // The expected string is built from the same C# properties, so the test checks that the
        // Lua tables read through to them, not fixed numbers.
        Assert.Equal(Time.frameCount + " " + Screen.width + " " + SystemInfo.processorCount + " " + QualitySettings.GetQualityLevel(),
            Lua("return Time.frameCount .. ' ' .. Screen.width .. ' ' .. SystemInfo.processorCount .. ' ' .. QualitySettings.GetQualityLevel()"));
        Lua("RenderSettings.fog = true RenderSettings.fogDensity = 0.25");
        Assert.True(RenderSettings.fog);
        Assert.Equal(0.25f, RenderSettings.fogDensity);
        // The wall's collider sits at the origin: the first ray starts at z = -5 and runs 10 along
        // +z, through it; the second starts at x = 5 and passes beside it.
        Assert.Equal("true false", Lua("return tostring(Physics.Raycast({x = 0, y = 0, z = -5}, {x = 0, y = 0, z = 1}, 10)) .. ' ' " +
            ".. tostring(Physics.Raycast({x = 5, y = 0, z = -5}, {x = 0, y = 0, z = 1}, 10))"));
        Assert.Equal("false", Lua("return tostring(Resources.Load('ui/none_such', 'GameObject') == nil)"));
        // Texture.get_height is called on a Texture2D, checking that a parent class's function
        // works on a child instance.
        Assert.Equal("Diffuse 4 4", Lua("local m = Material.Material(Shader.Find('Diffuse')) local t = Texture2D.Texture2D(4, 4) " +
            "m.mainTexture = t return m.shader.name .. ' ' .. m.mainTexture.width .. ' ' .. Texture.get_height(t)"));
    }
}
