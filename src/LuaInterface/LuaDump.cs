/*
 * Writes a Lua-side snapshot of C# objects as nested Lua tables: each DumpValue overload expects
 * the caller's table on top of the Lua stack, then stores one entry in it keyed by name. Most
 * overloads push name and a fresh table, fill that table by calling other DumpValue overloads for
 * each field or property, then attach it to the caller's table, so the stack is the same height on
 * return. The int lv passed down the calls limits nesting, and the shared dict records every
 * reference object already visited so cycles and repeats come out as the string "AlreadyExported".
 * Overload resolution on the static type picks which fields are dumped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LuaInterface;
using LuaDLL = LuaInterface.LuaDLL;

namespace LuaInterface
{
	public partial class LuaDump	{
		
		/// <summary>
		/// Holds no state of its own; every member shown here is static, so the overloads can be
		/// called without an instance.
		/// </summary>
		public LuaDump(){}
		
		/// <summary>
		/// Nesting limit checked against lv at the start of each overload; an overload entered with
		/// lv above it writes nothing. Starting at lv 0, calls see lv 0 to 4 and build tables, so a
		/// root call yields up to five nested table levels, and calls reached with lv 5 stop.
		/// </summary>
		static int max_dump_lv = 4;
		
		/// <summary>
		/// Quaternion is a struct, so there is no null test and no dict entry; only the depth limit
		/// stops recursion here.
		/// </summary>
		public static void DumpValue(IntPtr L, Quaternion v, string name, int lv, Dictionary<object, bool> dict)
		{
			int count = 0;
			// Checked before anything is pushed, so an over-depth call leaves both the stack and
			// the caller's table untouched, and the key is simply absent in Lua.
			if(lv > max_dump_lv)
			{
				return;
			}
			// Incremented once per table level; children and the table built here share the new
			// value, so siblings all sit at the same depth.
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			// Quaternion.identity dispatches back into this same overload, so each level adds
			// another "identity" table: from lv 0 the chain goes identity.identity... until a call
			// arrives with lv 5 and returns without writing.
			DumpValue(L, Quaternion.identity, "identity", lv, dict);
			DumpValue(L, v.eulerAngles, "eulerAngles", lv, dict);
			DumpValue(L, v.x, "x", lv, dict);
			DumpValue(L, v.y, "y", lv, dict);
			DumpValue(L, v.z, "z", lv, dict);
			DumpValue(L, v.w, "w", lv, dict);
			// Stack at this point is caller table, name, new table; index -3 is the caller's
			// table, so this stores caller[name] = new table and pops both, restoring the stack
			// height the caller expects.
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Follows the shared pattern for reference types: return on null, write the marker string
		/// on a repeat, record the object, check depth, then build a table of its properties.
		/// </summary>
		public static void DumpValue(IntPtr L, Transform v, string name, int lv, Dictionary<object, bool> dict)
		{
			// For UnityEngine.Object types the == operator also reports destroyed objects as null,
			// so those produce no entry at all.
			if(v == null)
			{
				return;
			}
			bool exported=false;
			// Only the presence of the key matters; on a repeat the caller's table gets name =
			// "AlreadyExported" instead of a nested table, which also breaks cycles such as parent
			// links.
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			// Recorded before the depth check, so an object first reached beyond the limit writes
			// nothing yet still counts as visited; a later encounter, even at shallower depth,
			// shows "AlreadyExported" rather than its fields.
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			// From here until the final rawset the new table is on top, so each child call writes
			// its entry into it with rawset at -3.
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.childCount, "childCount", lv, dict);
			DumpValue(L, v.eulerAngles, "eulerAngles", lv, dict);
			DumpValue(L, v.forward, "forward", lv, dict);
			DumpValue(L, v.hasChanged, "hasChanged", lv, dict);
			DumpValue(L, v.localEulerAngles, "localEulerAngles", lv, dict);
			DumpValue(L, v.localPosition, "localPosition", lv, dict);
			DumpValue(L, v.localRotation, "localRotation", lv, dict);
			DumpValue(L, v.localScale, "localScale", lv, dict);
			DumpValue(L, v.localToWorldMatrix, "localToWorldMatrix", lv, dict);
			DumpValue(L, v.lossyScale, "lossyScale", lv, dict);
			// parent and root reenter this Transform overload; for the root of the hierarchy the
			// root entry becomes "AlreadyExported" because the object was recorded on entry.
			DumpValue(L, v.parent, "parent", lv, dict);
			DumpValue(L, v.position, "position", lv, dict);
			DumpValue(L, v.right, "right", lv, dict);
			DumpValue(L, v.root, "root", lv, dict);
			DumpValue(L, v.rotation, "rotation", lv, dict);
			DumpValue(L, v.up, "up", lv, dict);
			DumpValue(L, v.worldToLocalMatrix, "worldToLocalMatrix", lv, dict);
			// Closes the table for this Transform into the caller's table as caller[name].
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Catch-all for UnityEngine.Object values whose static type has no more specific overload
		/// here; it dumps only the name and hideFlags.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Object v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.name, "name", lv, dict);
			// Enum values are cast to int so they go through the integer overload and appear in
			// Lua as numbers.
			DumpValue(L, (int)v.hideFlags, "hideFlags", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Dumps the GameObject's flags, layer, tag, and component shortcut properties; components
		/// and the transform recurse one level deeper.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.GameObject v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.activeInHierarchy, "activeInHierarchy", lv, dict);
			DumpValue(L, v.activeSelf, "activeSelf", lv, dict);
			DumpValue(L, v.animation, "animation", lv, dict);
			DumpValue(L, v.audio, "audio", lv, dict);
			DumpValue(L, v.camera, "camera", lv, dict);
			DumpValue(L, v.collider, "collider", lv, dict);
			// The explicit type argument selects the generic DumpValue<T> overload instead of one
			// of the non-generic ones in this class.
			DumpValue<Collider2D>(L, v.collider2D, "collider2D", lv, dict);
			DumpValue<ConstantForce>(L, v.constantForce, "constantForce", lv, dict);
			DumpValue<GUIText>(L, v.guiText, "guiText", lv, dict);
			DumpValue<GUITexture>(L, v.guiTexture, "guiTexture", lv, dict);
			DumpValue<HingeJoint>(L, v.hingeJoint, "hingeJoint", lv, dict);
			DumpValue(L, v.isStatic, "isStatic", lv, dict);
			DumpValue(L, v.layer, "layer", lv, dict);
			DumpValue(L, v.light, "light", lv, dict);
			DumpValue<ParticleEmitter>(L, v.particleEmitter, "particleEmitter", lv, dict);
			DumpValue<ParticleSystem>(L, v.particleSystem, "particleSystem", lv, dict);
			DumpValue(L, v.renderer, "renderer", lv, dict);
			DumpValue(L, v.rigidbody, "rigidbody", lv, dict);
			DumpValue<Rigidbody2D>(L, v.rigidbody2D, "rigidbody2D", lv, dict);
			DumpValue(L, v.tag, "tag", lv, dict);
			// The transform recurses into the Transform overload, whose own children then include
			// parent and root.
			DumpValue(L, v.transform, "transform", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Reaches the clip through the AnimationClip overload and writes enum fields as ints.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Animation v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.clip, "clip", lv, dict);
			DumpValue(L, v.playAutomatically, "playAutomatically", lv, dict);
			DumpValue(L, (int)v.wrapMode, "wrapMode", lv, dict);
			DumpValue(L, v.isPlaying, "isPlaying", lv, dict);
			DumpValue(L, v.animatePhysics, "animatePhysics", lv, dict);
			DumpValue(L, v.animateOnlyIfVisible, "animateOnlyIfVisible", lv, dict);
			DumpValue(L, (int)v.cullingType, "cullingType", lv, dict);
			DumpValue(L, v.localBounds, "localBounds", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Only speed is written for an Animator, so its Lua table has a single field.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Animator v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.speed, "speed", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// The instance v is used only for the null test and dict entry; every field is read from
		/// static Application properties, so two different instances would produce the same fields.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Application v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, UnityEngine.Application.absoluteURL, "absoluteURL", lv, dict);
			DumpValue(L, (int)UnityEngine.Application.backgroundLoadingPriority, "backgroundLoadingPriority", lv, dict);
			DumpValue(L, UnityEngine.Application.dataPath, "dataPath", lv, dict);
			DumpValue(L, UnityEngine.Application.genuine, "genuine", lv, dict);
			DumpValue(L, UnityEngine.Application.genuineCheckAvailable, "genuineCheckAvailable", lv, dict);
			DumpValue(L, (int)UnityEngine.Application.internetReachability, "internetReachability", lv, dict);
			DumpValue(L, UnityEngine.Application.isEditor, "isEditor", lv, dict);
			DumpValue(L, UnityEngine.Application.isLoadingLevel, "isLoadingLevel", lv, dict);
			DumpValue(L, UnityEngine.Application.isPlaying, "isPlaying", lv, dict);
			DumpValue(L, UnityEngine.Application.isWebPlayer, "isWebPlayer", lv, dict);
			DumpValue(L, UnityEngine.Application.levelCount, "levelCount", lv, dict);
			DumpValue(L, UnityEngine.Application.loadedLevel, "loadedLevel", lv, dict);
			DumpValue(L, UnityEngine.Application.loadedLevelName, "loadedLevelName", lv, dict);
			DumpValue(L, UnityEngine.Application.persistentDataPath, "persistentDataPath", lv, dict);
			DumpValue(L, (int)UnityEngine.Application.platform, "platform", lv, dict);
			DumpValue(L, UnityEngine.Application.runInBackground, "runInBackground", lv, dict);
			DumpValue(L, UnityEngine.Application.srcValue, "srcValue", lv, dict);
			DumpValue(L, UnityEngine.Application.streamedBytes, "streamedBytes", lv, dict);
			DumpValue(L, UnityEngine.Application.streamingAssetsPath, "streamingAssetsPath", lv, dict);
			DumpValue(L, (int)UnityEngine.Application.systemLanguage, "systemLanguage", lv, dict);
			DumpValue(L, UnityEngine.Application.targetFrameRate, "targetFrameRate", lv, dict);
			DumpValue(L, UnityEngine.Application.temporaryCachePath, "temporaryCachePath", lv, dict);
			DumpValue(L, UnityEngine.Application.unityVersion, "unityVersion", lv, dict);
			DumpValue(L, UnityEngine.Application.webSecurityEnabled, "webSecurityEnabled", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Besides scalar fields, builds a nested list of sprites keyed by position.
		/// </summary>
		public static void DumpValue(IntPtr L, UIAtlas v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.texture, "texture", lv, dict);
			DumpValue(L, v.pixelSize, "pixelSize", lv, dict);
			DumpValue(L, v.spriteMaterial, "spriteMaterial", lv, dict);
			// The sub-table key is the literal text "v.spriteList", not "spriteList", so Lua code
			// must index it with that exact string.
			LuaDLL.lua_pushstring(L,"v.spriteList");
			LuaDLL.lua_newtable(L);
			count = 0;
			foreach(var item in v.spriteList)
			{
				// Items are keyed by decimal strings "0", "1", "2"..., so in Lua they are string
				// keys, not array indices; items use the same lv as the atlas's other fields, so
				// the list table itself does not consume a depth level.
				DumpValue(L, item, string.Empty+count, lv, dict);
				count++;
			}
			// Stack here is atlas table, list key, list table, so -3 attaches the list to the
			// atlas table, leaving the atlas table on top for the remaining fields.
			LuaDLL.lua_rawset(L,-3);
			DumpValue(L, v.premultipliedAlpha, "premultipliedAlpha", lv, dict);
			DumpValue(L, v.replacement, "replacement", lv, dict);
			DumpValue(L, v.alone, "alone", lv, dict);
			DumpValue(L, v.externalMaterialImagePath, "externalMaterialImagePath", lv, dict);
			DumpValue(L, v.stamp, "stamp", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Writes the playback state fields; clip goes through the AnimationClip overload and enums
		/// become ints.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.AnimationState v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.enabled, "enabled", lv, dict);
			DumpValue(L, v.weight, "weight", lv, dict);
			DumpValue(L, (int)v.wrapMode, "wrapMode", lv, dict);
			DumpValue(L, v.time, "time", lv, dict);
			DumpValue(L, v.normalizedTime, "normalizedTime", lv, dict);
			DumpValue(L, v.speed, "speed", lv, dict);
			DumpValue(L, v.normalizedSpeed, "normalizedSpeed", lv, dict);
			DumpValue(L, v.length, "length", lv, dict);
			DumpValue(L, v.layer, "layer", lv, dict);
			DumpValue(L, v.clip, "clip", lv, dict);
			DumpValue(L, v.name, "name", lv, dict);
			DumpValue(L, (int)v.blendMode, "blendMode", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Leaf-like overload: frame rate, length, bounds, and the wrap mode as an int.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.AnimationClip v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.frameRate, "frameRate", lv, dict);
			DumpValue(L, v.length, "length", lv, dict);
			DumpValue(L, v.localBounds, "localBounds", lv, dict);
			DumpValue(L, (int)v.wrapMode, "wrapMode", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// animationState recurses into the AnimationState overload and objectReferenceParameter
		/// into the UnityEngine.Object overload, both sharing dict with this call.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.AnimationEvent v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.animationState, "animationState", lv, dict);
			DumpValue(L, v.floatParameter, "floatParameter", lv, dict);
			DumpValue(L, v.functionName, "functionName", lv, dict);
			DumpValue(L, v.intParameter, "intParameter", lv, dict);
			DumpValue(L, (int)v.messageOptions, "messageOptions", lv, dict);
			DumpValue(L, v.objectReferenceParameter, "objectReferenceParameter", lv, dict);
			DumpValue(L, v.stringParameter, "stringParameter", lv, dict);
			DumpValue(L, v.time, "time", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// AnimationInfo is a struct, so like the Quaternion overload it skips the null and dict
		/// checks and relies only on the depth limit.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.AnimationInfo v, string name, int lv, Dictionary<object, bool> dict)
		{
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.clip, "clip", lv, dict);
			DumpValue(L, v.weight, "weight", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Writes an empty table under name but still records the object in dict, so Lua sees the
		/// key with no fields.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Resources v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Dumps the static camera lists and then the camera's own properties into one table.
		/// </summary>
		public static void DumpValue(IntPtr L, UnityEngine.Camera v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			// Key is the literal text "UnityEngine.Camera.allCameras"; entries inside are keyed
			// "0", "1", ... in array order.
			LuaDLL.lua_pushstring(L,"UnityEngine.Camera.allCameras");
			LuaDLL.lua_newtable(L);
			count = 0;
			foreach(var item in UnityEngine.Camera.allCameras)
			{
				// When v itself appears in allCameras it was already recorded on entry, so its
				// slot in this list becomes "AlreadyExported".
				DumpValue(L, item, string.Empty+count, lv, dict);
				count++;
			}
			LuaDLL.lua_rawset(L,-3);
			// current and main are static and can be the same object as v or as a list entry; only
			// the first encounter gets a full table.
			DumpValue(L, UnityEngine.Camera.current, "current", lv, dict);
			DumpValue(L, UnityEngine.Camera.main, "main", lv, dict);
			DumpValue(L, (int)v.actualRenderingPath, "actualRenderingPath", lv, dict);
			DumpValue(L, v.aspect, "aspect", lv, dict);
			DumpValue(L, v.backgroundColor, "backgroundColor", lv, dict);
			DumpValue(L, v.cameraToWorldMatrix, "cameraToWorldMatrix", lv, dict);
			DumpValue(L, (int)v.clearFlags, "clearFlags", lv, dict);
			DumpValue(L, v.cullingMask, "cullingMask", lv, dict);
			DumpValue(L, v.depth, "depth", lv, dict);
			DumpValue(L, (int)v.depthTextureMode, "depthTextureMode", lv, dict);
			DumpValue(L, v.eventMask, "eventMask", lv, dict);
			DumpValue(L, v.farClipPlane, "farClipPlane", lv, dict);
			DumpValue(L, v.fieldOfView, "fieldOfView", lv, dict);
			DumpValue(L, v.hdr, "hdr", lv, dict);
			// Same list pattern as allCameras, under the literal key "v.layerCullDistances", one
			// entry per array element keyed by index string.
			LuaDLL.lua_pushstring(L,"v.layerCullDistances");
			LuaDLL.lua_newtable(L);
			count = 0;
			foreach(var item in v.layerCullDistances)
			{
				// The cast keeps the call bound to the float overload; element 0 becomes the entry
				// "0" = first distance, and so on.
				float item__=(float)item;
				DumpValue(L, item__, string.Empty+count, lv, dict);
				count++;
			}
			LuaDLL.lua_rawset(L,-3);
			DumpValue(L, v.layerCullSpherical, "layerCullSpherical", lv, dict);
			DumpValue(L, v.nearClipPlane, "nearClipPlane", lv, dict);
			DumpValue(L, v.orthographic, "orthographic", lv, dict);
			DumpValue(L, v.orthographicSize, "orthographicSize", lv, dict);
			DumpValue(L, v.pixelHeight, "pixelHeight", lv, dict);
			DumpValue(L, v.pixelRect, "pixelRect", lv, dict);
			DumpValue(L, v.pixelWidth, "pixelWidth", lv, dict);
			DumpValue(L, v.projectionMatrix, "projectionMatrix", lv, dict);
			DumpValue(L, v.rect, "rect", lv, dict);
			DumpValue(L, (int)v.renderingPath, "renderingPath", lv, dict);
			DumpValue(L, v.stereoConvergence, "stereoConvergence", lv, dict);
			DumpValue(L, v.stereoEnabled, "stereoEnabled", lv, dict);
			DumpValue(L, v.stereoSeparation, "stereoSeparation", lv, dict);
			DumpValue(L, v.targetTexture, "targetTexture", lv, dict);
			DumpValue(L, (int)v.transparencySortMode, "transparencySortMode", lv, dict);
			DumpValue(L, v.useOcclusionCulling, "useOcclusionCulling", lv, dict);
			DumpValue(L, v.velocity, "velocity", lv, dict);
			DumpValue(L, v.worldToCameraMatrix, "worldToCameraMatrix", lv, dict);
			// Final rawset attaches the whole camera table as caller[name].
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty-table overload: marks the object visited and writes name = {} with no fields.
		/// </summary>
		public static void DumpValue(IntPtr L, LANRAREL.Common.Octets v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Same empty-table behaviour as the Octets overload, keyed by its own entry in dict.
		/// </summary>
		public static void DumpValue(IntPtr L, LANRAREL.Common.OctetsStream v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Writes an empty table for the reader; nothing is read from it, so its stream position is
		/// unchanged.
		/// </summary>
		public static void DumpValue(IntPtr L, System.IO.BinaryReader v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Writes an empty table for the writer; nothing is written through it.
		/// </summary>
		public static void DumpValue(IntPtr L, System.IO.BinaryWriter v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty table plus dict entry, following the same order of checks as the other reference
		/// overloads.
		/// </summary>
		public static void DumpValue(IntPtr L, GameSession v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty table plus dict entry for ECGameSession.
		/// </summary>
		public static void DumpValue(IntPtr L, ECGameSession v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty table plus dict entry for r_gamesession.
		/// </summary>
		public static void DumpValue(IntPtr L, r_gamesession v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty table plus dict entry for r_maincamera.
		/// </summary>
		public static void DumpValue(IntPtr L, r_maincamera v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Writes only robot_id and move_stamp for an r_mover.
		/// </summary>
		public static void DumpValue(IntPtr L, r_mover v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			DumpValue(L, v.robot_id, "robot_id", lv, dict);
			DumpValue(L, v.move_stamp, "move_stamp", lv, dict);
			LuaDLL.lua_rawset(L,-3);
		}
		/// <summary>
		/// Empty table plus dict entry; as with the other empty overloads, a second reference to
		/// the same object writes "AlreadyExported" instead.
		/// </summary>
		public static void DumpValue(IntPtr L, TaskInterface v, string name, int lv, Dictionary<object, bool> dict)
		{
			if(v == null)
			{
				return;
			}
			bool exported=false;
			if(dict.TryGetValue(v, out exported))
			{
				LuaDLL.lua_pushstring(L,name);
				LuaDLL.lua_pushstring(L, "AlreadyExported");
				LuaDLL.lua_rawset(L,-3);
				return;
			}
			dict.Add(v, true);
			int count = 0;
			if(lv > max_dump_lv)
			{
				return;
			}
			lv++;
			LuaDLL.lua_pushstring(L,name);
			LuaDLL.lua_newtable(L);
			// Stores caller[name] = {} and pops key and table, leaving the caller's table on top
			// as on entry.
			LuaDLL.lua_rawset(L,-3);
		}
	}
}
