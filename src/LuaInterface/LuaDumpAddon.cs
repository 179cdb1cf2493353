/*
 * Converts game objects into nested Lua tables so their state can be inspected from Lua, with one
 * DumpValue overload per C# type. Every overload expects the parent Lua table on top of the stack
 * and adds one entry to it, keyed by name. The entry is either a new table of the object's fields
 * or the string "AlreadyExported". The shared dict records each object already visited in one
 * dump, and lv counts nesting depth against max_dump_lv. Fields are written by calling the
 * matching DumpValue overload, so each overload recurses through the others and leaves the stack
 * as it found it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public partial class LuaDump
    {
        /// <summary>
        /// Writes a shop item's fields into a new table stored in the parent under name. The parent
        /// table must be on top of the Lua stack on entry; the stack has the same height on return.
        /// </summary>
        public static void DumpValue(System.IntPtr L, ECMallItem v, string name, int lv, Dictionary<object, bool> dict)
        {
            // A null item pushes nothing, so the parent table simply has no key for name.
            if (v == null)
                return;

            bool export;
            // The object was already reached earlier in this dump, through another path or a
            // cycle. A short marker string is stored instead of a second copy, which also stops
            // endless recursion on cyclic references.
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            // Registered before the depth check, so an object cut off by max_dump_lv here still
            // counts as visited for the rest of the dump.
            dict.Add(v, true);

            int i = 0;

            // Depth guard: with max_dump_lv of 3, a call at lv 3 still dumps, its children run at
            // lv 4, and any object overload reached at lv 4 returns here having written nothing.
            if (lv > max_dump_lv)
                return;

            // Children get the incremented depth, while the key and new table are pushed onto the
            // stack as [parent, name, table].
            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Each field call pushes its own key and value and then sets them into the new table
            // at index -3, which keeps the stack at [parent, name, table] between calls.
            DumpValue(L, v.ID, "ID", lv, dict);
            DumpValue(L, v.Name, "Name", lv, dict);
            DumpValue(L, v.Desc, "Desc", lv, dict);
            DumpValue(L, v.TemplID, "TemplID", lv, dict);
            DumpValue(L, v.Count, "Count", lv, dict);
            DumpValue(L, v.IsNew, "IsNew", lv, dict);
            DumpValue(L, v.IsPromote, "IsPromote", lv, dict);
            DumpValue(L, v.IsHot, "IsHot", lv, dict);
            DumpValue(L, v.IsTimeLimit, "IsTimeLimit", lv, dict);
            DumpValue(L, v.OriginalPrice, "OriginalPrice", lv, dict);
            DumpValue(L, v.RestrictLevelMin, "RestrictLevelMin", lv, dict);
            DumpValue(L, v.RestrictLevelMax, "RestrictLevelMax", lv, dict);
            DumpValue(L, v.RestrictVIPLevel, "RestrictVIPLevel", lv, dict);
            // The explicit type argument selects the generic DumpValue overload for these two
            // fields rather than relying on overload resolution.
            DumpValue<uint>(L, v.RestrictProf, "RestrictProf", lv, dict);
            DumpValue<uint>(L, v.RestrictGender, "RestrictGender", lv, dict);
            DumpValue(L, v.SellBeginTime, "SellBeginTime", lv, dict);
            DumpValue(L, v.SellEndTime, "SellEndTime", lv, dict);
            DumpValue(L, v.cmn_uselimit_to_buy, "cmn_uselimit_to_buy", lv, dict);
            DumpValue(L, v.BuyType, "BuyType", lv, dict);
            DumpValue(L, v.PaymentType, "PaymentType", lv, dict);
            DumpValue(L, v.PaymentID, "PaymentID", lv, dict);
            DumpValue(L, v.CurrentPrice, "CurrentPrice", lv, dict);
            // Pops name and the filled table and stores the table in the parent, which sits at -3
            // at this point.
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Same dump-and-store sequence as the shop item overload, for a catalog entry with three
        /// fields.
        /// </summary>
        public static void DumpValue(System.IntPtr L, ECMallCatalogItem v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            // The counter is only used by overloads that dump collections.
            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.ID, "ID", lv, dict);
            DumpValue(L, v.ItemTID, "ItemTID", lv, dict);
            DumpValue(L, v.ShowModel, "ShowModel", lv, dict);
            // Stores the finished entry table in the parent under name.
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Dumps a catalog, including two collections. Each collection becomes a sub-table whose
        /// keys are element positions.
        /// </summary>
        public static void DumpValue(System.IntPtr L, ECMallCatalog v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Scalar fields come first and go straight into the catalog's table.
            DumpValue(L, v.Name, "Name", lv, dict);
            DumpValue(L, v.bItemValid, "bItemValid", lv, dict);
            // The literal string, prefix included, becomes the key of the sub-table inside the
            // catalog table. Lua code must read it with that exact spelling.
            LuaDLL.lua_pushstring( L, "v.catalogList" );

            // Stack is now [parent, name, catalogTable, key, subTable], so each element call below
            // sets into subTable at -3.
            LuaDLL.lua_newtable( L );

            // Keys are strings built from a zero-based counter, not Lua integers. A list of three
            // entries yields keys "0", "1" and "2", so Lua's # operator and ipairs do not see
            // them.
            i=0;
            // catalogList must be non-null, because foreach over null throws. Elements go through
            // the catalog item overload, so a repeated element shows as "AlreadyExported" under
            // its index.
            foreach ( var e in v.catalogList ) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i = i + 1;
            }
            // Stores the finished sub-table in the catalog table, leaving [parent, name,
            // catalogTable].
            LuaDLL.lua_rawset(L, -3);
            // Second collection, built with the same key, sub-table and index steps as above.
            LuaDLL.lua_pushstring( L, "v.ItemList" );

            LuaDLL.lua_newtable( L );

            i=0;
            // ItemList elements are dumped through the shop item overload at the same depth as the
            // catalog's own fields. ItemList must also be non-null.
            foreach ( var e in v.ItemList ) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i = i + 1;
            }
            // Stores the item sub-table in the catalog table.
            LuaDLL.lua_rawset(L, -3);
            // Two rawsets in a row: the first closes the item sub-table and this one stores the
            // catalog table in the parent.
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Dumps no fields, so the parent gets an empty table under name. The object is still
        /// registered in dict, and later references to it become "AlreadyExported".
        /// </summary>
        public static void DumpValue(System.IntPtr L, ECMall v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Emits an empty table under name after the null, duplicate and depth checks. No fields
        /// are read.
        /// </summary>
        public static void DumpValue(System.IntPtr L, CGCameraMove v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes one field. The enum is cast to int, so Lua sees its numeric value rather than its
        /// name.
        /// </summary>
        public static void DumpValue(System.IntPtr L, CGLuaDrama v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, (int)v.qte_type, "qte_type", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table under name. The object only takes part in duplicate tracking.
        /// </summary>
        public static void DumpValue(System.IntPtr L, CGLuaEventScale v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Same empty-table result as the overload above, for this event type.
        /// </summary>
        public static void DumpValue(System.IntPtr L, CGLuaEventPlayAni v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes the camera's shader, both cull masks and the camera reference. Each one goes
        /// through the overload for its own type.
        /// </summary>
        public static void DumpValue(System.IntPtr L, MainPostCamera v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.postShader, "postShader", lv, dict);
            DumpValue(L, v.PostCullMask, "PostCullMask", lv, dict);
            DumpValue(L, v.CullMask, "CullMask", lv, dict);
            // Nested objects reached through fields share the same dict, so a camera already
            // dumped elsewhere appears here as "AlreadyExported".
            DumpValue(L, v.postCam, "postCam", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table under name for a non-null, unseen chat object within depth.
        /// </summary>
        public static void DumpValue(System.IntPtr L, SpeechChat v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// The instance only serves for the null and duplicate checks. Every value written below is
        /// read from Input's static members, so the table reflects the input state at the moment of
        /// the call.
        /// </summary>
        public static void DumpValue(System.IntPtr L, Input v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Sensor, mouse and key state come first. Each value is stored under a key without the
            // class prefix.
            DumpValue(L, Input.compensateSensors, "compensateSensors", lv, dict);
            DumpValue(L, Input.isGyroAvailable, "isGyroAvailable", lv, dict);
            DumpValue(L, Input.gyro, "gyro", lv, dict);
            DumpValue(L, Input.mousePosition, "mousePosition", lv, dict);
            DumpValue(L, Input.mouseScrollDelta, "mouseScrollDelta", lv, dict);
            DumpValue(L, Input.mousePresent, "mousePresent", lv, dict);
            DumpValue(L, Input.simulateMouseWithTouches, "simulateMouseWithTouches", lv, dict);
            DumpValue(L, Input.anyKey, "anyKey", lv, dict);
            DumpValue(L, Input.anyKeyDown, "anyKeyDown", lv, dict);
            // inputString is the text typed during the current frame, so its value depends on when
            // in the frame the dump runs.
            DumpValue(L, Input.inputString, "inputString", lv, dict);
            DumpValue(L, Input.acceleration, "acceleration", lv, dict);
            // Unlike the scalar keys, this collection's key carries the full "UnityEngine.Input."
            // prefix. Lua code must use that exact string to reach the events.
            LuaDLL.lua_pushstring( L, "UnityEngine.Input.accelerationEvents" );

            // Stack is [parent, name, inputTable, key, eventsTable] while the events are written.
            LuaDLL.lua_newtable( L );

            i=0;
            // Input.accelerationEvents returns an array, so each event is written under a
            // zero-based string index. With no events this becomes an empty table.
            foreach ( var arrElement in Input.accelerationEvents ) {
                DumpValue(L, arrElement, string.Empty + i, lv, dict);
                i = i + 1;
            }
            // Stores the events table in the input table.
            LuaDLL.lua_rawset(L, -3);
            // Written separately from the array, so the count and the array length could differ if
            // the reads happen at different moments.
            DumpValue(L, Input.accelerationEventCount, "accelerationEventCount", lv, dict);
            // Touches use the same prefixed key scheme as the acceleration events.
            LuaDLL.lua_pushstring( L, "UnityEngine.Input.touches" );

            LuaDLL.lua_newtable( L );

            i=0;
            // Each Touch is written under "0", "1" and so on through the overload for its type.
            // With no active touches this becomes an empty table.
            foreach ( var arrElement in Input.touches ) {
                DumpValue(L, arrElement, string.Empty + i, lv, dict);
                i = i + 1;
            }
            // Stores the touches table in the input table.
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, Input.touchCount, "touchCount", lv, dict);
            DumpValue(L, Input.eatKeyPressOnTextFieldFocus, "eatKeyPressOnTextFieldFocus", lv, dict);
            DumpValue(L, Input.touchSupported, "touchSupported", lv, dict);
            DumpValue(L, Input.multiTouchEnabled, "multiTouchEnabled", lv, dict);
            DumpValue(L, Input.compass, "compass", lv, dict);
            // Both enums are stored as ints.
            DumpValue(L, (int)Input.deviceOrientation, "deviceOrientation", lv, dict);
            DumpValue(L, (int)Input.imeCompositionMode, "imeCompositionMode", lv, dict);
            DumpValue(L, Input.compositionString, "compositionString", lv, dict);
            DumpValue(L, Input.imeIsSelected, "imeIsSelected", lv, dict);
            DumpValue(L, Input.compositionCursorPos, "compositionCursorPos", lv, dict);
            // Stores the whole input table in the parent under name.
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Mixes instance fields with static members of the class. Two instances dumped in one pass
        /// therefore both carry the same current* values.
        /// </summary>
        public static void DumpValue(System.IntPtr L, NGUIHTML v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.html, "html", lv, dict);
            // These static current* members are shared by every instance. If currentRoot was
            // already dumped, it shows as "AlreadyExported".
            DumpValue(L, NGUIHTML.currentRoot, "currentRoot", lv, dict);
            DumpValue(L, NGUIHTML.currentDepth, "currentDepth", lv, dict);
            // Enum-typed members, static and instance alike, are cast to int before writing.
            DumpValue(L, (int)NGUIHTML.currentLabelOverflow, "currentLabelOverflow", lv, dict);
            DumpValue(L, (int)NGUIHTML.currentLabelCrispness, "currentLabelCrispness", lv, dict);
            DumpValue(L, NGUIHTML.currentDefaultFont, "currentDefaultFont", lv, dict);
            // _html and html are both written. Both keys appear in the table even if they hold the
            // same string.
            DumpValue(L, v._html, "_html", lv, dict);
            DumpValue(L, v.maxLineWidth, "maxLineWidth", lv, dict);
            DumpValue(L, (int)v.autoScroll, "autoScroll", lv, dict);
            DumpValue(L, v.depth, "depth", lv, dict);
            DumpValue(L, (int)v.labelOverflow, "labelOverflow", lv, dict);
            DumpValue(L, (int)v.labelCrispness, "labelCrispness", lv, dict);
            DumpValue(L, v.defaultFont, "defaultFont", lv, dict);
            DumpValue(L, v.height, "height", lv, dict);
            DumpValue(L, v.width, "width", lv, dict);
            DumpValue(L, v.target, "target", lv, dict);
            // Read like any other field. Its value is written as it stands at dump time.
            DumpValue(L, v.forceUpdateNow, "forceUpdateNow", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes two flags for the grid.
        /// </summary>
        public static void DumpValue(System.IntPtr L, UIBetterGrid v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.cullContent, "cullContent", lv, dict);
            DumpValue(L, v.ChatMode, "ChatMode", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty layout table after the standard checks.
        /// </summary>
        public static void DumpValue(System.IntPtr L, UILayout v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table. Whatever the object holds, nothing of it is read.
        /// </summary>
        public static void DumpValue(System.IntPtr L, DynamicObj v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table for the root object.
        /// </summary>
        public static void DumpValue(System.IntPtr L, GUIRoot v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes four fields: target object, camera, brush texture and removal rate. Object-typed
        /// fields recurse through their own overloads at the next depth.
        /// </summary>
        public static void DumpValue(System.IntPtr L, GuaGuaLe v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.targetObj, "targetObj", lv, dict);
            DumpValue(L, v.cam, "cam", lv, dict);
            DumpValue(L, v.brushTexture, "brushTexture", lv, dict);
            // removedRate is read when the dump runs, so repeated dumps show its value at each
            // moment.
            DumpValue(L, v.removedRate, "removedRate", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table under name. None of the request's properties are read.
        /// </summary>
        public static void DumpValue(System.IntPtr L, UnityEngine.WWW v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes the return component's type, target and priority.
        /// </summary>
        public static void DumpValue(System.IntPtr L, ECReturnComponent v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // nType is an enum and is stored as its int value.
            DumpValue(L, (int)v.nType, "nType", lv, dict);
            // TargetObj is dumped as a nested table. The two names that follow are plain strings.
            DumpValue(L, v.TargetObj, "TargetObj", lv, dict);
            DumpValue(L, v.TargetPanelName, "TargetPanelName", lv, dict);
            DumpValue(L, v.TargetObjName, "TargetObjName", lv, dict);
            DumpValue(L, v.nPriority, "nPriority", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes an empty table for this object.
        /// </summary>
        public static void DumpValue(System.IntPtr L, CSGCObject v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes a single flag read when the dump runs.
        /// </summary>
        public static void DumpValue(System.IntPtr L, SkyBoxBehavior v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.IsTransitting, "IsTransitting", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// The base post-process overload writes an empty table. Derived types are matched by the
        /// overloads below only when the static type at the call site is the derived one.
        /// </summary>
        public static void DumpValue(System.IntPtr L, PostProcessBase v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes the bloom, sun shaft, fly blur and color-grading settings, one key per field, in
        /// a flat table.
        /// </summary>
        public static void DumpValue(System.IntPtr L, PostProcessSetSBW v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Material and shader fields recurse through their own overloads. A shader shared with
            // another effect already dumped shows as "AlreadyExported".
            DumpValue(L, v.ppSimpleMat, "ppSimpleMat", lv, dict);
            DumpValue(L, v.postProcessShader, "postProcessShader", lv, dict);
            DumpValue(L, v.blurIterations, "blurIterations", lv, dict);
            DumpValue(L, v.bloomThreshhold, "bloomThreshhold", lv, dict);
            DumpValue(L, v.bloomIntensity, "bloomIntensity", lv, dict);
            DumpValue(L, v.bloomBlurSize, "bloomBlurSize", lv, dict);
            DumpValue(L, v.bloomScreenFilter, "bloomScreenFilter", lv, dict);
            DumpValue(L, v.isSunShaft, "isSunShaft", lv, dict);
            // sun is an object reference and becomes a nested table one level deeper, subject to
            // max_dump_lv.
            DumpValue(L, v.sun, "sun", lv, dict);
            DumpValue(L, v.sunThreshhold, "sunThreshhold", lv, dict);
            DumpValue(L, v.sunIntensity, "sunIntensity", lv, dict);
            DumpValue(L, v.sunBlurSize, "sunBlurSize", lv, dict);
            DumpValue(L, v.sunScreeFilter, "sunScreeFilter", lv, dict);
            DumpValue(L, v.sunMaxRadius, "sunMaxRadius", lv, dict);
            DumpValue(L, v.sunRangeLow, "sunRangeLow", lv, dict);
            DumpValue(L, v.sunRangeHigh, "sunRangeHigh", lv, dict);
            // Color goes through the overload for its type. The numeric settings around it are
            // written directly as values.
            DumpValue(L, v.sunColor, "sunColor", lv, dict);
            DumpValue(L, v.isFly, "isFly", lv, dict);
            DumpValue(L, v.flyBlurSize, "flyBlurSize", lv, dict);
            DumpValue(L, v.flyBlurStrength, "flyBlurStrength", lv, dict);
            DumpValue(L, v.flyBlurStartDist, "flyBlurStartDist", lv, dict);
            DumpValue(L, v.ccLutTex, "ccLutTex", lv, dict);
            // The debug pass enum is stored as an int.
            DumpValue(L, (int)v.debugPass, "debugPass", lv, dict);
            // Stores the settings table in the parent under name.
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes the distortion material and its time value.
        /// </summary>
        public static void DumpValue(System.IntPtr L, PostProcessPhaseDistort v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.distortMat, "distortMat", lv, dict);
            DumpValue(L, v.distortTime, "distortTime", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes blur size, blur level and the shader.
        /// </summary>
        public static void DumpValue(System.IntPtr L, PostProcessGaussianBlur v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.blurSize, "blurSize", lv, dict);
            DumpValue(L, v.blurLev, "blurLev", lv, dict);
            DumpValue(L, v.postProcessShader, "postProcessShader", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes only the material.
        /// </summary>
        public static void DumpValue(System.IntPtr L, PpSimple v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.ppMat, "ppMat", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }
        /// <summary>
        /// Writes the flash duration, color and power.
        /// </summary>
        public static void DumpValue(System.IntPtr L, MaterialFlash v, string name, int lv, Dictionary<object, bool> dict)
        {
            if (v == null)
                return;

            bool export;
            if (dict.TryGetValue(v, out export))
            {
                LuaDLL.lua_pushstring( L, name );
                LuaDLL.lua_pushstring( L, "AlreadyExported" );
                LuaDLL.lua_rawset(L, -3);
                return;
            }

            dict.Add(v, true);

            int i = 0;

            if (lv > max_dump_lv)
                return;

            ++lv;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.duringTime, "duringTime", lv, dict);
            DumpValue(L, v.color, "color", lv, dict);
            DumpValue(L, v.power, "power", lv, dict);
            // Stores the flash table in the parent under name, leaving the stack as it was on
            // entry.
            LuaDLL.lua_rawset(L, -3);
        }
    }
}
