/*
 * Copies selected properties of NGUI widgets, Unity renderers, lights, physics bodies, render
 * settings and a few other component types into nested Lua tables, one DumpValue overload per
 * type. Each overload expects the parent Lua table on top of the stack, pushes its name as the
 * key, builds a child table, fills it by calling the overload that matches each property's static
 * type, and stores the child in the parent with lua_rawset. A shared dictionary records every
 * reference object already written, so one reached a second time becomes the string
 * "AlreadyExported" instead of a second copy, and reference cycles end there. The lv argument
 * rises by one per level, and any overload here returns without writing once lv passes
 * max_dump_lv.
 */
using System;
using UnityEngine;
using System.Collections.Generic;	
namespace LuaInterface
{
    public partial class LuaDump
    {
        /// <summary>
        /// Writes a UIInput under name in the table on top of the Lua stack; its child table is
        /// filled through the other overloads and ends with the stack at the height it had on
        /// entry.
        /// </summary>
        public static void DumpValue(IntPtr L, UIInput v, string name, int lv, Dictionary<object, bool> dict)
        {
            // A null input writes no key at all, so the parent table simply has no entry under
            // this name.
            if(v == null) {
                return;
            }
            bool rec = false;
            // The object was already written somewhere in this dump: the marker string goes into
            // the parent table, which is still at -1 here, so key and value sit at -2 and -1 and
            // the parent is at -3.
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            // The object is recorded before the depth test, so one that is cut off by the level
            // limit still counts as written, and a later visit writes the marker even though no
            // table for it exists.
            dict.Add(v, true);
            int i = 0;
            // If lv is 3 and max_dump_lv is 3, this table is still written and its children get lv
            // 4, so every child overload that tests the level returns at once.
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            // Key first, then the new table; every nested call below pushes its own key and value
            // on top and uses rawset at -3, which is this new table.
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // These two are static members, so every UIInput table carries them; when v is itself
            // the current or selected input, the dictionary already holds it and the entry becomes
            // the marker.
            DumpValue(L, UIInput.current, "current", lv, dict);
            DumpValue(L, UIInput.selection, "selection", lv, dict);
            DumpValue(L, v.label, "label", lv, dict);
            // Enum values are cast to int so they go through the integer overload and reach Lua as
            // plain numbers.
            DumpValue(L, (int)v.inputType, "inputType", lv, dict);
            DumpValue(L, (int)v.keyboardType, "keyboardType", lv, dict);
            DumpValue(L, v.hideInput, "hideInput", lv, dict);
            DumpValue(L, (int)v.validation, "validation", lv, dict);
            DumpValue(L, v.characterLimit, "characterLimit", lv, dict);
            DumpValue(L, v.savedAs, "savedAs", lv, dict);
            DumpValue(L, v.activeTextColor, "activeTextColor", lv, dict);
            DumpValue(L, v.caretColor, "caretColor", lv, dict);
            DumpValue(L, v.selectionColor, "selectionColor", lv, dict);
            DumpValue(L, v.defaultText, "defaultText", lv, dict);
            DumpValue(L, v.inputShouldBeHidden, "inputShouldBeHidden", lv, dict);
            DumpValue(L, v.value, "value", lv, dict);
            DumpValue(L, v.selected, "selected", lv, dict);
            DumpValue(L, v.isSelected, "isSelected", lv, dict);
            DumpValue(L, v.cursorPosition, "cursorPosition", lv, dict);
            DumpValue(L, v.selectionStart, "selectionStart", lv, dict);
            DumpValue(L, v.selectionEnd, "selectionEnd", lv, dict);
            DumpValue(L, v.caret, "caret", lv, dict);
            // The parent is now at -3 with name at -2 and the finished table at -1; rawset stores
            // it and pops both, leaving the stack as it was on entry.
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes an ID_FILTER as an empty table; no properties are copied, but the object is still
        /// recorded so later visits get the marker.
        /// </summary>
        public static void DumpValue(IntPtr L, ID_FILTER v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Same shape as the ID_FILTER overload: an empty table under name, with the object
        /// recorded in the dictionary.
        /// </summary>
        public static void DumpValue(IntPtr L, GUIMsgHandler v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a UIFollowTarget with its target and both cameras, each handled by the overload
        /// for its own static type.
        /// </summary>
        public static void DumpValue(IntPtr L, UIFollowTarget v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.target, "target", lv, dict);
            DumpValue(L, v.gameCamera, "gameCamera", lv, dict);
            DumpValue(L, v.uiCamera, "uiCamera", lv, dict);
            DumpValue(L, v.disableIfInvisible, "disableIfInvisible", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Color is a struct, so there is no null test and no dictionary entry; each call builds a
        /// fresh table and only the level test ends the recursion.
        /// </summary>
        public static void DumpValue(IntPtr L, Color v, string name, int lv, Dictionary<object, bool> dict)
        {
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Each of the eleven constants is itself a Color and so repeats these eleven entries
            // one level deeper, so the number of tables grows by a factor of eleven per level
            // until lv passes max_dump_lv.
            DumpValue(L, Color.black, "black", lv, dict);
            DumpValue(L, Color.blue, "blue", lv, dict);
            DumpValue(L, Color.clear, "clear", lv, dict);
            DumpValue(L, Color.cyan, "cyan", lv, dict);
            DumpValue(L, Color.gray, "gray", lv, dict);
            DumpValue(L, Color.green, "green", lv, dict);
            DumpValue(L, Color.grey, "grey", lv, dict);
            DumpValue(L, Color.magenta, "magenta", lv, dict);
            DumpValue(L, Color.red, "red", lv, dict);
            DumpValue(L, Color.white, "white", lv, dict);
            DumpValue(L, Color.yellow, "yellow", lv, dict);
            // The components and the derived gamma, grayscale and linear values come from the
            // instance, so the constants above are the same for every color while these differ.
            DumpValue(L, v.a, "a", lv, dict);
            DumpValue(L, v.r, "r", lv, dict);
            DumpValue(L, v.g, "g", lv, dict);
            DumpValue(L, v.b, "b", lv, dict);
            DumpValue(L, v.gamma, "gamma", lv, dict);
            DumpValue(L, v.grayscale, "grayscale", lv, dict);
            DumpValue(L, v.linear, "linear", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes the global render settings; the instance is used only for the null and dictionary
        /// checks, since every value read below is a static property.
        /// </summary>
        public static void DumpValue(IntPtr L, RenderSettings v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, RenderSettings.ambientLight, "ambientLight", lv, dict);
            DumpValue(L, RenderSettings.flareFadeSpeed, "flareFadeSpeed", lv, dict);
            DumpValue(L, RenderSettings.flareStrength, "flareStrength", lv, dict);
            DumpValue(L, RenderSettings.fog, "fog", lv, dict);
            DumpValue(L, RenderSettings.fogColor, "fogColor", lv, dict);
            DumpValue(L, RenderSettings.fogDensity, "fogDensity", lv, dict);
            DumpValue(L, RenderSettings.fogEndDistance, "fogEndDistance", lv, dict);
            // The fog mode enum is written as its integer value.
            DumpValue(L, (int)RenderSettings.fogMode, "fogMode", lv, dict);
            DumpValue(L, RenderSettings.fogStartDistance, "fogStartDistance", lv, dict);
            DumpValue(L, RenderSettings.haloStrength, "haloStrength", lv, dict);
            DumpValue(L, RenderSettings.skybox, "skybox", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a Light with its type, color, shadow settings, range and culling mask.
        /// </summary>
        public static void DumpValue(IntPtr L, Light v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // The light type and shadow mode are enums and are stored as integers.
            DumpValue(L, (int)v.type, "type", lv, dict);
            DumpValue(L, v.color, "color", lv, dict);
            DumpValue(L, v.intensity, "intensity", lv, dict);
            DumpValue(L, (int)v.shadows, "shadows", lv, dict);
            DumpValue(L, v.shadowStrength, "shadowStrength", lv, dict);
            DumpValue(L, v.shadowBias, "shadowBias", lv, dict);
            // The culling mask is an int bit mask and is written as one number, not split into
            // layers.
            DumpValue(L, v.cullingMask, "cullingMask", lv, dict);
            DumpValue(L, v.range, "range", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a Rigidbody's motion, mass, constraint and sleep properties.
        /// </summary>
        public static void DumpValue(IntPtr L, Rigidbody v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Vector and quaternion values such as velocity and rotation are structs, so they are
            // never looked up in the dictionary and each is written as its own table.
            DumpValue(L, v.velocity, "velocity", lv, dict);
            DumpValue(L, v.angularVelocity, "angularVelocity", lv, dict);
            DumpValue(L, v.drag, "drag", lv, dict);
            DumpValue(L, v.angularDrag, "angularDrag", lv, dict);
            DumpValue(L, v.mass, "mass", lv, dict);
            DumpValue(L, v.useGravity, "useGravity", lv, dict);
            DumpValue(L, v.isKinematic, "isKinematic", lv, dict);
            DumpValue(L, v.freezeRotation, "freezeRotation", lv, dict);
            // RigidbodyConstraints is a flags enum, so several frozen axes combine into one
            // integer here.
            DumpValue(L, (int)v.constraints, "constraints", lv, dict);
            DumpValue(L, (int)v.collisionDetectionMode, "collisionDetectionMode", lv, dict);
            DumpValue(L, v.centerOfMass, "centerOfMass", lv, dict);
            DumpValue(L, v.worldCenterOfMass, "worldCenterOfMass", lv, dict);
            DumpValue(L, v.inertiaTensorRotation, "inertiaTensorRotation", lv, dict);
            DumpValue(L, v.inertiaTensor, "inertiaTensor", lv, dict);
            DumpValue(L, v.detectCollisions, "detectCollisions", lv, dict);
            DumpValue(L, v.useConeFriction, "useConeFriction", lv, dict);
            DumpValue(L, v.position, "position", lv, dict);
            DumpValue(L, v.rotation, "rotation", lv, dict);
            DumpValue(L, (int)v.interpolation, "interpolation", lv, dict);
            DumpValue(L, v.solverIterationCount, "solverIterationCount", lv, dict);
            DumpValue(L, v.sleepVelocity, "sleepVelocity", lv, dict);
            DumpValue(L, v.sleepAngularVelocity, "sleepAngularVelocity", lv, dict);
            DumpValue(L, v.maxAngularVelocity, "maxAngularVelocity", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a UIRoot's scaling settings and the computed active height and pixel size
        /// adjustment.
        /// </summary>
        public static void DumpValue(IntPtr L, UIRoot v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, (int)v.scalingStyle, "scalingStyle", lv, dict);
            DumpValue(L, v.manualHeight, "manualHeight", lv, dict);
            DumpValue(L, v.minimumHeight, "minimumHeight", lv, dict);
            DumpValue(L, v.maximumHeight, "maximumHeight", lv, dict);
            DumpValue(L, v.adjustByDPI, "adjustByDPI", lv, dict);
            DumpValue(L, v.shrinkPortraitUI, "shrinkPortraitUI", lv, dict);
            DumpValue(L, v.activeHeight, "activeHeight", lv, dict);
            DumpValue(L, v.pixelSizeAdjustment, "pixelSizeAdjustment", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes only the properties read from UIBasicSprite; since C# picks the overload by
        /// static type, a caller holding a UISprite reference reaches the UISprite overload instead
        /// and these values are not written there.
        /// </summary>
        public static void DumpValue(IntPtr L, UIBasicSprite v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Sprite type, flip, fill direction and the five advanced fill types are enums stored
            // as integers.
            DumpValue(L, (int)v.type, "type", lv, dict);
            DumpValue(L, (int)v.flip, "flip", lv, dict);
            DumpValue(L, (int)v.fillDirection, "fillDirection", lv, dict);
            DumpValue(L, v.fillAmount, "fillAmount", lv, dict);
            DumpValue(L, v.minWidth, "minWidth", lv, dict);
            DumpValue(L, v.minHeight, "minHeight", lv, dict);
            DumpValue(L, v.invert, "invert", lv, dict);
            DumpValue(L, v.hasBorder, "hasBorder", lv, dict);
            DumpValue(L, v.premultipliedAlpha, "premultipliedAlpha", lv, dict);
            DumpValue(L, v.pixelSize, "pixelSize", lv, dict);
            DumpValue(L, (int)v.centerType, "centerType", lv, dict);
            DumpValue(L, (int)v.leftType, "leftType", lv, dict);
            DumpValue(L, (int)v.rightType, "rightType", lv, dict);
            DumpValue(L, (int)v.bottomType, "bottomType", lv, dict);
            DumpValue(L, (int)v.topType, "topType", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a UISprite with its material, atlas, sprite name, border and custom UV scale and
        /// offset values.
        /// </summary>
        public static void DumpValue(IntPtr L, UISprite v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.material, "material", lv, dict);
            DumpValue(L, v.atlas, "atlas", lv, dict);
            DumpValue(L, v.spriteName, "spriteName", lv, dict);
            DumpValue(L, v.isValid, "isValid", lv, dict);
            DumpValue(L, v.border, "border", lv, dict);
            DumpValue(L, v.pixelSize, "pixelSize", lv, dict);
            DumpValue(L, v.minWidth, "minWidth", lv, dict);
            DumpValue(L, v.minHeight, "minHeight", lv, dict);
            DumpValue(L, v.drawingDimensions, "drawingDimensions", lv, dict);
            DumpValue(L, v.premultipliedAlpha, "premultipliedAlpha", lv, dict);
            DumpValue(L, v.isCustomUV, "isCustomUV", lv, dict);
            DumpValue(L, v.customUScale, "customUScale", lv, dict);
            DumpValue(L, v.customVScale, "customVScale", lv, dict);
            DumpValue(L, v.customUOffset, "customUOffset", lv, dict);
            DumpValue(L, v.customVOffset, "customVOffset", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a UILabel with its font references, text, colors, layout and typewriter values,
        /// plus the label's corner lists.
        /// </summary>
        public static void DumpValue(IntPtr L, UILabel v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.isAnchoredHorizontally, "isAnchoredHorizontally", lv, dict);
            DumpValue(L, v.isAnchoredVertically, "isAnchoredVertically", lv, dict);
            DumpValue(L, v.material, "material", lv, dict);
            DumpValue(L, v.font, "font", lv, dict);
            // bitmapFont, trueTypeFont and ambigiousFont each go through the overload for their
            // own type; if two of them return the same object, only the first gets a full table
            // and the others get the marker.
            DumpValue(L, v.bitmapFont, "bitmapFont", lv, dict);
            DumpValue(L, v.trueTypeFont, "trueTypeFont", lv, dict);
            DumpValue(L, v.ambigiousFont, "ambigiousFont", lv, dict);
            DumpValue(L, v.text, "text", lv, dict);
            DumpValue(L, v.textColor, "textColor", lv, dict);
            DumpValue(L, v.defaultFontSize, "defaultFontSize", lv, dict);
            DumpValue(L, v.fontSize, "fontSize", lv, dict);
            DumpValue(L, (int)v.fontStyle, "fontStyle", lv, dict);
            DumpValue(L, (int)v.alignment, "alignment", lv, dict);
            DumpValue(L, v.applyGradient, "applyGradient", lv, dict);
            DumpValue(L, v.gradientTop, "gradientTop", lv, dict);
            DumpValue(L, v.gradientBottom, "gradientBottom", lv, dict);
            DumpValue(L, v.spacingX, "spacingX", lv, dict);
            DumpValue(L, v.spacingY, "spacingY", lv, dict);
            DumpValue(L, v.supportEncoding, "supportEncoding", lv, dict);
            DumpValue(L, (int)v.symbolStyle, "symbolStyle", lv, dict);
            DumpValue(L, (int)v.overflowMethod, "overflowMethod", lv, dict);
            DumpValue(L, v.lineWidth, "lineWidth", lv, dict);
            DumpValue(L, v.lineHeight, "lineHeight", lv, dict);
            DumpValue(L, v.multiLine, "multiLine", lv, dict);
            // The key is the literal string "v.localCorners", prefix included, and it holds a
            // table of corner vectors.
            LuaDLL.lua_pushstring(L, "v.localCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach(Vector3 e in v.localCorners) {
                // Concatenating with an empty string makes the keys the strings "0", "1" and so
                // on, so Lua code must index them as strings, not as array positions.
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            // World corners are written the same way under the literal key "v.worldCorners".
            LuaDLL.lua_pushstring(L, "v.worldCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach(Vector3 e in v.worldCorners) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, v.drawingDimensions, "drawingDimensions", lv, dict);
            DumpValue(L, v.maxLineCount, "maxLineCount", lv, dict);
            DumpValue(L, (int)v.effectStyle, "effectStyle", lv, dict);
            DumpValue(L, v.effectColor, "effectColor", lv, dict);
            DumpValue(L, v.effectDistance, "effectDistance", lv, dict);
            DumpValue(L, v.shrinkToFit, "shrinkToFit", lv, dict);
            DumpValue(L, v.processedText, "processedText", lv, dict);
            DumpValue(L, v.printedSize, "printedSize", lv, dict);
            DumpValue(L, v.localSize, "localSize", lv, dict);
            DumpValue(L, v.typewriterMode, "typewriterMode", lv, dict);
            DumpValue(L, v.typewriterActive, "typewriterActive", lv, dict);
            DumpValue(L, v.typewriterSpeed, "typewriterSpeed", lv, dict);
            // keepCrispWhenShrunk is an enum and goes out as an integer.
            DumpValue(L, (int)v.keepCrispWhenShrunk, "keepCrispWhenShrunk", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a UIPanel with its render queue, clipping, size and depth values, its corners,
        /// its parent panel and its root.
        /// </summary>
        public static void DumpValue(IntPtr L, UIPanel v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.showInPanelTool, "showInPanelTool", lv, dict);
            DumpValue(L, v.generateNormals, "generateNormals", lv, dict);
            DumpValue(L, v.widgetsAreStatic, "widgetsAreStatic", lv, dict);
            DumpValue(L, v.cullWhileDragging, "cullWhileDragging", lv, dict);
            DumpValue(L, v.alwaysOnScreen, "alwaysOnScreen", lv, dict);
            DumpValue(L, v.anchorOffset, "anchorOffset", lv, dict);
            DumpValue(L, (int)v.renderQueue, "renderQueue", lv, dict);
            DumpValue(L, v.startingRenderQueue, "startingRenderQueue", lv, dict);
            // nextUnusedDepth is static, so the same value appears in every panel table written
            // during the dump.
            DumpValue(L, UIPanel.nextUnusedDepth, "nextUnusedDepth", lv, dict);
            DumpValue(L, v.canBeAnchored, "canBeAnchored", lv, dict);
            DumpValue(L, v.alpha, "alpha", lv, dict);
            DumpValue(L, v.depth, "depth", lv, dict);
            DumpValue(L, v.sortingOrder, "sortingOrder", lv, dict);
            DumpValue(L, v.width, "width", lv, dict);
            DumpValue(L, v.height, "height", lv, dict);
            DumpValue(L, v.halfPixelOffset, "halfPixelOffset", lv, dict);
            DumpValue(L, v.usedForUI, "usedForUI", lv, dict);
            DumpValue(L, v.drawCallOffset, "drawCallOffset", lv, dict);
            DumpValue(L, (int)v.clipping, "clipping", lv, dict);
            // The parent panel is written through this same overload; panels above it form a chain
            // that ends at a null parent, the level limit, or a panel already in the dictionary.
            DumpValue(L, v.parentPanel, "parentPanel", lv, dict);
            DumpValue(L, v.clipCount, "clipCount", lv, dict);
            DumpValue(L, v.hasClipping, "hasClipping", lv, dict);
            DumpValue(L, v.hasCumulativeClipping, "hasCumulativeClipping", lv, dict);
            DumpValue(L, v.clipOffset, "clipOffset", lv, dict);
            DumpValue(L, v.baseClipRegion, "baseClipRegion", lv, dict);
            DumpValue(L, v.finalClipRegion, "finalClipRegion", lv, dict);
            DumpValue(L, v.clipSoftness, "clipSoftness", lv, dict);
            // Corners use the same literal keys and string index keys as in the label overload.
            LuaDLL.lua_pushstring(L, "v.localCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach(Vector3 e in v.localCorners) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            LuaDLL.lua_pushstring(L, "v.worldCorners");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach(Vector3 e in v.worldCorners) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            // The root goes through the UIRoot overload; if several panels share one root, only
            // the first one written holds its table.
            DumpValue(L, v.root, "root", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes an FxOne with its Stable, id, shaderParam and ResName members.
        /// </summary>
        public static void DumpValue(IntPtr L, FxOne v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.Stable, "Stable", lv, dict);
            DumpValue(L, v.id, "id", lv, dict);
            DumpValue(L, v.shaderParam, "shaderParam", lv, dict);
            DumpValue(L, v.ResName, "ResName", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a Renderer with its bounds, lighting, sorting and matrix values and its material
        /// lists.
        /// </summary>
        public static void DumpValue(IntPtr L, Renderer v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            DumpValue(L, v.bounds, "bounds", lv, dict);
            DumpValue(L, v.castShadows, "castShadows", lv, dict);
            DumpValue(L, v.enabled, "enabled", lv, dict);
            DumpValue(L, v.isPartOfStaticBatch, "isPartOfStaticBatch", lv, dict);
            DumpValue(L, v.isVisible, "isVisible", lv, dict);
            DumpValue(L, v.lightmapIndex, "lightmapIndex", lv, dict);
            DumpValue(L, v.lightmapTilingOffset, "lightmapTilingOffset", lv, dict);
            DumpValue(L, v.lightProbeAnchor, "lightProbeAnchor", lv, dict);
            // The two matrices are structs, so they are written in full every time and never
            // become markers.
            DumpValue(L, v.localToWorldMatrix, "localToWorldMatrix", lv, dict);
            // The key "material" is filled from sharedMaterial, so the entry written here is the
            // renderer's shared material.
            DumpValue(L, v.sharedMaterial, "material", lv, dict);
            LuaDLL.lua_pushstring(L, "v.materials");
            LuaDLL.lua_newtable(L);
            i = 0;
            // The materials list is read through the renderer's sharedMaterials property. Each element
            // goes through its own overload, so a material already copied becomes the marker.
            foreach(Material e in v.sharedMaterials) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, v.receiveShadows, "receiveShadows", lv, dict);
            // The same object was passed for "material" above, so this entry is the marker
            // whenever that material was not null.
            DumpValue(L, v.sharedMaterial, "sharedMaterial", lv, dict);
            LuaDLL.lua_pushstring(L, "v.sharedMaterials");
            LuaDLL.lua_newtable(L);
            i = 0;
            // This loop walks the same list a second time, so every non-null material here becomes
            // the marker, leaving the full copies under "v.materials".
            foreach(Material e in v.sharedMaterials) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, v.sortingLayerID, "sortingLayerID", lv, dict);
            DumpValue(L, v.sortingLayerName, "sortingLayerName", lv, dict);
            DumpValue(L, v.sortingOrder, "sortingOrder", lv, dict);
            DumpValue(L, v.useLightProbes, "useLightProbes", lv, dict);
            DumpValue(L, v.worldToLocalMatrix, "worldToLocalMatrix", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes only the properties read from SkinnedMeshRenderer; bounds, materials and the
        /// other Renderer values are not included because the Renderer overload is not called here.
        /// </summary>
        public static void DumpValue(IntPtr L, SkinnedMeshRenderer v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            // Bones go into a table keyed by string indices; a bone Transform already written
            // elsewhere in the dump becomes the marker.
            LuaDLL.lua_pushstring(L, "v.bones");
            LuaDLL.lua_newtable(L);
            i = 0;
            foreach(Transform e in v.bones) {
                DumpValue(L, e, string.Empty + i, lv, dict);
                i++;
            }
            LuaDLL.lua_rawset(L, -3);
            DumpValue(L, v.localBounds, "localBounds", lv, dict);
            // The quality setting is an enum stored as an integer.
            DumpValue(L, (int)v.quality, "quality", lv, dict);
            DumpValue(L, v.sharedMesh, "sharedMesh", lv, dict);
            DumpValue(L, v.updateWhenOffscreen, "updateWhenOffscreen", lv, dict);
            LuaDLL.lua_rawset(L, -3);
        }

        /// <summary>
        /// Writes a MeshRenderer as an empty table; none of its Renderer properties are copied, but
        /// the object is recorded in the dictionary.
        /// </summary>
        public static void DumpValue(IntPtr L, MeshRenderer v, string name, int lv, Dictionary<object, bool> dict)
        {
            if(v == null) {
                return;
            }
            bool rec = false;
            if(dict.TryGetValue(v, out rec)) {
                LuaDLL.lua_pushstring(L, name);
                LuaDLL.lua_pushstring(L, "AlreadyExported");
                LuaDLL.lua_rawset(L, -3);
                return;
            }
            dict.Add(v, true);
            int i = 0;
            if(lv > max_dump_lv) {
                return;
            }
            lv++;
            LuaDLL.lua_pushstring(L, name);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_rawset(L, -3);
        }
    }
}
