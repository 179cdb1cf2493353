/*
 * Writes the state of tween, widget, camera, font and asset objects into Lua tables so it can be
 * inspected from Lua. Each DumpValue overload expects the destination table on top of the Lua
 * stack. It pushes the given name as the key and a fresh table as the value, fills that table by
 * calling other DumpValue overloads once per member, then stores it with a raw set, which leaves
 * the stack height unchanged. A dictionary shared across one whole dump records every object
 * already visited, so a repeated or circular reference is written as the string "AlreadyExported"
 * instead of being walked again. The lv counter grows by one per nesting level, and descent stops
 * once it passes max_dump_lv.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
    public partial class LuaDump
    {
		/// <summary>
		/// Writes an empty table under name because no members are dumped, but the object is still
		/// entered in dict, so later references to it in the same dump get the marker.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenTransform v, string name, int lv, Dictionary<object, bool> dict)
		{
			// A null argument writes nothing, so the key is simply absent from the parent table
			// rather than set to nil or a marker.
			if(v == null) return;
			bool  bContains = false;
			// Cycle check. On a second visit the pair name = "AlreadyExported" is set in the
			// parent table, which sits at -3 below the two pushed strings, and the object's
			// members are not walked again.
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			// The object is marked before the depth test, so an object reached past the depth
			// limit is recorded as visited even though nothing is written for it. A later
			// reference to it at a shallower depth in the same dump then receives the marker.
			dict.Add(v, true);
			int i = 0;
			// Depth cut-off. If the first call passes lv = 0 and max_dump_lv is 2, tables are
			// built at lv 0, 1 and 2, and the child calls made with lv 3 return here without
			// output.
			if(lv > max_dump_lv) return;
			lv++;
			// Key goes first, then the table. Each child call pushes its own key and value on top
			// of this new table, so its rawset(-3) lands in this table rather than in the parent.
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			// Pops name and the new table and stores parent[name] = table without invoking
			// metamethods. The stack is back to the height it had on entry, which callers depend
			// on for their own -3 index.
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps audioSource and value. audioSource goes through its own overload, so if that
		/// object was reached earlier in this dump it appears here only as the marker.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenVolume v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			// The order of these calls only decides which member is visited first for the cycle
			// check. Lua's pairs order on the result does not follow it.
			DumpValue(L, v.audioSource, "audioSource", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Which overload each member reaches is chosen at compile time from the member's static
		/// type. Value members such as alpha, from and to therefore go to the number overloads
		/// rather than this family.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenAlpha v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.cachedRect, "cachedRect", lv,dict);
			DumpValue(L, v.alpha, "alpha", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps color plus the value, from and to members of a colour tween, each through the
		/// overload matching its type.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenColor v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.color, "color", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// cachedCamera is an object reference, so a camera shared by several tweens is expanded
		/// under the first one visited and marked under the rest.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenFOV v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.cachedCamera, "cachedCamera", lv,dict);
			DumpValue(L, v.fov, "fov", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// cachedWidget is walked before updateTable. If updateTable leads back to that widget, the
		/// widget appears there as "AlreadyExported".
		/// </summary>
		public static void DumpValue(IntPtr L, TweenHeight v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.cachedWidget, "cachedWidget", lv,dict);
			DumpValue(L, v.height, "height", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			DumpValue(L, v.updateTable, "updateTable", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Same member set as the height variant, with width in place of height. The same
		/// first-visit-wins rule applies to cachedWidget and updateTable.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenWidth v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.cachedWidget, "cachedWidget", lv,dict);
			DumpValue(L, v.width, "width", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			DumpValue(L, v.updateTable, "updateTable", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps cachedCamera and the orthographic size values. Numeric members carry no identity,
		/// so they are never replaced by the marker through dict the way object references are.
		/// </summary>
		public static void DumpValue(IntPtr L, TweenOrthoSize v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.cachedCamera, "cachedCamera", lv,dict);
			DumpValue(L, v.orthoSize, "orthoSize", lv,dict);
			DumpValue(L, v.value, "value", lv,dict);
			DumpValue(L, v.from, "from", lv,dict);
			DumpValue(L, v.to, "to", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Mixes instance settings with static UICamera members. The statics are read at call time,
		/// so every UICamera table written in one dump shows the same shared values.
		/// </summary>
		public static void DumpValue(IntPtr L, UICamera v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			// Enum members are cast to int so they are written as numbers through the int
			// overload, not as enum names.
			DumpValue(L, (int)v.eventType, "eventType", lv,dict);
			// The explicit type argument selects the generic overload for the LayerMask value.
			DumpValue<LayerMask>(L, v.eventReceiverMask, "eventReceiverMask", lv,dict);
			DumpValue(L, v.debug, "debug", lv,dict);
			DumpValue(L, v.useMouse, "useMouse", lv,dict);
			DumpValue(L, v.useTouch, "useTouch", lv,dict);
			DumpValue(L, v.allowMultiTouch, "allowMultiTouch", lv,dict);
			DumpValue(L, v.useKeyboard, "useKeyboard", lv,dict);
			DumpValue(L, v.useController, "useController", lv,dict);
			DumpValue(L, v.stickyTooltip, "stickyTooltip", lv,dict);
			DumpValue(L, v.tooltipDelay, "tooltipDelay", lv,dict);
			DumpValue(L, v.mouseDragThreshold, "mouseDragThreshold", lv,dict);
			DumpValue(L, v.mouseClickThreshold, "mouseClickThreshold", lv,dict);
			DumpValue(L, v.touchDragThreshold, "touchDragThreshold", lv,dict);
			DumpValue(L, v.touchClickThreshold, "touchClickThreshold", lv,dict);
			DumpValue(L, v.rangeDistance, "rangeDistance", lv,dict);
			DumpValue(L, v.scrollAxisName, "scrollAxisName", lv,dict);
			DumpValue(L, v.verticalAxisName, "verticalAxisName", lv,dict);
			DumpValue(L, v.horizontalAxisName, "horizontalAxisName", lv,dict);
			DumpValue(L, (int)v.submitKey0, "submitKey0", lv,dict);
			DumpValue(L, (int)v.submitKey1, "submitKey1", lv,dict);
			DumpValue(L, (int)v.cancelKey0, "cancelKey0", lv,dict);
			DumpValue(L, (int)v.cancelKey1, "cancelKey1", lv,dict);
			// From here most entries are static members of UICamera rather than fields of v.
			DumpValue(L, UICamera.showTooltips, "showTooltips", lv,dict);
			DumpValue(L, UICamera.lastTouchPosition, "lastTouchPosition", lv,dict);
			DumpValue(L, UICamera.lastWorldPosition, "lastWorldPosition", lv,dict);
			DumpValue(L, UICamera.lastHit, "lastHit", lv,dict);
			// If current refers to v itself, v is already in dict, so the key "current" receives
			// "AlreadyExported" instead of a recursive copy of this table.
			DumpValue(L, UICamera.current, "current", lv,dict);
			DumpValue(L, UICamera.currentCamera, "currentCamera", lv,dict);
			DumpValue(L, (int)UICamera.currentScheme, "currentScheme", lv,dict);
			DumpValue(L, UICamera.currentTouchID, "currentTouchID", lv,dict);
			DumpValue(L, (int)UICamera.currentKey, "currentKey", lv,dict);
			DumpValue(L, UICamera.currentRay, "currentRay", lv,dict);
			DumpValue(L, UICamera.currentTouch, "currentTouch", lv,dict);
			DumpValue(L, UICamera.inputHasFocus, "inputHasFocus", lv,dict);
			DumpValue(L, UICamera.genericEventHandler, "genericEventHandler", lv,dict);
			DumpValue(L, UICamera.fallThrough, "fallThrough", lv,dict);
			// cachedCamera is an instance member placed among the statics, and it is read from v.
			DumpValue(L, v.cachedCamera, "cachedCamera", lv,dict);
			DumpValue(L, UICamera.isDragging, "isDragging", lv,dict);
			DumpValue(L, UICamera.hoveredObject, "hoveredObject", lv,dict);
			DumpValue(L, UICamera.selectedObject, "selectedObject", lv,dict);
			DumpValue(L, UICamera.touchCount, "touchCount", lv,dict);
			DumpValue(L, UICamera.dragCount, "dragCount", lv,dict);
			DumpValue(L, UICamera.mainCamera, "mainCamera", lv,dict);
			// eventHandler is the last entry written before this camera's table is stored under
			// name.
			DumpValue(L, UICamera.eventHandler, "eventHandler", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// For a UnityEngine.Object, the overloaded == makes a destroyed collider compare equal to
		/// null, so it is skipped like a null reference.
		/// </summary>
		public static void DumpValue(IntPtr L, BoxCollider v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			// center and size are value members, so the depth limit applies to them only through
			// lv, with no cycle marking.
			DumpValue(L, v.center, "center", lv,dict);
			DumpValue(L, v.size, "size", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// bytes and text are read and dumped separately. How the byte array is represented depends
		/// on the overload chosen for the array type.
		/// </summary>
		public static void DumpValue(IntPtr L, TextAsset v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.bytes, "bytes", lv,dict);
			DumpValue(L, v.text, "text", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Writes an empty table under name, with no members read. The object is still recorded as
		/// visited.
		/// </summary>
		public static void DumpValue(IntPtr L, ByteArray v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps texture, material and shader references along with layout values. Each reference
		/// is expanded only at its first appearance in the dump.
		/// </summary>
		public static void DumpValue(IntPtr L, UITexture v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.mainTexture, "mainTexture", lv,dict);
			DumpValue(L, v.material, "material", lv,dict);
			DumpValue(L, v.shader, "shader", lv,dict);
			DumpValue(L, v.premultipliedAlpha, "premultipliedAlpha", lv,dict);
			DumpValue(L, v.border, "border", lv,dict);
			DumpValue(L, v.uvRect, "uvRect", lv,dict);
			DumpValue(L, v.drawingDimensions, "drawingDimensions", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// LeftIndent, RightIndent and BottomIndent are read from the class, not from v, so every
		/// anchor table repeats the same three values.
		/// </summary>
		public static void DumpValue(IntPtr L, UIAnchor v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.uiCamera, "uiCamera", lv,dict);
			DumpValue(L, v.container, "container", lv,dict);
			// side is an enum written as its integer value.
			DumpValue(L, (int)v.side, "side", lv,dict);
			DumpValue(L, v.runOnlyOnce, "runOnlyOnce", lv,dict);
			DumpValue(L, v.relativeOffset, "relativeOffset", lv,dict);
			DumpValue(L, v.pixelOffset, "pixelOffset", lv,dict);
			DumpValue(L, UIAnchor.LeftIndent, "LeftIndent", lv,dict);
			DumpValue(L, UIAnchor.RightIndent, "RightIndent", lv,dict);
			DumpValue(L, UIAnchor.BottomIndent, "BottomIndent", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Writes container and runOnlyOnce. container, as an object reference, may become the
		/// marker if it was visited earlier.
		/// </summary>
		public static void DumpValue(IntPtr L, UIResizedSnap v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.container, "container", lv,dict);
			DumpValue(L, v.runOnlyOnce, "runOnlyOnce", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Same two members as the resized-snap overload. The shared container is expanded only
		/// under whichever snap is dumped first.
		/// </summary>
		public static void DumpValue(IntPtr L, UIScaledSnap v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.container, "container", lv,dict);
			DumpValue(L, v.runOnlyOnce, "runOnlyOnce", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps the sprite, material, shader and texture references and the sprite's drawing
		/// values.
		/// </summary>
		public static void DumpValue(IntPtr L, UI2DSprite v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			// The explicit Sprite type argument routes sprite2D to the generic overload.
			DumpValue<Sprite>(L, v.sprite2D, "sprite2D", lv,dict);
			DumpValue(L, v.material, "material", lv,dict);
			DumpValue(L, v.shader, "shader", lv,dict);
			DumpValue(L, v.mainTexture, "mainTexture", lv,dict);
			DumpValue(L, v.premultipliedAlpha, "premultipliedAlpha", lv,dict);
			DumpValue(L, v.drawingDimensions, "drawingDimensions", lv,dict);
			DumpValue(L, v.border, "border", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Writes an empty table under name. The object is still entered in dict.
		/// </summary>
		public static void DumpValue(IntPtr L, UI2DSpriteAnimation v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps font metrics, the symbol list and many references. atlas, material, texture,
		/// sprite and replacement are each expanded once per dump.
		/// </summary>
		public static void DumpValue(IntPtr L, UIFont v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.bmFont, "bmFont", lv,dict);
			DumpValue(L, v.texWidth, "texWidth", lv,dict);
			DumpValue(L, v.texHeight, "texHeight", lv,dict);
			DumpValue(L, v.hasSymbols, "hasSymbols", lv,dict);
			// The key is the literal string "v.symbols", prefix included, unlike the other keys,
			// which match the member name.
			LuaDLL.lua_pushstring(L, "v.symbols");
			// The symbol table now sits on top of the font table, so each element's rawset(-3)
			// stores into it.
			LuaDLL.lua_newtable(L);
			// i was not used before this point, so this reset only makes the zero start explicit.
			i = 0;
			// Elements get string keys: string.Empty + i converts the index, so three symbols give
			// keys "0", "1" and "2", not a 1-based Lua array. They are dumped with the font's lv,
			// so this list does not count as an extra depth level.
			foreach(var var in v.symbols)
			{
				DumpValue(L, var, string.Empty+i, lv,dict);
				++i;
			}
			// Stores font["v.symbols"] = list table. This brings the font table back to the top
			// for the remaining members.
			LuaDLL.lua_rawset(L, -3);
			DumpValue(L, v.atlas, "atlas", lv,dict);
			DumpValue(L, v.material, "material", lv,dict);
			DumpValue(L, v.premultipliedAlphaShader, "premultipliedAlphaShader", lv,dict);
			DumpValue(L, v.packedFontShader, "packedFontShader", lv,dict);
			DumpValue(L, v.texture, "texture", lv,dict);
			DumpValue(L, v.uvRect, "uvRect", lv,dict);
			DumpValue(L, v.spriteName, "spriteName", lv,dict);
			DumpValue(L, v.isValid, "isValid", lv,dict);
			DumpValue(L, v.size, "size", lv,dict);
			DumpValue(L, v.defaultSize, "defaultSize", lv,dict);
			DumpValue(L, v.sprite, "sprite", lv,dict);
			// replacement is an object reference. If it points to a font already visited in this
			// dump, including this one, it is written as the marker.
			DumpValue(L, v.replacement, "replacement", lv,dict);
			DumpValue(L, v.isDynamic, "isDynamic", lv,dict);
			DumpValue(L, v.dynamicFont, "dynamicFont", lv,dict);
			// dynamicFontStyle is an enum written as its integer value.
			DumpValue(L, (int)v.dynamicFontStyle, "dynamicFontStyle", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Writes an empty table under name, with no members read. The object is still recorded as
		/// visited.
		/// </summary>
		public static void DumpValue(IntPtr L, UIOrthoCamera v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps the animation's frame data, naming prefix and playback flags, each through the
		/// overload for its type.
		/// </summary>
		public static void DumpValue(IntPtr L, UISpriteAnimation v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.frames, "frames", lv,dict);
			DumpValue(L, v.framesPerSecond, "framesPerSecond", lv,dict);
			DumpValue(L, v.namePrefix, "namePrefix", lv,dict);
			DumpValue(L, v.loop, "loop", lv,dict);
			DumpValue(L, v.isPlaying, "isPlaying", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// style is cast to int. uiCamera and container are object references subject to the cycle
		/// check.
		/// </summary>
		public static void DumpValue(IntPtr L, UIStretch v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.uiCamera, "uiCamera", lv,dict);
			DumpValue(L, v.container, "container", lv,dict);
			DumpValue(L, (int)v.style, "style", lv,dict);
			DumpValue(L, v.runOnlyOnce, "runOnlyOnce", lv,dict);
			DumpValue(L, v.relativeSize, "relativeSize", lv,dict);
			DumpValue(L, v.initialSize, "initialSize", lv,dict);
			DumpValue(L, v.borderPadding, "borderPadding", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// textLabel and scrollBar are expanded only if they have not been reached earlier in the
		/// dump. paragraphHistory goes through the overload for its collection type.
		/// </summary>
		public static void DumpValue(IntPtr L, UITextList v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.textLabel, "textLabel", lv,dict);
			DumpValue(L, v.scrollBar, "scrollBar", lv,dict);
			// style is an enum written as its integer value.
			DumpValue(L, (int)v.style, "style", lv,dict);
			DumpValue(L, v.paragraphHistory, "paragraphHistory", lv,dict);
			DumpValue(L, v.scrollValue, "scrollValue", lv,dict);
			DumpValue(L, v.isValid, "isValid", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// isVisible is static and read from the class, so every tooltip table shows the same
		/// value.
		/// </summary>
		public static void DumpValue(IntPtr L, UITooltip v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.uiCamera, "uiCamera", lv,dict);
			DumpValue(L, v.text, "text", lv,dict);
			DumpValue(L, v.background, "background", lv,dict);
			DumpValue(L, v.appearSpeed, "appearSpeed", lv,dict);
			DumpValue(L, v.scalingTransitions, "scalingTransitions", lv,dict);
			DumpValue(L, UITooltip.isVisible, "isVisible", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}

		/// <summary>
		/// Dumps sourceCamera, the two corner references and fullSize. A camera or corner object
		/// already visited appears as the marker.
		/// </summary>
		public static void DumpValue(IntPtr L, UIViewport v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null) return;
			bool  bContains = false;
			if (dict.TryGetValue(v, out bContains))
			{
				LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_pushstring(L,"AlreadyExported");
				LuaDLL.lua_rawset(L, -3);
				return;
			}
			dict.Add(v, true);
			int i = 0;
			if(lv > max_dump_lv) return;
			lv++;
			LuaDLL.lua_pushstring(L, name);
				LuaDLL.lua_newtable(L);
			DumpValue(L, v.sourceCamera, "sourceCamera", lv,dict);
			DumpValue(L, v.topLeft, "topLeft", lv,dict);
			DumpValue(L, v.bottomRight, "bottomRight", lv,dict);
			DumpValue(L, v.fullSize, "fullSize", lv,dict);
			LuaDLL.lua_rawset(L, -3);
		}
	}
}
