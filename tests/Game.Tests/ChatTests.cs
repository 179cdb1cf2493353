/*
 * Runs ECChatUtility's Lua-facing text functions and the NGUIHTML widget from Lua chunks through
 * GameHost.Lua and compares the strings they return. The constructor clears two static registry
 * refs, restarts the game with a new Lua state and then loads MsgTable. As a result, every test
 * starts with Msg registered through SetMsgTable as both table and instance. Msg's own fields
 * (lastInput, parsed, clicked) show which handler ran and with what arguments.
 */
using System.Reflection;
using LuaInterface;
using Xunit;

namespace Game.Tests
{
    // Chat text (Lua's ECChatUtility over the PegNet matcher) and the NGUIHTML widget, driven
    // from Lua with a message table that plays the game scripts' part.
    [Collection("Game")]
    public class ChatTests
    {
        // The script side: item links [type,p1,p2,p3] known by p1 become "{type:p1:name}" with an
        // Octets payload; "{type:param:text}" becomes a link of the HTML widget.
        const string MsgTable = @"
            Msg = { names = { ['12'] = 'Sword', ['7'] = 'Shield' } }
            function Msg:ChatItemFormatter(orig, t, p1, p2, p3, isInput)
                self.lastInput = isInput
                local name = self.names[p1]
                if not name then return orig, nil, false end
                return '{' .. t .. ':' .. p1 .. ':' .. name .. '}', mtOctets.fromString(t .. p1 .. p2 .. ';'), true
            end
            function Msg:S2CItem_ParseData(data)
                self.parsed = data:getStringUTF8()
                return { self.parsed }
            end
            function Msg:FormatHtmlText(t, p, text)
                return '<a href=""' .. t .. ',' .. p .. '"" component=""ECTextItemComponent"">' .. text .. '</a>'
            end
            function Msg:HtmlEscape(ch)
                local e = { ['<'] = '&lt;', ['>'] = '&gt;', ['&'] = '&amp;' }
                return e[ch] or ch
            end
            function Msg:OnClickHTML(go, param)
                self.clicked = go.name .. '=' .. param
            end
            ECChatUtility.SetMsgTable(Msg, Msg)
        ";

        public ChatTests()
        {
            // The game starts once per process; here each test starts it again with a new Lua
            // state, so ECChatUtility's registry refs of the previous state are dropped first.
            foreach (string name in new[] { "m_luaTableRef", "m_luaInstanceRef" })
            {
                // GetField returns null for a missing name, so a renamed field makes this SetValue
                // throw before the game starts.
                typeof(ECChatUtility).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, LUAREF.LUA_NOREF);
            }
            // Start has to come first: MsgTable calls ECChatUtility.SetMsgTable, which must land
            // in the new state.
            GameHost.Start();
            GameHost.Lua(MsgTable);
        }

        [Fact]
        public void PreProcessChatInputDropsColourCodesButNotEscapedOnes()
        {
            // The verbatim C# string gives Lua a single backslash before [00ff00]. The two colour
            // codes [ff0000] and [-] are dropped; the escaped code keeps its backslash; [zz] is
            // not hex and stays.
            object r = GameHost.Lua(@"return ECChatUtility.PreProcessChatInput('[ff0000]red[-] \\[00ff00]kept [zz]x')");
            Assert.Equal(@"red \[00ff00]kept [zz]x", r);
        }

        [Fact]
        public void InputToClientFormatsKnownItemsAndJoinsTheirData()
        {
            object r = GameHost.Lua(@"
                local s, o = ECChatUtility.InputToClient('take [it,12] and [it 7,3] or [it,99]')
                return s .. '|' .. o:getStringUTF8() .. '|' .. tostring(Msg.lastInput)");
            // [it,12] and [it 7,3] are known and become links; [it,99] is unknown, so the
            // formatter returns orig and no data. The payloads it12; and it73; come out joined in
            // text order, which shows p2 is '' for [it,12] and '3' for [it 7,3].
            Assert.Equal("take {it:12:Sword} and {it:7:Shield} or [it,99]|it12;it73;|true", r);
        }

        [Fact]
        public void ServerToTextParsesTheDataAndFormatsAsServerText()
        {
            object r = GameHost.Lua(@"
                local s = ECChatUtility.ServerToText('got [it12]!', mtOctets.fromString('payload'))
                return s .. '|' .. Msg.parsed .. '|' .. tostring(Msg.lastInput)");
            // The server form [it12] reaches the formatter as type it and p1 12. The Octets reach
            // S2CItem_ParseData unchanged, and isInput is false here.
            Assert.Equal("got {it:12:Sword}!|payload|false", r);
        }

        [Fact]
        public void GenerateRichTextMakesFontTagsLinksAndEscapes()
        {
            object r = GameHost.Lua(@"return ECChatUtility.GenerateRichText('a<b [ff0000]red {it:12:Sword}[-] \\[00ff00]')");
            // Each feature in one string: '<' goes through HtmlEscape, [ff0000]…[-] becomes a font
            // element, {it:12:Sword} goes through FormatHtmlText, and the escaped \[00ff00] loses
            // its backslash.
            Assert.Equal("a&lt;b <font color=#ff0000>red <a href=\"it,12\" component=\"ECTextItemComponent\">Sword</a></font> [00ff00]", r);

            // A failing handler is logged; the text stays as it is and so does the Lua stack.
            GameHost.Lua("function Msg:HtmlEscape(ch) error('no escape') end");
            int top = LuaDLL.lua_gettop(GameHost.L);
            // HtmlEscape now raises, so the input comes back as it was.
            Assert.Equal("a<b", ECChatUtility.GenerateRichText("a<b"));
            // The same stack top shows the failed call popped everything it pushed.
            Assert.Equal(top, LuaDLL.lua_gettop(GameHost.L));
        }

        [Fact]
        public void GeneratePlainTextKeepsColoursAndItemTextOnly()
        {
            object r = GameHost.Lua(@"return ECChatUtility.GeneratePlainText('[ff0000]red[-] [it,1]{it:12:Sword} \\[x]')");
            // Colour codes survive, [it,1] vanishes, {it:12:Sword} leaves only its text, and \[x]
            // keeps its backslash.
            Assert.Equal(@"[ff0000]red[-] Sword \[x]", r);
        }

        [Fact]
        public void ClearItemFormatsLinksAndClearItemByTypeDropsOneType()
        {
            object r = GameHost.Lua(@"
                return ECChatUtility.ClearItem('a[it,12]b') .. '|' ..
                    ECChatUtility.ClearItemByType('a[it,1]b[pet,2]c[it]d', 'it')");
            // ClearItem runs the formatter, so [it,12] becomes a link. ClearItemByType removes
            // both [it,1] and the bare [it] but leaves [pet,2].
            Assert.Equal("a{it:12:Sword}b|ab[pet,2]cd", r);
        }

        [Fact]
        public void SetMsgTableSwitchesTablesAndRejectsNonTables()
        {
            object r = GameHost.Lua(@"
                local other = { FormatHtmlText = function(self, t, p, text) return '#' .. text end }
                ECChatUtility.SetMsgTable(other, other)
                local s = ECChatUtility.GenerateRichText('{it:1:X}')
                local ok = pcall(ECChatUtility.SetMsgTable, 1, other)
                ECChatUtility.SetMsgTable(Msg, Msg)
                return s .. '|' .. tostring(ok) .. '|' .. ECChatUtility.GenerateRichText('{it:1:X}')");
            // The table without FormatHtmlText gives #X. A number as the first argument raises, so
            // pcall returns false, and restoring Msg brings the anchor form back.
            Assert.Equal("#X|false|<a href=\"it,1\" component=\"ECTextItemComponent\">X</a>", r);
        }

        [Fact]
        public void TextWithoutMarkupPassesThroughUnchanged()
        {
            object r = GameHost.Lua(@"
                local t = 'just words, 1: 2 ]'
                local c, o = ECChatUtility.InputToClient(t)
                return table.concat({ ECChatUtility.PreProcessChatInput(t), c, tostring(o),
                    ECChatUtility.GenerateRichText(t), ECChatUtility.GeneratePlainText(t),
                    ECChatUtility.ClearItem(t), ECChatUtility.ClearItemByType(t, 'it') }, '|')");
            string t = "just words, 1: 2 ]";
            // A comma, a colon and a lone ']' trigger no markup rule in any function;
            // InputToClient gives nil data.
            Assert.Equal(string.Join("|", t, t, "nil", t, t, t, t), r);
        }

        [Fact]
        public void NGUIHTMLLaysOutTextAndLinkClicksReachLua()
        {
            object r = GameHost.Lua(@"
                local go = mtGameObject.GameObject('chatline')
                local h = go:AddComponent('NGUIHTML')
                h.maxLineWidth = 100
                h.html = 'hi'
                local h1, w1 = h:TotalHeight(), h:TotalWidth()
                h.html = ECChatUtility.GenerateRichText('hi {it:12:Sword}, then a line that wraps')
                local h2, w2 = h:TotalHeight(), h:TotalWidth()
                go:FindChild('link0'):SendMessage('OnClick', nil, 1)
                return table.concat({ h1, w1, h2, w2, Msg.clicked }, ',')");
            // With maxLineWidth 100, 'hi' measures 16 by 16. The linked text measures 48 high,
            // three times that, and 96 wide. OnClick on the child link0 reaches Msg:OnClickHTML
            // with the object name and the href value.
            Assert.Equal("16,16,48,96,link0=it,12", r);
        }
    }
}
