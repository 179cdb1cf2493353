/*
 * Rewrites chat text between the forms used for typing, sending and display by matching it with
 * PEG patterns and running each match through replace captors. The patterns are built lazily on
 * first use and cached in static fields. The chat-item pattern is shared by InputToClient,
 * ClearItem, ClearItemByType and ServerToText, and each of them passes a ChatItemPatternState that
 * tells the item captor what to do. Item formatting, HTML escaping and click handling are
 * delegated to functions on a Lua message table registered through SetMsgTable, and every such
 * call goes through CallLuaBegin and CallLuaEnd. When no table is registered or a function is
 * missing, callers fall back to unchanged text, a local default, or doing nothing.
 */
using LANRAREL.Common;
using HTMLEngine.NGUI;
using LuaInterface;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using PegNet;
using PegUtility;
using UnityEngine;
using static PegNet.CsPeg;


public static class ECChatUtility
{
    /// <summary>
    /// Each pattern is compiled once, on first use by the method that owns it, and then reused for
    /// every later call.
    /// </summary>
    private static PegNet.Pattern ms_RemoveColorCodePattern = null;
    private static Pattern ms_inputChatItemPattern = null;
    private static Pattern ms_richTextPattern = null;
    private static Pattern ms_plainTextPattern = null;

    /// <summary>
    /// These are registry references to the Lua message table and to the instance passed as self.
    /// LUA_NOREF means not registered, and CallLuaBegin refuses to call while either one is unset.
    /// </summary>
    private static int m_luaTableRef = LuaInterface.LUAREF.LUA_NOREF;
    private static int m_luaInstanceRef = LuaInterface.LUAREF.LUA_NOREF;

    public static string PreProcessChatInput(string userInputString)
    {
        if (ms_RemoveColorCodePattern == null)
        {
            // Strips color markup from typed text: an opening tag is '[' followed by exactly six
            // hex digits and ']', and '[-]' closes. The escape alternative is tried first, so a
            // backslash and the character after it pass through and an escaped '[' cannot start a
            // tag. For example '[ff8800]hi[-] \[00ff00]' becomes 'hi \[00ff00]'.
            Patt numberOrLetter = R('0', '9') | R('a', 'f') | R('A', 'F');

            Patt colorBegin = P("[") & numberOrLetter.Repeat(6) & P("]");
            Patt colorEnd = P("[-]");
            Patt escape = P("\\") & 1;

            ms_RemoveColorCodePattern = (escape | colorBegin / ReplaceCaptor.Remove() | colorEnd / ReplaceCaptor.Remove() | 1) * 0
                / ReplaceCaptor.RemainByDefault() / ReplaceCaptor.Root();
        }

        var matchResult = ms_RemoveColorCodePattern.Match(userInputString);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("PreProcessChatInput failed to match");
            return userInputString;
        }

        StringBuilder sb = new StringBuilder();
        matchResult.ProcessCapture(ReplaceCaptor.Sink(sb));
        return sb.ToString();
    }

    public static string ChatItemFormatter(string sOrign, string iType, string param1, string param2, string param3, bool input, ref Octets data)
    {
		// Calls Lua ChatItemFormatter(self, original, type, p1, p2, p3, input) and expects three
		// results: replacement text, an Octets userdata or nil, and a success flag. data is set to
		// null when the second result is nil, set to the object when the userdata maps to one, and
		// otherwise left as it was. The text is returned only when the flag is true.
		if (CallLuaBegin("ChatItemFormatter")) {
			IntPtr L = wLua.L.L;
			LuaDLL.lua_pushstring(L, sOrign);
			LuaDLL.lua_pushstring(L, iType);
			LuaDLL.lua_pushstring(L, param1);
			LuaDLL.lua_pushstring(L, param2);
			LuaDLL.lua_pushstring(L, param3);
			LuaDLL.lua_pushboolean(L, input);
			if (CallLuaEnd(6, 3)) {
				string resultStr = LuaDLL.lua_tostring(L, -3);
				IntPtr userdata = LuaDLL.lua_touserdata(L, -2);
				if (LuaDLL.lua_isnoneornil(L, -2)) {
					data = null;
				}
				else {
					object obj = null;
					if (LuaStatic.GetObj(userdata, out obj)) {
						data = (Octets)obj;
					}
				}
				bool result = LuaDLL.lua_toboolean(wLua.L.L, -1);
				// Pops the three results plus the message table that CallLuaBegin left under the
				// function, which restores the original stack height.
				LuaDLL.lua_pop(L, 4);
				return result ? resultStr : null;
			}
		}

		return null;
    }

    private static PegNet.Pattern GetChatItemPattern()
    {
        if (ms_inputChatItemPattern == null)
        {
            // Matches bracketed chat items: '[', optional spaces, commas or colons, then one to
            // five letters or underscores as the type (slot 0), then up to three parameters (slots
            // 1-3) separated by runs of those characters, then ']'. With no separator after the
            // type, the first parameter is one to four characters directly after it. For example,
            // '[item 5,2]' gives type 'item', p1 '5' and p2 '2', while '[ab12]' gives type 'ab'
            // and p1 '12'.
            Patt matchChatItem = P(@"\") & 1;
            Patt chatItemType = R('a', 'z') | R('A', 'Z') | "_";
            Patt minChatItemType = chatItemType.RepeatInRange(1, 5);

            Patt notNor = S(" ,:");

            Patt innerParam = !S(" ,:[]") & 1;
            Patt innerContent = innerParam.RepeatInRange(1, 4);

            Patt outerParam = (!S(" ,:[]") & 1) * 1;

            Patt bracketBegin = P("[") & notNor * 0 & (minChatItemType / SimpleSink.SetArray(0));
            Patt bracketEnd = notNor * 0 & P("]");

            Patt firstParam = If(notNor * 1).Then(outerParam / SimpleSink.SetArray(1))
                .Else(innerContent / SimpleSink.SetArray(1));
            Patt secondParam = outerParam / SimpleSink.SetArray(2);
            Patt thirdParam = outerParam / SimpleSink.SetArray(3);
            Patt separator = notNor * 1;

            Patt simpleItem = bracketBegin & If(bracketEnd).Then().Else(
                firstParam & If(bracketEnd).Then().Else(
                    separator & secondParam & If(bracketEnd).Then().Else(
                        separator & thirdParam & bracketEnd)));

            Patt custom_param = (simpleItem / new InputChatItemReplaceCaptor());

            // A backslash and the next character are consumed before the item alternative is
            // tried, so escaped text is never read as an item.
            Patt patternBody = (matchChatItem | custom_param | 1) * 0 / ReplaceCaptor.RemainByDefault();

            // The root captor writes into the sink carried by the ChatItemPatternState, so
            // ProcessCapture must receive such a state rather than a bare sink, or the cast fails.
            ms_inputChatItemPattern = patternBody / delegate(ICaptorState captorState)
            {
                return ((ECChatUtility.ChatItemPatternState)captorState.ProcessParam).sink;
            };
        }

        return ms_inputChatItemPattern;
    }

    public static string InputToClient(string inputStr, ref Octets data)
    {
        IMatchResult matchResult = GetChatItemPattern().Match(inputStr);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("InputToClient failed to match");
            data = null;
            return inputStr;
        }

        StringBuilder sb = new StringBuilder();

        // Each item is formatted by Lua with the input flag set. The Octets returned per item are
        // concatenated into data in match order, and data stays null when no item yields any.
        ChatItemPatternState captorState = ChatItemPatternState.MakeInput(ChatItemPatternState.DestType.Client, ReplaceCaptor.Sink(sb));

        matchResult.ProcessCapture(captorState);

        data = captorState.inputItemData;

        return sb.ToString();
    }

    public static string ClearItem(string oldStr)
    {
        IMatchResult matchResult = GetChatItemPattern().Match(oldStr);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("ClearItem failed to match");
            return oldStr;
        }

        StringBuilder sb = new StringBuilder();

        // Uses the same input-side captor as InputToClient, so items still pass through the Lua
        // formatter; only the collected Octets are discarded.
        ChatItemPatternState captorState = ChatItemPatternState.MakeInput(ChatItemPatternState.DestType.Clear, ReplaceCaptor.Sink(sb));

        matchResult.ProcessCapture(captorState);

        return sb.ToString();
    }

    public static string ClearItemByType(string oldStr,string itemType)
    {
        IMatchResult matchResult = GetChatItemPattern().Match(oldStr);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("ClearItemByType failed to match");
            return oldStr;
        }

        StringBuilder sb = new StringBuilder();

        // Drops only items whose type text equals itemType exactly and copies every other item
        // back verbatim. No Lua call is made on this path.
        ChatItemPatternState captorState = ChatItemPatternState.MakeClearByTypeInput(itemType,ReplaceCaptor.Sink(sb));

        matchResult.ProcessCapture(captorState);

        return sb.ToString();
    }

    public static List<string> S2CItem_ParseData(Octets data)
    {
        // Asks Lua to unpack the item data into a Lua array and copies its entries, in order, into
        // a list of strings. Returns null when Lua is unavailable or the call fails.
        if (CallLuaBegin("S2CItem_ParseData"))
        {
            {
                var L = wLua.L.L;
                LuaStatic.addGameObject2Lua(L, data, "Octets");

                if (CallLuaEnd(1, 1))
                {
                    if (!LuaDLL.lua_istable(wLua.L.L, -1))
                    {
                        LuaStatic.traceback(wLua.L.L, "S2CItem_ParseData: #1 must be table");
                        LuaDLL.lua_error(wLua.L.L);
                        return null;
                    }

                    int tableCount = LuaDLL.lua_objlen(L, -1);
                    List<string> result = new List<string>();

                    for (int i = 0; i < tableCount; ++i)
                    {
                        // Lua arrays are 1-based, so entry i+1 fills list slot i. Each value is
                        // popped right after it is read, so the table stays on top.
                        LuaDLL.lua_rawgeti(L, -1, i + 1);
                        string str = LuaDLL.lua_tostring(L, -1);
                        result.Add(str);

                        LuaDLL.lua_pop(L, 1);
                    }

                    // Pops the result table and the message table beneath it.
                    LuaDLL.lua_pop(L, 2);

                    return result;
                }
            }
        }

        return null;
    }

    public static string ServerToText(string serverStr, Octets data)
    {
        IMatchResult matchResult = GetChatItemPattern().Match(serverStr);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("InputToClient failed to match");
            data = null;
            return serverStr;
        }

        List<string> dataStrList = S2CItem_ParseData(data);

        StringBuilder sb = new StringBuilder();

        // The server source makes the item captor call the Lua formatter with the input flag
        // false.
        ChatItemPatternState captorState = ChatItemPatternState.MakeServer(ChatItemPatternState.DestType.Text,
            ReplaceCaptor.Sink(sb), dataStrList);

        matchResult.ProcessCapture(captorState);

        return sb.ToString();
    }

    public static string FormatHtmlText(string itemType, string param, string plainText)
    {
		// Lua receives (self, itemType, param, plainText) and returns one string. A nil result
		// becomes empty, while unavailable or failing Lua yields the visible
		// '(None:type,param,text)' placeholder below.
		if (CallLuaBegin("FormatHtmlText")) {		
			IntPtr L = wLua.L.L;
			LuaDLL.lua_pushstring(L, itemType);
			LuaDLL.lua_pushstring(L, param);
			LuaDLL.lua_pushstring(L, plainText);
			if (CallLuaEnd(3, 1)) {
				string result = LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_pop(L, 2);
				return result ?? string.Empty;
			}
		}

        return "(None:" + itemType + "," + param + "," + plainText + ")";
    }

    static string HtmlEscape(Substring capture, object ProcessParam)
    {
        // Only single-character captures are escaped, with one Lua call per character; longer
        // captures pass through as they are. Without Lua, or after a failed call, the character
        // comes back unescaped.
        if (capture.Length != 1)
        {
            return capture.Value;
        }

        char c = capture.At(0);
        string newStr = string.Empty;
        newStr += c;
		if (CallLuaBegin("HtmlEscape")) {		
			IntPtr L = wLua.L.L;
			LuaDLL.lua_pushstring(L, newStr);
			if (CallLuaEnd(1, 1)) {
				string result = LuaDLL.lua_tostring(L, -1);
				LuaDLL.lua_pop(L, 2);
				return result ?? string.Empty;
			}
		}

        return newStr;
    }

    public static string GenerateRichText(string textWithItem)
    {
        if (ms_richTextPattern == null)
        {
            // Builds display markup: '[rrggbb]' becomes '<font color=#rrggbb>', '[-]' becomes
            // '</font>', and '{type:param:text}' items are replaced by FormatHtmlText output.
            // Outside colored spans, each leftover character goes through HtmlEscape, and a
            // backslash is dropped while the character after it is escaped. For example,
            // '[ff0000]{item:7:Sword}[-]' yields the font tag, the Lua markup for item, 7 and
            // Sword, and then the closing tag.
            Patt textInNomatchBlock = P(1) / ReplaceCaptor.Replace(HtmlEscape);

            Patt escape = (P(@"\") / ReplaceCaptor.Remove()) & textInNomatchBlock;

            Patt alpha = R('a', 'z') | R('A', 'Z') | "_";
            Patt digit = R('0', '9');
            Patt identity = alpha & (alpha | digit) * 0;

            Patt topEntityDelimiterNumberOrLetter = digit | R('a', 'f') | R('A', 'F');
            Patt topEntityDelimiterBegin = P("[")/ReplaceCaptor.Replace("<font color=#") & topEntityDelimiterNumberOrLetter.Repeat(6) & P("]")/ReplaceCaptor.Replace(">");
            // The closing '[-]' is optional, so a span left open at the end of the text still
            // matches.
            Patt topEntityDelimiterEnd = (P("[-]")*(-1)/ReplaceCaptor.Replace("</font>"));
            Patt notTopEntityDelimiterEnd = !P("[-]");

            PattProxy topEntity = Proxy();

            Patt topEntityDelimiterColored = topEntityDelimiterBegin & topEntity & topEntityDelimiterEnd;

            // The first field must be an identifier, and the second runs up to the next ':'. The
            // third may contain '}' when a backslash precedes it.
            Patt match_chatItem = P("{") & identity/SimpleSink.SetArray(0) & ":" &
                (!P(":") & 1) * 0/SimpleSink.SetArray(1) & ":" &
                ((P(@"\") & 1) | !P("}") & 1) * 0 / SimpleSink.SetArray(2) &
                "}";
            Patt captor_chatItem = match_chatItem / new TextItemReplaceCaptor();

            // This is assigned after captor_chatItem exists because the proxy body refers to it.
            // The body stops before the next '[-]', so the nearest closer ends the innermost span,
            // and the body may contain further colored spans and items.
            topEntity.To = (escape | notTopEntityDelimiterEnd & (topEntityDelimiterColored | captor_chatItem | 1)) * 0;

            Patt topEntityBody = (escape | topEntityDelimiterColored | captor_chatItem | textInNomatchBlock) * 0;

            Pattern richTextPattern = topEntityBody / ReplaceCaptor.RemainByDefault() / ReplaceCaptor.Root();

            ms_richTextPattern = richTextPattern;
        }

        var matchResult = ms_richTextPattern.Match(textWithItem);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("GeneratePlainText failed to match");
            return textWithItem;
        }

        StringBuilder sb = new StringBuilder();
        matchResult.ProcessCapture(ReplaceCaptor.Sink(sb));
        return sb.ToString();
    }

    public static void OnClickHTML(NGUILinkText nguiLink, string paramStr)
    {
		if (CallLuaBegin("OnClickHTML")) {		
			IntPtr L = wLua.L.L;
			// Lua gets (self, GameObject, paramStr) and returns nothing, so after a successful
			// call only the message table is left to pop.
			LuaStatic.addGameObject2Lua(L, nguiLink.gameObject, "GameObject");
			LuaDLL.lua_pushstring(L, paramStr);
			if (CallLuaEnd(2, 0)) {
				LuaDLL.lua_pop(L, 1);
			}
		}
    }

    public static string GeneratePlainText(string textWithItem)
    {
        if (ms_plainTextPattern == null)
        {
            // Reduces the same markup to plain text. A '{type:param:text}' item has only its text
            // field marked to remain, inside a clean-by-default captor, and any other bracket
            // group not matched as a colored span gets the same clean-by-default captor. Backslash
            // escapes are matched first and carry no captor, so an escaped bracket or brace starts
            // no markup.
            Patt escape = (P(@"\") & 1);

            Patt alpha = R('a', 'z') | R('A', 'Z') | "_";
            Patt digit = R('0', '9');
            Patt identity = alpha & (alpha | digit) * 0;

            Patt topEntityDelimiterNumberOrLetter = digit | R('a', 'f') | R('A', 'F');
            Patt topEntityDelimiterColored = P("[") & topEntityDelimiterNumberOrLetter.Repeat(6) & P("]");

            Patt topEntityDelimiterEnd = (P("[-]"));
            Patt notTopEntityDelimiterEnd = !P("[-]");

            PattProxy topEntity = Proxy();

            Patt match_colored = topEntityDelimiterColored & topEntity & topEntityDelimiterEnd * (-1);

            Patt match_topEntityNoColor =  (P("[") & (!P("]") & 1) * 0 & P("]")) / ReplaceCaptor.CleanByDefault();

            Patt match_chatItem = (P("{") & identity & ":" &
                (!P(":") & 1) * 0 & ":" &
                ((!P("}") & 1) * 0 / ReplaceCaptor.Remain()) & "}") / ReplaceCaptor.CleanByDefault();

            topEntity.To = (escape | notTopEntityDelimiterEnd & (match_colored | match_topEntityNoColor | match_chatItem | 1)) * 0;

            Patt topEntityBody = (escape | match_colored | match_topEntityNoColor | match_chatItem | 1) * 0;

            Pattern patt = topEntityBody / ReplaceCaptor.RemainByDefault() / ReplaceCaptor.Root();
            ms_plainTextPattern = patt;
        }

        var matchResult = ms_plainTextPattern.Match(textWithItem);

        if (matchResult == null)
        {
            UnityEngine.Debug.LogError("GeneratePlainText failed to match");
            return textWithItem;
        }

        StringBuilder sb = new StringBuilder();
        matchResult.ProcessCapture(ReplaceCaptor.Sink(sb));
        return sb.ToString();
    }

    public static void SetMsgTable(int msgTableRef, int instanceRef)
    {
        // Takes over the two registry references. Any previously held ones are released first so
        // they are not leaked, and then the new ones are stored. With no Lua state, the method
        // returns early and the new references are not kept.
        if (wLua.L == null)
        {
            return;
        }
        var L = wLua.L.L;
        if (m_luaTableRef != LuaInterface.LUAREF.LUA_NOREF)
        {
            LuaInterface.LuaStatic.lua_unref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef);
        }
        if (m_luaInstanceRef != LuaInterface.LUAREF.LUA_NOREF)
        {
            LuaInterface.LuaStatic.lua_unref(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef);
        }
        m_luaTableRef = msgTableRef;
        m_luaInstanceRef = instanceRef;
    }


    private static bool CallLuaBegin(string luafunc)
    {
        if (wLua.L == null)
        {
            return false;
        }
        if (m_luaTableRef == LuaInterface.LUAREF.LUA_NOREF || m_luaInstanceRef == LuaInterface.LUAREF.LUA_NOREF)
        {
            return false;
        }
        // On success the stack holds, above its old top, the message table, the named function,
        // and the instance used as self. The table stays below the call, so each caller must pop
        // it afterwards. A missing function restores the saved top and returns false.
        var L = wLua.L.L;
        int nTop = LuaDLL.lua_gettop(L);

        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, m_luaTableRef);
        LuaDLL.lua_getfield(L, -1, luafunc);
        if (LuaDLL.lua_isnoneornil(L, -1))
        {
            LuaDLL.lua_settop(L, nTop);
            return false;
        }
        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, m_luaInstanceRef);
        return true;
    }

    private static bool CallLuaEnd(int exteraParamCount, int nResturn = 0)
    {
        var L = wLua.L.L;

        // The function receives the instance plus exteraParamCount arguments. No message handler
        // is given, so the raw error message is what gets logged.
        int ret = LuaDLL.lua_pcall(L, 1 + exteraParamCount, nResturn, 0);
        if (ret != 0)
        {
            string error = LuaDLL.lua_tostring(L, -1);
            // On failure the error and the message table under it are both popped.
            LuaDLL.lua_pop(L, 2);
            UnityEngine.Debug.LogError(error);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Per-call state for the item captor. The source decides the formatter's input flag, the dest
    /// type selects clearing by type, and the sink receives output. It also accumulates Octets from
    /// formatted items.
    /// </summary>
    private class ChatItemPatternState
    {
        public enum DestType
        {
            Clear,
            ClearByType,
            Client,
            Text,
        }

        public enum SourceType
        {
            Input,
            Server,
        }

        public SourceType sourceType;
        public DestType destType;
        public string clearType;

        public ReplaceCaptor.IStringSink sink;

        public Octets inputItemData;
        public int inputItemIndex;

        public List<string> serverItemContentList;

        private ChatItemPatternState(SourceType sourceType, DestType destType, ReplaceCaptor.IStringSink sink)
        {
            this.sourceType = sourceType;
            this.destType = destType;
            this.sink = sink;
        }

        public static ChatItemPatternState MakeInput(DestType destType, ReplaceCaptor.IStringSink sink)
        {
            return new ChatItemPatternState(SourceType.Input, destType, sink);
        }

        public static ChatItemPatternState MakeClearByTypeInput(string clearType,ReplaceCaptor.IStringSink sink)
        {
            ChatItemPatternState captor =  new ChatItemPatternState(SourceType.Server, DestType.ClearByType, sink);

            captor.clearType = clearType;

            return captor;
        }

        public static ChatItemPatternState MakeServer(DestType destType, ReplaceCaptor.IStringSink sink, List<string> serverItemContentList)
        {
            ChatItemPatternState captor = new ChatItemPatternState(SourceType.Server, destType, sink);

            captor.serverItemContentList = serverItemContentList;

            return captor;
        }

        /// <summary>
        /// Null chunks are skipped. The first non-null chunk seeds inputItemData through the Octets
        /// constructor, and later ones are inserted at its current end, so the data keeps match
        /// order; inputItemIndex counts only the chunks added.
        /// </summary>
        public void GenerateItemHelper(Octets oct)
        {
            if (oct != null)
            {
                if (inputItemData == null)
                {
                    inputItemData = new Octets(oct);
                }
                else
                {
                    inputItemData.insert(inputItemData.size(), oct);
                }

                inputItemIndex++;
            }
        }

        public string GetServerItemContent(int index)
        {
            // Returns null for a missing list or an out-of-range index instead of throwing.
            if (serverItemContentList != null && index >= 0 && index < serverItemContentList.Count)
            {
                return serverItemContentList[index];
            }

            return null;
        }
    }

    private class InputChatItemReplaceCaptor : ReplaceCaptor.CustomCaptor
    {
        protected sealed override object OnPreProcess(ReplaceCaptor.IStringSink sink, ICaptorState captorState)
        {
            // SimpleSink.SetArray(0..3) in the pattern fills these four slots. Slots for absent
            // parts stay unset and read back as null through NullableValue.
            return new Substring[4];
        }

        protected sealed override void OnPostProcess(ReplaceCaptor.IStringSink sink, ICaptorState captorState, object childEnvironment)
        {
            Substring[] arr = childEnvironment as Substring[];

            string itemTypeStr = arr[0].NullableValue;
            string param1Str = arr[1].NullableValue;
            string param2Str = arr[2].NullableValue;
            string param3Str = arr[3].NullableValue;

            ChatItemPatternState state = captorState.ProcessParam as ChatItemPatternState;

            // Maps the source to 1 for input and 2 for server. Only an unknown source leaves 0,
            // and that path copies the matched text through unchanged, as does a missing type.
            int state_source = 0;
            if (state.sourceType == ChatItemPatternState.SourceType.Input)
            {
                state_source = 1;
            }
            else if (state.sourceType == ChatItemPatternState.SourceType.Server)
            {
                state_source = 2;
            }

            string chatItemResult = string.Empty;
            // Apart from ClearByType, the dest type does not change what this captor does.
            if (state.destType == ChatItemPatternState.DestType.ClearByType)
            {
                if (itemTypeStr == state.clearType)
                {
                    chatItemResult = string.Empty;
                }
                else
                {
                    Substring capture = captorState.Capture;
                    chatItemResult = capture.Value;
                }
            }
            else
            {
                if (itemTypeStr == null || state_source == 0)
                {
                    ReplaceCaptor.Append(sink, captorState.Capture.Value);
                    return;
                }

                if (param1Str == null)
                {
                    param1Str = string.Empty;
                }

                if (param2Str == null)
                {
                    param2Str = string.Empty;
                }

                if (param3Str == null)
                {
                    param3Str = string.Empty;
                }

                Octets oct = null;
                Substring capture = captorState.Capture;
                chatItemResult = ChatItemFormatter(capture.Value, itemTypeStr, param1Str, param2Str, param3Str, state_source == 1, ref oct);

                // This runs before the null check, so Octets returned together with a false flag
                // are still collected; a null Octets is ignored.
                state.GenerateItemHelper(oct);

                // A null result, from a false flag or unavailable Lua, leaves the original item
                // text in place.
                if (chatItemResult == null)
                {
                    ReplaceCaptor.Append(sink, captorState.Capture.Value);
                    return;
                }
            }

            ReplaceCaptor.Append(sink, chatItemResult);
        }
    }

    private class TextItemReplaceCaptor : ReplaceCaptor.CustomCaptor
    {
        protected sealed override object OnPreProcess(ReplaceCaptor.IStringSink sink, ICaptorState captorState)
        {
            // Slots 0-2 receive the type, param and text fields of '{type:param:text}'.
            return new Substring[3];
        }

        protected sealed override void OnPostProcess(ReplaceCaptor.IStringSink sink, ICaptorState captorState, object childEnvironment)
        {
            Substring[] arr = childEnvironment as Substring[];

            string itemTypeStr = arr[0].Value;
            string param1Str = arr[1].Value;
            string param2Str = arr[2].Value;

            // Each match is replaced by whatever FormatHtmlText returns, including its placeholder
            // when Lua is unavailable.
            string htmlStr = FormatHtmlText(itemTypeStr,param1Str,param2Str);

            ReplaceCaptor.Append(sink, htmlStr);
        }
    }
}

[AttributeUsage(System.AttributeTargets.Method)]
internal class ECTextItemComponentOnClickAttribute : System.Attribute
{
}

internal class ECTextItemComponent : NGUIHtmlComponent
{
    /// <summary>
    /// Forwards a click on an HTML link to Lua with the link's GameObject and this component's
    /// param. A missing NGUILinkText only logs a warning, and a null param is sent as an empty
    /// string.
    /// </summary>
    void OnClick()
    {
        NGUILinkText uilink = gameObject.GetComponent<NGUILinkText>();
        if (uilink == null)
        {
            UnityEngine.Debug.LogWarning("ECTextItemComponent OnClick: no NGUILinkText");
            return;
        }

        string paraStr = param;
        if (paraStr == null)
        {
            UnityEngine.Debug.LogWarning("NGUILink paramStr is empty!");
            paraStr = string.Empty;
        }

        ECChatUtility.OnClickHTML(uilink, paraStr);
    }
}
