/*
 * Writes snapshots of UI components, cache managers and engine settings into Lua tables so they
 * can be inspected from Lua. Each DumpValue overload expects a Lua table at the top of the stack.
 * It pushes its name and a new table, lets nested DumpValue calls fill that table one field at a
 * time, then stores the table into the parent with lua_rawset, so the stack ends as it began. A
 * dictionary shared across the whole walk records each object once it is reached. A repeated or
 * cyclic reference therefore becomes the string "AlreadyExported" instead of another table, and lv
 * counts nesting so output stops past max_dump_lv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public partial class LuaDump
    {

        /// <summary>
        /// Writes an empty table under name for a UIToggledComponents, so Lua sees the key but no
        /// fields. The null, visited and depth checks that open this method are repeated by each
        /// overload below; SystemInfo and Time differ only in using a plain reference null test.
        /// </summary>
        public static void DumpValue(IntPtr L, UIToggledComponents v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            // Only the presence of the key in dict matters; the value written to b is not read
            // afterwards.
            bool b;
            // A null value returns before touching the stack or dict, so the key stays absent in
            // the parent table. Testing first also keeps null away from TryGetValue, which throws
            // ArgumentNullException on a null key.
            if (v == null)
            {
                return;
            }
            // On a repeat visit parent[name] becomes the string "AlreadyExported" rather than a
            // table. This is what ends recursion when objects reach each other again, for example
            // a toggle that is also UIToggleEx.current.
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                // The stack here is parent, name, marker, so index -3 is the parent; rawset pops
                // name and marker and leaves the parent on top as the caller expects.
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            // The object is recorded before the depth test. An object first reached beyond
            // max_dump_lv is therefore marked visited with nothing written, and a later, shallower
            // path to it gets "AlreadyExported".
            dict.Add(v, true);

            // num numbers list positions in the overloads that dump collections; in this overload
            // it is only initialised.
            int num = 0;
            // A call arriving with lv above max_dump_lv writes nothing and leaves parent[name]
            // absent. For example, if max_dump_lv were 4, a call at lv 4 still writes its table
            // and passes lv 5 to its children, and any of the overloads shown here that receives 5
            // returns at once.
            if (lv > max_dump_lv)
            {
                return;
            }
            // Children are passed one level deeper than this object.
            lv++;
            // The do/while(false) runs exactly once; it only groups the push, fill and store
            // sequence into one block.
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // lua_newtable left the new, still empty table above name, so rawset(-3) assigns
                // parent[name] = {} and pops both, restoring the stack.
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Same shape as the overload above: a UIToggledObjects is written as an empty table under
        /// name.
        /// </summary>
        public static void DumpValue(IntPtr L, UIToggledObjects v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Fills a table for a UIToggleEx with its value and checked state, the static list of
        /// toggles, the static current toggle, its sprites, animations and flags, and its onChange
        /// delegates. Each nested call finds this new table at index -1 and adds one key to it.
        /// </summary>
        public static void DumpValue(IntPtr L, UIToggleEx v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // Overload resolution picks the DumpValue matching each member's compile-time
                // type, so value and isChecked go to the primitive overloads while sprites and
                // animations go to their object overloads.
                DumpValue(L, v.value, "value", lv, dict);
                DumpValue(L, v.isChecked, "isChecked", lv, dict);
                // The static UIToggleEx.list is written under the literal key "UIToggleEx.list"
                // inside every toggle's table. If this toggle is in the list, its entry there is
                // "AlreadyExported", because it was added to dict above.
                do
                {
                    LuaDLL.lua_pushstring(L, "UIToggleEx.list");
                    LuaDLL.lua_newtable(L);
                    // Resets num so that the keys of this sub-table start at "0".
                    num = 0;
                    foreach (UIToggleEx current in UIToggleEx.list)
                    {
                        // Keys are strings built by concatenation, so a three-item list produces
                        // "0", "1" and "2", not Lua integer indices starting at 1; Lua code must
                        // index these sub-tables with strings or walk them with pairs.
                        DumpValue(L, current, string.Empty + num, lv, dict);
                        num++;
                    }
                    LuaDLL.lua_rawset(L, -3);
                } while (false);
                // current is static. When it is this toggle, or one already written from the list
                // above, dict turns it into "AlreadyExported".
                DumpValue(L, UIToggleEx.current, "current", lv, dict);
                DumpValue(L, v.group, "group", lv, dict);
                DumpValue(L, v.activeSprite, "activeSprite", lv, dict);
                DumpValue(L, v.activeAnimation, "activeAnimation", lv, dict);
                DumpValue(L, v.inactiveSprite, "inactiveSprite", lv, dict);
                DumpValue(L, v.inactiveAnimation, "inactiveAnimation", lv, dict);
                DumpValue(L, v.startsActive, "startsActive", lv, dict);
                DumpValue(L, v.instantTween, "instantTween", lv, dict);
                DumpValue(L, v.optionCanBeNone, "optionCanBeNone", lv, dict);
                // The onChange sub-table uses the literal key "v.onChange" and follows the same
                // pattern as the list above: push key, new table, numbered entries, then rawset.
                do
                {
                    LuaDLL.lua_pushstring(L, "v.onChange");
                    LuaDLL.lua_newtable(L);
                    num = 0;
                    // The explicit enumerator inside using behaves like foreach and disposes the
                    // enumerator when the loop ends.
                    using (List<EventDelegate>.Enumerator enumerator2 = v.onChange.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            EventDelegate current2 = enumerator2.Current;
                            // The explicit type argument sends each EventDelegate to the generic
                            // DumpValue<T> overload rather than to a non-generic one.
                            DumpValue<EventDelegate>(L, current2, string.Empty + num, lv, dict);
                            num++;
                        }
                    }
                    LuaDLL.lua_rawset(L, -3);
                } while (false);
                // Once the sub-tables are stored, the toggle's table is again on top above name,
                // so this rawset attaches the finished table to the parent.
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// A UIWidgetContainer is written as an empty table under name.
        /// </summary>
        public static void DumpValue(IntPtr L, UIWidgetContainer v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// A UIWrapContent table holds only itemSize and cullContent; no other members of the
        /// component are exported.
        /// </summary>
        public static void DumpValue(IntPtr L, UIWrapContent v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                DumpValue(L, v.itemSize, "itemSize", lv, dict);
                DumpValue(L, v.cullContent, "cullContent", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports a UIBoundsAnchor's camera and container as nested objects, its side and pivot as
        /// numbers, and its offsets and run-once flag.
        /// </summary>
        public static void DumpValue(IntPtr L, UIBoundsAnchor v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                DumpValue(L, v.uiCamera, "uiCamera", lv, dict);
                DumpValue(L, v.container, "container", lv, dict);
                // Enum values are cast to int so they reach Lua as numbers. The enum member name
                // is not exported, so Lua must compare against the numeric value.
                DumpValue(L, (int)v.side, "side", lv, dict);
                DumpValue(L, (int)v.boundsPivot, "boundsPivot", lv, dict);
                DumpValue(L, v.runOnlyOnce, "runOnlyOnce", lv, dict);
                DumpValue(L, v.relativeOffset, "relativeOffset", lv, dict);
                DumpValue(L, v.pixelOffset, "pixelOffset", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports a UIList as a numbered sub-table of its child GameObjects followed by its layout
        /// settings and template.
        /// </summary>
        public static void DumpValue(IntPtr L, UIList v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                do
                {
                    // Each child GameObject goes through its own overload and is subject to the
                    // dict and depth checks. A child already reached elsewhere in the same dump
                    // therefore appears here as "AlreadyExported".
                    LuaDLL.lua_pushstring(L, "v.children");
                    LuaDLL.lua_newtable(L);
                    num = 0;
                    using (List<GameObject>.Enumerator enumerator = v.children.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            GameObject current = enumerator.Current;
                            DumpValue(L, current, string.Empty + num, lv, dict);
                            num++;
                        }
                    }
                    LuaDLL.lua_rawset(L, -3);
                } while (false);
                // childrenCount is read from the component, not from the number of entries just
                // written, so the two can be compared in Lua.
                DumpValue(L, v.childrenCount, "childrenCount", lv, dict);
                DumpValue(L, v.columns, "columns", lv, dict);
                DumpValue(L, (int)v.direction, "direction", lv, dict);
                DumpValue(L, v.template, "template", lv, dict);
                DumpValue(L, v.itemCount, "itemCount", lv, dict);
                DumpValue(L, v.renameControl, "renameControl", lv, dict);
                DumpValue(L, v.keepWithinPanel, "keepWithinPanel", lv, dict);
                DumpValue(L, v.padding, "padding", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Mixes per-instance values of an FxCacheMan with static ones, including the static
        /// Instance and the LOD settings.
        /// </summary>
        public static void DumpValue(IntPtr L, FxCacheMan v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // Instance is static. When it is the same object as v, v is already in dict and
                // "Instance" holds "AlreadyExported"; a different instance is dumped in full at
                // the current lv.
                DumpValue(L, FxCacheMan.Instance, "Instance", lv, dict);
                DumpValue(L, v.RenderHide, "RenderHide", lv, dict);
                DumpValue(L, v.maxFxCount, "maxFxCount", lv, dict);
                DumpValue(L, v.maxUnusedFxCount, "maxUnusedFxCount", lv, dict);
                // These LOD values are static, so every FxCacheMan table written in one dump
                // repeats the same numbers.
                DumpValue(L, FxCacheMan.lodLevel, "lodLevel", lv, dict);
                DumpValue(L, FxCacheMan.HighLodLevel, "HighLodLevel", lv, dict);
                DumpValue(L, FxCacheMan.MidLodLevel, "MidLodLevel", lv, dict);
                DumpValue(L, FxCacheMan.LodIndex, "LodIndex", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports a SoundCacheMan's unused-sound limit along with the static Instance and
        /// staticPrefab.
        /// </summary>
        public static void DumpValue(IntPtr L, SoundCacheMan v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // As in FxCacheMan, a static Instance that is v itself is written as
                // "AlreadyExported".
                DumpValue(L, SoundCacheMan.Instance, "Instance", lv, dict);
                DumpValue(L, v.maxUnusedSoundCount, "maxUnusedSoundCount", lv, dict);
                DumpValue(L, SoundCacheMan.staticPrefab, "staticPrefab", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// A MaterialFxPlayer is written as an empty table under name.
        /// </summary>
        public static void DumpValue(IntPtr L, MaterialFxPlayer v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports a HUDFollowTarget's target, depth, offset and visibility flags, plus the static
        /// cameras and cull settings that every instance shares.
        /// </summary>
        public static void DumpValue(IntPtr L, HUDFollowTarget v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                DumpValue(L, v.target, "target", lv, dict);
                DumpValue(L, v.targetDepth, "targetDepth", lv, dict);
                // The cameras are static and dict is shared across the walk. The first
                // HUDFollowTarget dumped exports each camera in full, and later ones get
                // "AlreadyExported" for the same camera object.
                DumpValue(L, HUDFollowTarget.gameCamera, "gameCamera", lv, dict);
                DumpValue(L, HUDFollowTarget.uiCamera, "uiCamera", lv, dict);
                DumpValue(L, v.disableIfInvisible, "disableIfInvisible", lv, dict);
                DumpValue(L, v.enableAll, "enableAll", lv, dict);
                DumpValue(L, HUDFollowTarget.cullDistance, "cullDistance", lv, dict);
                DumpValue(L, HUDFollowTarget.cullZDepth, "cullZDepth", lv, dict);
                DumpValue(L, v.offset, "offset", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports the _isVisible member of an ECPateTextComponent together with its static
        /// cameras, HUD root and delatPos.
        /// </summary>
        public static void DumpValue(IntPtr L, ECPateTextComponent v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // _isVisible is per instance; the four values after it are static and identical
                // for every component written in the same dump.
                DumpValue(L, v._isVisible, "_isVisible", lv, dict);
                DumpValue(L, ECPateTextComponent.gameCamera, "gameCamera", lv, dict);
                DumpValue(L, ECPateTextComponent.uiCamera, "uiCamera", lv, dict);
                DumpValue(L, ECPateTextComponent.hudRoot, "hudRoot", lv, dict);
                DumpValue(L, ECPateTextComponent.delatPos, "delatPos", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Every value here is read from static QualitySettings members; v serves only as the
        /// non-null gate and the visited key.
        /// </summary>
        public static void DumpValue(IntPtr L, QualitySettings v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // The quality level names go into a sub-table keyed by the literal
                // "UnityEngine.QualitySettings.names", numbered from "0" in array order.
                do
                {
                    LuaDLL.lua_pushstring(L, "UnityEngine.QualitySettings.names");
                    LuaDLL.lua_newtable(L);
                    num = 0;
                    foreach (string current in QualitySettings.names)
                    {
                        DumpValue(L, current, string.Empty + num, lv, dict);
                        num++;
                    }
                    LuaDLL.lua_rawset(L, -3);
                } while (false);
                // currentLevel and the other enum-typed settings below are cast to int and reach
                // Lua as numbers.
                DumpValue(L, (int)QualitySettings.currentLevel, "currentLevel", lv, dict);
                DumpValue(L, QualitySettings.pixelLightCount, "pixelLightCount", lv, dict);
                DumpValue(L, (int)QualitySettings.shadowProjection, "shadowProjection", lv, dict);
                DumpValue(L, QualitySettings.shadowCascades, "shadowCascades", lv, dict);
                DumpValue(L, QualitySettings.shadowDistance, "shadowDistance", lv, dict);
                DumpValue(L, QualitySettings.masterTextureLimit, "masterTextureLimit", lv, dict);
                DumpValue(L, (int)QualitySettings.anisotropicFiltering, "anisotropicFiltering", lv, dict);
                DumpValue(L, QualitySettings.lodBias, "lodBias", lv, dict);
                DumpValue(L, QualitySettings.maximumLODLevel, "maximumLODLevel", lv, dict);
                DumpValue(L, QualitySettings.particleRaycastBudget, "particleRaycastBudget", lv, dict);
                DumpValue(L, QualitySettings.softVegetation, "softVegetation", lv, dict);
                DumpValue(L, QualitySettings.maxQueuedFrames, "maxQueuedFrames", lv, dict);
                DumpValue(L, QualitySettings.vSyncCount, "vSyncCount", lv, dict);
                DumpValue(L, QualitySettings.antiAliasing, "antiAliasing", lv, dict);
                DumpValue(L, (int)QualitySettings.desiredColorSpace, "desiredColorSpace", lv, dict);
                DumpValue(L, (int)QualitySettings.activeColorSpace, "activeColorSpace", lv, dict);
                DumpValue(L, (int)QualitySettings.blendWeights, "blendWeights", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Every value is read from static SystemInfo properties, so two SystemInfo objects would
        /// produce identical tables. v is needed only to pass the null and visited checks.
        /// </summary>
        public static void DumpValue(IntPtr L, SystemInfo v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            // The cast to object makes this a plain reference test against null, bypassing any ==
            // operator defined for the type.
            if ((object)v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                DumpValue(L, SystemInfo.operatingSystem, "operatingSystem", lv, dict);
                DumpValue(L, SystemInfo.processorType, "processorType", lv, dict);
                DumpValue(L, SystemInfo.processorCount, "processorCount", lv, dict);
                DumpValue(L, SystemInfo.systemMemorySize, "systemMemorySize", lv, dict);
                DumpValue(L, SystemInfo.graphicsMemorySize, "graphicsMemorySize", lv, dict);
                DumpValue(L, SystemInfo.graphicsDeviceName, "graphicsDeviceName", lv, dict);
                DumpValue(L, SystemInfo.graphicsDeviceVendor, "graphicsDeviceVendor", lv, dict);
                DumpValue(L, SystemInfo.graphicsDeviceID, "graphicsDeviceID", lv, dict);
                DumpValue(L, SystemInfo.graphicsDeviceVendorID, "graphicsDeviceVendorID", lv, dict);
                DumpValue(L, SystemInfo.graphicsDeviceVersion, "graphicsDeviceVersion", lv, dict);
                DumpValue(L, SystemInfo.graphicsShaderLevel, "graphicsShaderLevel", lv, dict);
                DumpValue(L, SystemInfo.graphicsPixelFillrate, "graphicsPixelFillrate", lv, dict);
                DumpValue(L, SystemInfo.supportsShadows, "supportsShadows", lv, dict);
                DumpValue(L, SystemInfo.supportsRenderTextures, "supportsRenderTextures", lv, dict);
                DumpValue(L, SystemInfo.supportsRenderToCubemap, "supportsRenderToCubemap", lv, dict);
                DumpValue(L, SystemInfo.supportsImageEffects, "supportsImageEffects", lv, dict);
                DumpValue(L, SystemInfo.supports3DTextures, "supports3DTextures", lv, dict);
                DumpValue(L, SystemInfo.supportsComputeShaders, "supportsComputeShaders", lv, dict);
                DumpValue(L, SystemInfo.supportsInstancing, "supportsInstancing", lv, dict);
                DumpValue(L, SystemInfo.supportsSparseTextures, "supportsSparseTextures", lv, dict);
                DumpValue(L, SystemInfo.supportedRenderTargetCount, "supportedRenderTargetCount", lv, dict);
                DumpValue(L, SystemInfo.supportsStencil, "supportsStencil", lv, dict);
                DumpValue(L, SystemInfo.supportsVertexPrograms, "supportsVertexPrograms", lv, dict);
                // npotSupport and deviceType are enums and are exported as their numeric values.
                DumpValue(L, (int)SystemInfo.npotSupport, "npotSupport", lv, dict);
                DumpValue(L, SystemInfo.deviceUniqueIdentifier, "deviceUniqueIdentifier", lv, dict);
                DumpValue(L, SystemInfo.deviceName, "deviceName", lv, dict);
                DumpValue(L, SystemInfo.deviceModel, "deviceModel", lv, dict);
                DumpValue(L, SystemInfo.supportsAccelerometer, "supportsAccelerometer", lv, dict);
                DumpValue(L, SystemInfo.supportsGyroscope, "supportsGyroscope", lv, dict);
                DumpValue(L, SystemInfo.supportsLocationService, "supportsLocationService", lv, dict);
                DumpValue(L, SystemInfo.supportsVibration, "supportsVibration", lv, dict);
                DumpValue(L, (int)SystemInfo.deviceType, "deviceType", lv, dict);
                DumpValue(L, SystemInfo.maxTextureSize, "maxTextureSize", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Takes a snapshot of static Time values at the moment of the call. Values such as
        /// deltaTime and frameCount describe the current frame, so two dumps in one frame agree and
        /// dumps in later frames differ.
        /// </summary>
        public static void DumpValue(IntPtr L, UnityEngine.Time v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            // As with SystemInfo, this is a reference comparison, and v is used only as a gate and
            // visited key.
            if ((object)v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                // time is read first and realtimeSinceStartup near the end, so within one call
                // they are taken at slightly different instants.
                DumpValue(L, UnityEngine.Time.time, "time", lv, dict);
                DumpValue(L, UnityEngine.Time.timeSinceLevelLoad, "timeSinceLevelLoad", lv, dict);
                DumpValue(L, UnityEngine.Time.deltaTime, "deltaTime", lv, dict);
                DumpValue(L, UnityEngine.Time.fixedTime, "fixedTime", lv, dict);
                DumpValue(L, UnityEngine.Time.unscaledTime, "unscaledTime", lv, dict);
                DumpValue(L, UnityEngine.Time.unscaledDeltaTime, "unscaledDeltaTime", lv, dict);
                DumpValue(L, UnityEngine.Time.fixedDeltaTime, "fixedDeltaTime", lv, dict);
                DumpValue(L, UnityEngine.Time.maximumDeltaTime, "maximumDeltaTime", lv, dict);
                DumpValue(L, UnityEngine.Time.smoothDeltaTime, "smoothDeltaTime", lv, dict);
                DumpValue(L, UnityEngine.Time.timeScale, "timeScale", lv, dict);
                DumpValue(L, UnityEngine.Time.frameCount, "frameCount", lv, dict);
                DumpValue(L, UnityEngine.Time.renderedFrameCount, "renderedFrameCount", lv, dict);
                DumpValue(L, UnityEngine.Time.realtimeSinceStartup, "realtimeSinceStartup", lv, dict);
                DumpValue(L, UnityEngine.Time.captureFramerate, "captureFramerate", lv, dict);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// A TssSendData is written as an empty table under name.
        /// </summary>
        public static void DumpValue(IntPtr L, TssSendData v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// An ECMonoEventBehavor is written as an empty table under name.
        /// </summary>
        public static void DumpValue(IntPtr L, ECMonoEventBehavor v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }


        /// <summary>
        /// Exports a RenderTexture's size, format, mip, volume and anti-aliasing settings, its
        /// colour and depth buffers, and the static active texture and enabled flag.
        /// </summary>
        public static void DumpValue(IntPtr L, RenderTexture v, string name, int lv, System.Collections.Generic.Dictionary<object, bool> dict)
        {

            bool b;
            if (v == null)
            {
                return;
            }
            if (dict.TryGetValue(v, out b))
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);

            int num = 0;
            if (lv > max_dump_lv)
            {
                return;
            }
            lv++;
            do
            {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_newtable(L);
                DumpValue(L, v.width, "width", lv, dict);
                DumpValue(L, v.height, "height", lv, dict);
                DumpValue(L, v.depth, "depth", lv, dict);
                DumpValue(L, v.isPowerOfTwo, "isPowerOfTwo", lv, dict);
                DumpValue(L, v.sRGB, "sRGB", lv, dict);
                DumpValue(L, (int)v.format, "format", lv, dict);
                DumpValue(L, v.useMipMap, "useMipMap", lv, dict);
                DumpValue(L, v.generateMips, "generateMips", lv, dict);
                DumpValue(L, v.isCubemap, "isCubemap", lv, dict);
                DumpValue(L, v.isVolume, "isVolume", lv, dict);
                DumpValue(L, v.volumeDepth, "volumeDepth", lv, dict);
                DumpValue(L, v.antiAliasing, "antiAliasing", lv, dict);
                DumpValue(L, v.enableRandomWrite, "enableRandomWrite", lv, dict);
                // The explicit type argument sends the RenderBuffer values to the generic
                // DumpValue<T> overload.
                DumpValue<RenderBuffer>(L, v.colorBuffer, "colorBuffer", lv, dict);
                DumpValue<RenderBuffer>(L, v.depthBuffer, "depthBuffer", lv, dict);
                // RenderTexture.active is static. When it is this texture, v is already in dict
                // and "active" holds "AlreadyExported"; another texture is dumped in full.
                DumpValue(L, RenderTexture.active, "active", lv, dict);
                DumpValue(L, RenderTexture.enabled, "enabled", lv, dict);
                // Attaches the filled texture table to the parent under name and pops it with the
                // key.
                LuaDLL.lua_rawset(L, -3);
            } while (false);
        }

    }
}
