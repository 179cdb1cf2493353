/*
 * Copies the readable state of a set of UI, font and effect objects into nested Lua tables on a
 * Lua stack, with one DumpValue overload per type. Each overload expects the destination table on
 * top of the stack. It pushes the key name and a fresh table, lets other DumpValue overloads fill
 * that table field by field, then stores it in the destination under name, so the stack height is
 * the same on return. All calls share the caller's dict, which records each object already visited
 * so that a repeated or cyclic reference becomes the string "AlreadyExported" instead of being
 * walked again. The lv argument counts nesting depth and is compared with LuaDump.max_dump_lv to
 * stop the walk on deep graphs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
	public partial class LuaDump
	{

		/// <summary>
		/// Writes a table of v's fields into the table on top of the stack under key name, and
		/// every overload below follows the same steps. Precondition: the stack top is a table,
		/// because each rawset reaches it at index -3 after a key and a value have been pushed
		/// above it.
		/// </summary>
		public static void DumpValue (IntPtr L, ECSkillGfx v, string name, int lv, Dictionary<object, bool> dict)
		{
			// A null v writes nothing, so the parent table has no entry at all for name rather
			// than a nil or a placeholder.
			if (v == null) {
				return;
			}
			bool dumped = false;
			// The object was already visited in this walk, so name gets the marker string instead.
			// After the two pushes the stack is [parent, name, marker], so -3 is the parent, and
			// rawset pops both, restoring the entry height.
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			// The object is recorded before the depth test. An object cut off by depth therefore
			// still counts as visited for the rest of the walk, and a later reference to it, even
			// at a shallower depth, yields the marker rather than a table.
			dict.Add (v, true);
			int index = 0;
			// With max_dump_lv at 3, a call at lv 3 still writes its table and passes lv 4 to its
			// fields, and any overload of this shape that receives 4 returns without writing
			// anything.
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			// The stack becomes [parent, name, table]. Each field call below treats the new table
			// as its destination because it is now on top, and each of those calls leaves the
			// stack as it found it.
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.FilePath, "FilePath", lv, dict);
			LuaDump.DumpValue (L, v.BornTime, "BornTime", lv, dict);
			LuaDump.DumpValue (L, v.RefBone, "RefBone", lv, dict);
			LuaDump.DumpValue (L, v.Pos, "Pos", lv, dict);
			LuaDump.DumpValue (L, v.Rot, "Rot", lv, dict);
			LuaDump.DumpValue (L, v.AsChild, "AsChild", lv, dict);
			LuaDump.DumpValue (L, v.SkillTargetPos, "SkillTargetPos", lv, dict);
			LuaDump.DumpValue (L, v.AnmScope, "AnmScope", lv, dict);
			LuaDump.DumpValue (L, v.IsScale, "IsScale", lv, dict);
			LuaDump.DumpValue (L, v.ToTargetRotation, "ToTargetRotation", lv, dict);
			// Pops name and the filled table into the parent at -3, returning the stack to its
			// height on entry.
			LuaDLL.lua_rawset (L, -3);
		}

		/// <summary>
		/// This follows the same steps as ECSkillGfx with a single copied field, so the resulting
		/// table holds only the alpha entry.
		/// </summary>
		public static void DumpValue (IntPtr L, AnimatedAlpha v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.alpha, "alpha", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, AnimatedColor v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.color, "color", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, SpringPosition v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// current is read from the SpringPosition class rather than from v, so every
			// SpringPosition dumped in a walk reports the same value here regardless of which
			// instance was passed.
			LuaDump.DumpValue (L, SpringPosition.current, "current", lv, dict);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			LuaDump.DumpValue (L, v.strength, "strength", lv, dict);
			LuaDump.DumpValue (L, v.worldSpace, "worldSpace", lv, dict);
			LuaDump.DumpValue (L, v.ignoreTimeScale, "ignoreTimeScale", lv, dict);
			LuaDump.DumpValue (L, v.updateScrollView, "updateScrollView", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, ActiveAnimation v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// This is another class-level value. Like the other fields it passes through the
			// shared dict, so if the walk already wrote it elsewhere it can appear here only as
			// the marker.
			LuaDump.DumpValue (L, ActiveAnimation.current, "current", lv, dict);
			LuaDump.DumpValue (L, v.isPlaying, "isPlaying", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, BMFont v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.isValid, "isValid", lv, dict);
			LuaDump.DumpValue (L, v.charSize, "charSize", lv, dict);
			LuaDump.DumpValue (L, v.baseOffset, "baseOffset", lv, dict);
			LuaDump.DumpValue (L, v.texWidth, "texWidth", lv, dict);
			LuaDump.DumpValue (L, v.texHeight, "texHeight", lv, dict);
			LuaDump.DumpValue (L, v.glyphCount, "glyphCount", lv, dict);
			LuaDump.DumpValue (L, v.spriteName, "spriteName", lv, dict);
			// The list goes under the literal key "v.glyphs", not "glyphs", so Lua code reading
			// the dump must use that exact string.
			LuaDLL.lua_pushstring (L, "v.glyphs");
			LuaDLL.lua_newtable (L);
			index = 0;
			// Glyphs are keyed by position as strings, so glyphs at positions 0, 1 and 2 get keys
			// "0", "1" and "2". A null glyph writes nothing but index still advances, which leaves
			// keys such as "0" and "2" with no "1". Because the keys are strings, Lua's ipairs
			// will not walk them.
			foreach (BMGlyph value in v.glyphs) {
				// Elements receive the same lv as the font's scalar fields, so the list wrapper
				// itself does not use up a depth level.
				LuaDump.DumpValue (L, value, string.Empty + index, lv, dict);
				index++;
			}
			// The first rawset closes the glyph list into the font table, and the second stores
			// the font table in the parent. Dropping or reordering either one leaves the stack
			// unbalanced for the caller.
			LuaDLL.lua_rawset (L, -3);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, BMGlyph v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.index, "index", lv, dict);
			LuaDump.DumpValue (L, v.x, "x", lv, dict);
			LuaDump.DumpValue (L, v.y, "y", lv, dict);
			LuaDump.DumpValue (L, v.width, "width", lv, dict);
			LuaDump.DumpValue (L, v.height, "height", lv, dict);
			LuaDump.DumpValue (L, v.offsetX, "offsetX", lv, dict);
			LuaDump.DumpValue (L, v.offsetY, "offsetY", lv, dict);
			LuaDump.DumpValue (L, v.advance, "advance", lv, dict);
			LuaDump.DumpValue (L, v.channel, "channel", lv, dict);
			// The list is stored under the literal key "v.kerning", with the ints copied in list
			// order under keys "0", "1" and so on, with no grouping or interpretation.
			LuaDLL.lua_pushstring (L, "v.kerning");
			LuaDLL.lua_newtable (L);
			index = 0;
			foreach (int value in v.kerning) {
				LuaDump.DumpValue (L, value, string.Empty + index, lv, dict);
				index++;
			}
			// This closes the kerning list into the glyph table before the glyph table itself is
			// stored, the same two-step close used for BMFont.
			LuaDLL.lua_rawset (L, -3);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, BMSymbol v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// There is no list field, so the table is built with a single name and table push and
			// closed by one rawset.
			LuaDump.DumpValue (L, v.sequence, "sequence", lv, dict);
			LuaDump.DumpValue (L, v.spriteName, "spriteName", lv, dict);
			LuaDump.DumpValue (L, v.length, "length", lv, dict);
			LuaDump.DumpValue (L, v.offsetX, "offsetX", lv, dict);
			LuaDump.DumpValue (L, v.offsetY, "offsetY", lv, dict);
			LuaDump.DumpValue (L, v.width, "width", lv, dict);
			LuaDump.DumpValue (L, v.height, "height", lv, dict);
			LuaDump.DumpValue (L, v.advance, "advance", lv, dict);
			LuaDump.DumpValue (L, v.uvRect, "uvRect", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, PropertyBinding v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// source and target each pass through the shared dict. If both refer to one object and
			// reach an overload of this shape, the second is written as the marker.
			LuaDump.DumpValue (L, v.source, "source", lv, dict);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			// Enums are cast to int, so Lua sees their numeric values rather than names, and
			// mapping them back needs the enum's numeric assignments.
			LuaDump.DumpValue (L, (int)v.direction, "direction", lv, dict);
			LuaDump.DumpValue (L, (int)v.update, "update", lv, dict);
			LuaDump.DumpValue (L, v.editMode, "editMode", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, PropertyReference v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			LuaDump.DumpValue (L, v.name, "name", lv, dict);
			LuaDump.DumpValue (L, v.isValid, "isValid", lv, dict);
			LuaDump.DumpValue (L, v.isEnabled, "isEnabled", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		/// <summary>
		/// LineRenderer is a UnityEngine component whose == operator also treats a destroyed object
		/// as null, so a destroyed renderer is skipped the same way a missing one is.
		/// </summary>
		public static void DumpValue (IntPtr L, LineRenderer v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.useWorldSpace, "useWorldSpace", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, RealTime v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// time and deltaTime are static, so v only serves the null and visited checks. A
			// second RealTime instance in the same walk produces a second table holding the same
			// two values.
			LuaDump.DumpValue (L, RealTime.time, "time", lv, dict);
			LuaDump.DumpValue (L, RealTime.deltaTime, "deltaTime", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, SpringPanel v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// As with SpringPosition, current is taken from the class, not from v, so every
			// SpringPanel table in one walk shows the same entry under this key.
			LuaDump.DumpValue (L, SpringPanel.current, "current", lv, dict);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			LuaDump.DumpValue (L, v.strength, "strength", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIRect v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// cachedGameObject, cachedTransform, parent and root all go through the shared dict.
			// An object reached again through parent or root is therefore written as the marker
			// once an overload of this shape has seen it.
			LuaDump.DumpValue (L, v.cachedGameObject, "cachedGameObject", lv, dict);
			LuaDump.DumpValue (L, v.cachedTransform, "cachedTransform", lv, dict);
			LuaDump.DumpValue (L, v.anchorCamera, "anchorCamera", lv, dict);
			LuaDump.DumpValue (L, v.isFullyAnchored, "isFullyAnchored", lv, dict);
			LuaDump.DumpValue (L, v.isAnchoredHorizontally, "isAnchoredHorizontally", lv, dict);
			LuaDump.DumpValue (L, v.isAnchoredVertically, "isAnchoredVertically", lv, dict);
			LuaDump.DumpValue (L, v.canBeAnchored, "canBeAnchored", lv, dict);
			LuaDump.DumpValue (L, v.parent, "parent", lv, dict);
			LuaDump.DumpValue (L, v.root, "root", lv, dict);
			LuaDump.DumpValue (L, v.isAnchored, "isAnchored", lv, dict);
			LuaDump.DumpValue (L, v.alpha, "alpha", lv, dict);
			// The two corner arrays use the literal keys "v.localCorners" and "v.worldCorners",
			// and each Vector3 is keyed by its array position as a string, starting at "0".
			LuaDLL.lua_pushstring (L, "v.localCorners");
			LuaDLL.lua_newtable (L);
			index = 0;
			foreach (Vector3 vector in v.localCorners) {
				LuaDump.DumpValue (L, vector, string.Empty + index, lv, dict);
				index++;
			}
			// The local corner list must be closed into the rect table before the world corner
			// list is pushed. Otherwise the world corners would be nested inside the local list.
			LuaDLL.lua_rawset (L, -3);
			LuaDLL.lua_pushstring (L, "v.worldCorners");
			LuaDLL.lua_newtable (L);
			index = 0;
			foreach (Vector3 worldCorner in v.worldCorners) {
				LuaDump.DumpValue (L, worldCorner, string.Empty + index, lv, dict);
				index++;
			}
			LuaDLL.lua_rawset (L, -3);
			// The explicit type argument routes each anchor through the generic DumpValue<T>
			// overload rather than through any overload chosen by the argument's type.
			LuaDump.DumpValue<UIRect.AnchorPoint> (L, v.leftAnchor, "leftAnchor", lv, dict);
			LuaDump.DumpValue<UIRect.AnchorPoint> (L, v.rightAnchor, "rightAnchor", lv, dict);
			LuaDump.DumpValue<UIRect.AnchorPoint> (L, v.bottomAnchor, "bottomAnchor", lv, dict);
			LuaDump.DumpValue<UIRect.AnchorPoint> (L, v.topAnchor, "topAnchor", lv, dict);
			// updateAnchors is an enum stored as its int value, matching how the other enums in
			// this file are written.
			LuaDump.DumpValue (L, (int)v.updateAnchors, "updateAnchors", lv, dict);
			LuaDump.DumpValue (L, v.finalAlpha, "finalAlpha", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UISnapshotPoint v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.isOrthographic, "isOrthographic", lv, dict);
			LuaDump.DumpValue (L, v.nearClip, "nearClip", lv, dict);
			LuaDump.DumpValue (L, v.farClip, "farClip", lv, dict);
			LuaDump.DumpValue (L, v.fieldOfView, "fieldOfView", lv, dict);
			LuaDump.DumpValue (L, v.orthoSize, "orthoSize", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButton v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.isEnabled, "isEnabled", lv, dict);
			LuaDump.DumpValue (L, v.normalSprite, "normalSprite", lv, dict);
			// The Sprite fields use the generic overload through the explicit type argument. The
			// other sprite fields around them go to whatever overload matches their declared type.
			LuaDump.DumpValue<Sprite> (L, v.normalSprite2D, "normalSprite2D", lv, dict);
			LuaDump.DumpValue (L, v.donotSetSprite, "donotSetSprite", lv, dict);
			LuaDump.DumpValue (L, UIButton.current, "current", lv, dict);
			LuaDump.DumpValue (L, v.dragHighlight, "dragHighlight", lv, dict);
			LuaDump.DumpValue (L, v.hoverSprite, "hoverSprite", lv, dict);
			LuaDump.DumpValue (L, v.pressedSprite, "pressedSprite", lv, dict);
			LuaDump.DumpValue (L, v.disabledSprite, "disabledSprite", lv, dict);
			LuaDump.DumpValue<Sprite> (L, v.hoverSprite2D, "hoverSprite2D", lv, dict);
			LuaDump.DumpValue<Sprite> (L, v.pressedSprite2D, "pressedSprite2D", lv, dict);
			LuaDump.DumpValue<Sprite> (L, v.disabledSprite2D, "disabledSprite2D", lv, dict);
			LuaDump.DumpValue (L, v.pixelSnap, "pixelSnap", lv, dict);
			// onClick is written under the literal key "v.onClick", with each delegate keyed by
			// its list position and dumped through the generic overload at the button's lv.
			LuaDLL.lua_pushstring (L, "v.onClick");
			LuaDLL.lua_newtable (L);
			index = 0;
			foreach (EventDelegate value in v.onClick) {
				LuaDump.DumpValue<EventDelegate> (L, value, string.Empty + index, lv, dict);
				index++;
			}
			LuaDLL.lua_rawset (L, -3);
			// Two rawsets close the delegate list into the button table and then the button table
			// into the parent.
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonActivate v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			// Unlike UIButtonColor.state, this state is passed without an int cast, so the
			// overload that matches its declared type decides how it is written.
			LuaDump.DumpValue (L, v.state, "state", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonColor v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// state is cast to int, so the table holds a number for the button state.
			LuaDump.DumpValue (L, (int)v.state, "state", lv, dict);
			LuaDump.DumpValue (L, v.defaultColor, "defaultColor", lv, dict);
			LuaDump.DumpValue (L, v.isEnabled, "isEnabled", lv, dict);
			LuaDump.DumpValue (L, v.tweenTarget, "tweenTarget", lv, dict);
			LuaDump.DumpValue (L, v.hover, "hover", lv, dict);
			LuaDump.DumpValue (L, v.pressed, "pressed", lv, dict);
			LuaDump.DumpValue (L, v.disabledColor, "disabledColor", lv, dict);
			LuaDump.DumpValue (L, v.duration, "duration", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonColorExt v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.defaultColor, "defaultColor", lv, dict);
			// The target list is written between defaultColor and hover. Key order does not matter
			// in a Lua table, but the list must be closed by its own rawset before hover is
			// pushed, or hover would land inside the list table.
			LuaDLL.lua_pushstring (L, "v.tweenTargets");
			LuaDLL.lua_newtable (L);
			index = 0;
			// Each target GameObject is keyed "0", "1" and so on in list order and shares the
			// dict, so one object that appears twice in the list can be walked only once.
			foreach (GameObject value in v.tweenTargets) {
				LuaDump.DumpValue (L, value, string.Empty + index, lv, dict);
				index++;
			}
			LuaDLL.lua_rawset (L, -3);
			LuaDump.DumpValue (L, v.hover, "hover", lv, dict);
			LuaDump.DumpValue (L, v.pressed, "pressed", lv, dict);
			LuaDump.DumpValue (L, v.duration, "duration", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonMessage v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.target, "target", lv, dict);
			LuaDump.DumpValue (L, v.functionName, "functionName", lv, dict);
			// trigger is an enum stored as its int value.
			LuaDump.DumpValue (L, (int)v.trigger, "trigger", lv, dict);
			LuaDump.DumpValue (L, v.includeChildren, "includeChildren", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonOffset v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.tweenTarget, "tweenTarget", lv, dict);
			LuaDump.DumpValue (L, v.hover, "hover", lv, dict);
			LuaDump.DumpValue (L, v.pressed, "pressed", lv, dict);
			LuaDump.DumpValue (L, v.duration, "duration", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		/// <summary>
		/// This produces the same four keys as UIButtonOffset, so the table alone does not show
		/// which of the two components it came from.
		/// </summary>
		public static void DumpValue (IntPtr L, UIButtonRotation v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			LuaDump.DumpValue (L, v.tweenTarget, "tweenTarget", lv, dict);
			LuaDump.DumpValue (L, v.hover, "hover", lv, dict);
			LuaDump.DumpValue (L, v.pressed, "pressed", lv, dict);
			LuaDump.DumpValue (L, v.duration, "duration", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIButtonScale v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// UIButtonScale yields those same four keys again. The name passed by the caller is
			// the only thing that identifies the source component.
			LuaDump.DumpValue (L, v.tweenTarget, "tweenTarget", lv, dict);
			LuaDump.DumpValue (L, v.hover, "hover", lv, dict);
			LuaDump.DumpValue (L, v.pressed, "pressed", lv, dict);
			LuaDump.DumpValue (L, v.duration, "duration", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UICenterOnChild v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// centeredObject goes through the shared dict like any other field, so it can show as
			// the marker if the walk already wrote that object.
			LuaDump.DumpValue (L, v.centeredObject, "centeredObject", lv, dict);
			LuaDump.DumpValue (L, v.springStrength, "springStrength", lv, dict);
			LuaDump.DumpValue (L, v.nextPageThreshold, "nextPageThreshold", lv, dict);
			LuaDump.DumpValue (L, v.enableAutoRecenter, "enableAutoRecenter", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UICenterOnClick v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// No fields are copied, so the result is an empty table, yet v is still recorded in
			// dict and the depth check still applies. A Lua reader can tell an existing component
			// (an empty table) from a null one (no key at all).
			LuaDLL.lua_rawset (L, -3);
		}

		public static void DumpValue (IntPtr L, UIDragCamera v, string name, int lv, Dictionary<object, bool> dict)
		{
			if (v == null) {
				return;
			}
			bool dumped = false;
			if (dict.TryGetValue (v, out dumped)) {
				LuaDLL.lua_pushstring (L, name);
				LuaDLL.lua_pushstring (L, "AlreadyExported");
				LuaDLL.lua_rawset (L, -3);
				return;
			}
			dict.Add (v, true);
			int index = 0;
			if (lv > LuaDump.max_dump_lv) {
				return;
			}
			lv++;
			LuaDLL.lua_pushstring (L, name);
			LuaDLL.lua_newtable (L);
			// The single field draggableCamera is passed at the incremented lv, so whatever it
			// refers to is cut off by the depth limit one level sooner than the drag camera
			// itself.
			LuaDump.DumpValue (L, v.draggableCamera, "draggableCamera", lv, dict);
			LuaDLL.lua_rawset (L, -3);
		}
	}
}
