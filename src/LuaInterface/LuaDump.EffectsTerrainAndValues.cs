/*
 * Walks C# and Unity objects and writes their fields into Lua tables on the stack of state L, with
 * one DumpValue overload per type. Each overload expects the parent table on top of the stack. It
 * pushes its name as a key, then a value (a scalar, or a new table filled by recursive calls), and
 * ends with lua_rawset(L, -3), which stores the pair in the parent and pops both, so the stack
 * ends as it began. Reference-type overloads share dict, keyed by object, so an object reached
 * again is written as the string "AlreadyExported" instead of being dumped a second time; this
 * also stops cycles. The lv argument counts nesting depth and is checked against max_dump_lv to
 * cut recursion off, while struct and scalar overloads skip dict and are written again at each
 * occurrence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface {
public partial class LuaDump
{
	/// <summary>
	/// Produces a table with the two fields of a DeathDissolve; a null object adds nothing, so the
	/// key is absent from the parent rather than set to nil.
	/// </summary>
	public static void DumpValue(IntPtr L, DeathDissolve v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		// The dictionary check comes before the depth check, so a repeated object gets its
		// "AlreadyExported" marker even when it sits deeper than max_dump_lv. The first visit
		// records the object before any of its fields are written, which is what turns a reference
		// back to an ancestor into a marker instead of endless recursion.
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		// When the limit is passed nothing is pushed and the key is left out, yet the object stays
		// in dict, so a later reference to it elsewhere in the same dump shows "AlreadyExported"
		// rather than its fields.
		if (lv > max_dump_lv) return;
		// Children see lv one higher; with a limit of 3, an object entered at lv 3 passes the
		// check, but every child is called with 4 and returns at once, so the deepest tables come
		// out empty.
		lv++;
		// Key and new table stay on the stack while the fields below are written; each child
		// pushes its own key and value above this table, so the child's rawset at -3 lands in this
		// table and not in the parent.
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.duringTime, "duringTime", lv, dict);
		DumpValue(L, v.deathMat, "deathMat", lv, dict);
		// Stores the finished table under name in the parent and pops key and table, restoring the
		// stack depth the caller had.
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Exports only OrientationType, through whichever overload matches that field's type.
	/// </summary>
	public static void DumpValue(IntPtr L, ECObjectComponent v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.OrientationType, "OrientationType", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Same pattern with three fields, written in the order listed.
	/// </summary>
	public static void DumpValue(IntPtr L, BuffState v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.duringTime, "duringTime", lv, dict);
		DumpValue(L, v.buffMat, "buffMat", lv, dict);
		DumpValue(L, v.buffLocScale, "buffLocScale", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Writes an empty table under name because no fields are read, so the result only records that
	/// the object existed, or "AlreadyExported" on a repeat.
	/// </summary>
	public static void DumpValue(IntPtr L, MatChanging v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Eight fields are exported in declared order; keys keep the field names exactly, including
	/// the spelling destPPThreshhold, so Lua readers must use those strings.
	/// </summary>
	public static void DumpValue(IntPtr L, EnvironmentFade v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.duration, "duration", lv, dict);
		DumpValue(L, v.destFogColor, "destFogColor", lv, dict);
		DumpValue(L, v.destFogStartDist, "destFogStartDist", lv, dict);
		DumpValue(L, v.destFogEndDist, "destFogEndDist", lv, dict);
		DumpValue(L, v.destPPThreshhold, "destPPThreshhold", lv, dict);
		DumpValue(L, v.destPPIntensity, "destPPIntensity", lv, dict);
		DumpValue(L, v.destPPBlurSize, "destPPBlurSize", lv, dict);
		DumpValue(L, v.destPPScreenFilter, "destPPScreenFilter", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Like MatChanging, yields an empty table for any non-null object.
	/// </summary>
	public static void DumpValue(IntPtr L, WireframeMode v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Reads both mesh references of the collider, mesh before sharedMesh, then the convex and
	/// smoothSphereCollisions flags.
	/// </summary>
	public static void DumpValue(IntPtr L, UnityEngine.MeshCollider v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.mesh, "mesh", lv, dict);
		DumpValue(L, v.sharedMesh, "sharedMesh", lv, dict);
		DumpValue(L, v.convex, "convex", lv, dict);
		DumpValue(L, v.smoothSphereCollisions, "smoothSphereCollisions", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Besides scalar fields, builds two nested arrays, one of font names and one of character info
	/// entries, each closed before the font's own table.
	/// </summary>
	public static void DumpValue(IntPtr L, UnityEngine.Font v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.material, "material", lv, dict);
		// The key is the literal string "v.fontNames", including the "v." prefix, so Lua code must
		// index it that way and not as "fontNames".
		LuaDLL.lua_pushstring(L, "v.fontNames");
		// The nested array table does not raise lv, so its elements face the same depth limit as
		// direct fields of the font.
		LuaDLL.lua_newtable(L); idx = 0;
		// Elements go under string keys "0", "1", ... counted by idx, so two names become entries
		// "0" and "1"; these are zero-based strings, not Lua integer keys.
		foreach (var tmp in v.fontNames) {
			DumpValue(L, tmp, "" + idx, lv, dict); idx++;
		}
		// Closes the fontNames array into the font table, pairing the pushstring and newtable
		// above.
		LuaDLL.lua_rawset(L, -3);
		LuaDLL.lua_pushstring(L, "v.characterInfo");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in v.characterInfo) {
			DumpValue<CharacterInfo>(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		DumpValue(L, v.dynamic, "dynamic", lv, dict);
		DumpValue(L, v.fontSize, "fontSize", lv, dict);
		// This last rawset closes the font table itself; the two before it closed the nested
		// arrays, so the push and rawset pairs must stay balanced in this order.
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Enum properties are cast to int so they go through the numeric overload and appear in Lua as
	/// numbers.
	/// </summary>
	public static void DumpValue(IntPtr L, UnityEngine.TextMesh v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.text, "text", lv, dict);
		DumpValue(L, v.font, "font", lv, dict);
		DumpValue(L, v.fontSize, "fontSize", lv, dict);
		// fontStyle, alignment and anchor become their underlying integer values, not their names.
		DumpValue(L, (int)v.fontStyle, "fontStyle", lv, dict);
		DumpValue(L, v.offsetZ, "offsetZ", lv, dict);
		DumpValue(L, (int)v.alignment, "alignment", lv, dict);
		DumpValue(L, (int)v.anchor, "anchor", lv, dict);
		DumpValue(L, v.characterSize, "characterSize", lv, dict);
		DumpValue(L, v.lineSpacing, "lineSpacing", lv, dict);
		DumpValue(L, v.tabSize, "tabSize", lv, dict);
		DumpValue(L, v.richText, "richText", lv, dict);
		DumpValue(L, v.color, "color", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Dumps the terrain's settings and its terrainData, then two static Terrain members whose
	/// values do not depend on which instance is passed in.
	/// </summary>
	public static void DumpValue(IntPtr L, UnityEngine.Terrain v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		// editorRenderFlags is cast to int so it lands in the numeric overload.
		DumpValue(L, (int)v.editorRenderFlags, "editorRenderFlags", lv, dict);
		DumpValue(L, v.terrainData, "terrainData", lv, dict);
		DumpValue(L, v.treeDistance, "treeDistance", lv, dict);
		DumpValue(L, v.treeBillboardDistance, "treeBillboardDistance", lv, dict);
		DumpValue(L, v.treeCrossFadeLength, "treeCrossFadeLength", lv, dict);
		DumpValue(L, v.treeMaximumFullLODCount, "treeMaximumFullLODCount", lv, dict);
		DumpValue(L, v.detailObjectDistance, "detailObjectDistance", lv, dict);
		DumpValue(L, v.detailObjectDensity, "detailObjectDensity", lv, dict);
		DumpValue(L, v.heightmapPixelError, "heightmapPixelError", lv, dict);
		DumpValue(L, v.heightmapMaximumLOD, "heightmapMaximumLOD", lv, dict);
		DumpValue(L, v.basemapDistance, "basemapDistance", lv, dict);
		DumpValue(L, v.lightmapIndex, "lightmapIndex", lv, dict);
		DumpValue(L, v.castShadows, "castShadows", lv, dict);
		DumpValue(L, v.materialTemplate, "materialTemplate", lv, dict);
		DumpValue(L, v.collectDetailPatches, "collectDetailPatches", lv, dict);
		// activeTerrain is read from the class, not from v; when v is itself the active terrain,
		// dict already holds it, so this entry comes out as "AlreadyExported".
		DumpValue(L, UnityEngine.Terrain.activeTerrain, "activeTerrain", lv, dict);
		// Uses the literal key "UnityEngine.Terrain.activeTerrains"; each terrain goes under "0",
		// "1", ..., and any terrain already dumped, v included, is written as the marker.
		LuaDLL.lua_pushstring(L, "UnityEngine.Terrain.activeTerrains");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in UnityEngine.Terrain.activeTerrains) {
			DumpValue(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		// Two rawsets in a row: the first closes the activeTerrains array, the second the terrain
		// table.
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Scalar and vector fields of the terrain data are interleaved with four nested arrays
	/// (detailPrototypes, treeInstances, treePrototypes, splatPrototypes). Each array sits under a
	/// literal key prefixed with "v." and holds string-indexed elements written through
	/// DumpValue&lt;T&gt;.
	/// </summary>
	public static void DumpValue(IntPtr L, UnityEngine.TerrainData v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue<PhysicMaterial>(L, v.physicMaterial, "physicMaterial", lv, dict);
		DumpValue(L, v.heightmapWidth, "heightmapWidth", lv, dict);
		DumpValue(L, v.heightmapHeight, "heightmapHeight", lv, dict);
		DumpValue(L, v.heightmapResolution, "heightmapResolution", lv, dict);
		DumpValue(L, v.heightmapScale, "heightmapScale", lv, dict);
		DumpValue(L, v.size, "size", lv, dict);
		DumpValue(L, v.wavingGrassStrength, "wavingGrassStrength", lv, dict);
		DumpValue(L, v.wavingGrassAmount, "wavingGrassAmount", lv, dict);
		DumpValue(L, v.wavingGrassSpeed, "wavingGrassSpeed", lv, dict);
		DumpValue(L, v.wavingGrassTint, "wavingGrassTint", lv, dict);
		DumpValue(L, v.detailWidth, "detailWidth", lv, dict);
		DumpValue(L, v.detailHeight, "detailHeight", lv, dict);
		DumpValue(L, v.detailResolution, "detailResolution", lv, dict);
		LuaDLL.lua_pushstring(L, "v.detailPrototypes");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in v.detailPrototypes) {
			DumpValue<DetailPrototype>(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		LuaDLL.lua_pushstring(L, "v.treeInstances");
		LuaDLL.lua_newtable(L); idx = 0;
		// Each tree instance gets its own entry; the number of entries is not capped here, only
		// the depth is.
		foreach (var tmp in v.treeInstances) {
			DumpValue<TreeInstance>(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		LuaDLL.lua_pushstring(L, "v.treePrototypes");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in v.treePrototypes) {
			DumpValue<TreePrototype>(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		DumpValue(L, v.alphamapLayers, "alphamapLayers", lv, dict);
		DumpValue(L, v.alphamapResolution, "alphamapResolution", lv, dict);
		DumpValue(L, v.alphamapWidth, "alphamapWidth", lv, dict);
		DumpValue(L, v.alphamapHeight, "alphamapHeight", lv, dict);
		DumpValue(L, v.baseMapResolution, "baseMapResolution", lv, dict);
		LuaDLL.lua_pushstring(L, "v.splatPrototypes");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in v.splatPrototypes) {
			DumpValue<SplatPrototype>(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		// Closes the terrain data table; the splatPrototypes array was closed by the rawset just
		// above.
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Copies the client's endpoint strings, upload size, signature and timeout values and
	/// credential fields into the Lua table as plain scalars, in the order listed.
	/// </summary>
	public static void DumpValue(IntPtr L, QCloud.CosApi.Api.CosCloud v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.COSAPI_CGI_URL, "COSAPI_CGI_URL", lv, dict);
		DumpValue(L, v.PICAPI_CGI_URL, "PICAPI_CGI_URL", lv, dict);
		DumpValue(L, v.DETECTIONAPI_CGI_URL, "DETECTIONAPI_CGI_URL", lv, dict);
		DumpValue(L, v.SLICE_UPLOAD_FILE_SIZE, "SLICE_UPLOAD_FILE_SIZE", lv, dict);
		DumpValue(L, v.SIGN_EXPIRED_TIME, "SIGN_EXPIRED_TIME", lv, dict);
		DumpValue(L, v.HTTP_TIMEOUT_TIME, "HTTP_TIMEOUT_TIME", lv, dict);
		DumpValue(L, v.appId, "appId", lv, dict);
		DumpValue(L, v.secretId, "secretId", lv, dict);
		DumpValue(L, v.secretKey, "secretKey", lv, dict);
		DumpValue(L, v.timeOut, "timeOut", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Exports the painter's counters, pen size, active flag, two colors and image size, each
	/// through the overload matching its type.
	/// </summary>
	public static void DumpValue(IntPtr L, PixelPainter v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.PaintNum, "PaintNum", lv, dict);
		DumpValue(L, v.PencilSize, "PencilSize", lv, dict);
		DumpValue(L, v.isActive, "isActive", lv, dict);
		DumpValue(L, v.BG_Color, "BG_Color", lv, dict);
		DumpValue(L, v.Pen_Color, "Pen_Color", lv, dict);
		DumpValue(L, v.image_width, "image_width", lv, dict);
		DumpValue(L, v.image_height, "image_height", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Dumps the public interval and path fields and their m-prefixed counterparts, plus the next
	/// blink and close times and both textures, as a snapshot taken at the moment of the call.
	/// </summary>
	public static void DumpValue(IntPtr L, ECPlayerBlinkEye v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.remain_interval, "remain_interval", lv, dict);
		DumpValue(L, v.blink_interval, "blink_interval", lv, dict);
		DumpValue(L, v.open_path, "open_path", lv, dict);
		DumpValue(L, v.close_path, "close_path", lv, dict);
		DumpValue(L, v.mOpenPath, "mOpenPath", lv, dict);
		DumpValue(L, v.mClosePath, "mClosePath", lv, dict);
		DumpValue(L, v.mBlinkInterval, "mBlinkInterval", lv, dict);
		DumpValue(L, v.mRemainInterval, "mRemainInterval", lv, dict);
		DumpValue(L, v.mNextBlinkTime, "mNextBlinkTime", lv, dict);
		DumpValue(L, v.mNextCloseTime, "mNextCloseTime", lv, dict);
		DumpValue(L, v.OpenTex, "OpenTex", lv, dict);
		DumpValue(L, v.CloseTex, "CloseTex", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Exports a single flag, IsMoving.
	/// </summary>
	public static void DumpValue(IntPtr L, SceneObjMove v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.IsMoving, "IsMoving", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Writes four settings, then the causticTexs sequence as a nested array under the literal key
	/// "v.causticTexs".
	/// </summary>
	public static void DumpValue(IntPtr L, Caustic v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		int idx = 0;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name); LuaDLL.lua_newtable(L);
		DumpValue(L, v.unitPeriod, "unitPeriod", lv, dict);
		DumpValue(L, v.scale, "scale", lv, dict);
		DumpValue(L, v.speed, "speed", lv, dict);
		DumpValue(L, v.color, "color", lv, dict);
		LuaDLL.lua_pushstring(L, "v.causticTexs");
		LuaDLL.lua_newtable(L); idx = 0;
		foreach (var tmp in v.causticTexs) {
			DumpValue(L, tmp, "" + idx, lv, dict); idx++;
		}
		LuaDLL.lua_rawset(L, -3);
		// The rawset above closes the texture array; this one closes the caustic table.
		LuaDLL.lua_rawset(L, -3);
	}
	//基础数据------------------------------------
	static void DumpValue(IntPtr L, byte v, string name, int lv, Dictionary<object, bool> dict) {
		// Scalar overloads check depth but do not raise lv and take no part in dict. Past the
		// limit the key is simply missing. Byte, int, float and double all go through
		// lua_pushnumber, so Lua sees one number type for each of them.
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushnumber(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, int v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushnumber(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, double v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushnumber(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, float v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushnumber(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Booleans stay Lua booleans through lua_pushboolean rather than becoming 0 or 1.
	/// </summary>
	static void DumpValue(IntPtr L, bool v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushboolean(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, string v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_pushstring(L, v);
		LuaDLL.lua_rawset(L, -3);
	}
    /// <summary>
    /// Struct overloads have no null check and no dict entry, so a vector reached twice is written
    /// in full each time.
    /// </summary>
    static void DumpValue(IntPtr L, Vector2 v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		// Components are written at the raised lv through the float overload, so a vector at the
		// depth limit yields an empty table.
		DumpValue(L, v.x, "x", lv, dict);
		DumpValue(L, v.y, "y", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, Vector3 v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.x, "x", lv, dict);
		DumpValue(L, v.y, "y", lv, dict);
		DumpValue(L, v.z, "z", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	static void DumpValue(IntPtr L, Vector4 v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.x, "x", lv, dict);
		DumpValue(L, v.y, "y", lv, dict);
		DumpValue(L, v.z, "z", lv, dict);
		DumpValue(L, v.w, "w", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
    /// <summary>
    /// Each row becomes a Vector4 table under keys "1" to "4". These are string keys starting at
    /// one, unlike the zero-based arrays elsewhere, so element m12 ends up at ["2"].z.
    /// </summary>
    static void DumpValue(IntPtr L, Matrix4x4 v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.GetRow(0), "1", lv, dict);
		DumpValue(L, v.GetRow(1), "2", lv, dict);
		DumpValue(L, v.GetRow(2), "3", lv, dict);
		DumpValue(L, v.GetRow(3), "4", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
    /// <summary>
    /// Keys are renamed from Unity's members: xMin to left, xMax to right, yMin to top, yMax to
    /// bottom. A Rect at (10, 20) sized 30 by 40 gives left 10, right 40, top 20, bottom 60.
    /// </summary>
    static void DumpValue(IntPtr L, Rect v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.xMin, "left", lv, dict);
		DumpValue(L, v.xMax, "right", lv, dict);
		DumpValue(L, v.yMin, "top", lv, dict);
		DumpValue(L, v.yMax, "bottom", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Each byte becomes its own number under "0", "1", ...; with no dict check, an array shared by
	/// several fields is dumped once per field.
	/// </summary>
	static void DumpValue(IntPtr L, byte[] v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		var len = v.Length;
		for(int i=0;i<len;++i){
			DumpValue(L, v[i], "" + i, lv, dict);
		}
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Exports five members of the hit; collider is passed on to the overload matching its static
	/// type.
	/// </summary>
	static void DumpValue(IntPtr L, RaycastHit v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.barycentricCoordinate, "barycentricCoordinate", lv, dict);
		DumpValue(L, v.collider, "collider", lv, dict);
		DumpValue(L, v.distance, "distance", lv, dict);
		DumpValue(L, v.normal, "normal", lv, dict);
		DumpValue(L, v.point, "point", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Direction is written before origin, each as a Vector3 table.
	/// </summary>
	static void DumpValue(IntPtr L, Ray v, string name, int lv, Dictionary<object, bool> dict) {
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.direction, "direction", lv, dict);
		DumpValue(L, v.origin, "origin", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Unlike the struct overloads, this one records the object in dict, so a touch record reached
	/// twice is marked "AlreadyExported" the second time. Its four position fields and pressedCam
	/// go through the overloads matching their types.
	/// </summary>
	static void DumpValue(IntPtr L, UICamera.MouseOrTouch v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		bool val = false;
		if (dict.TryGetValue(v, out val)) { LuaDLL.lua_pushstring(L, name); LuaDLL.lua_pushstring(L, "AlreadyExported"); LuaDLL.lua_rawset(L, -3); return; }
		else dict.Add(v, true);
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.pos, "pos", lv, dict);
		DumpValue(L, v.lastPos, "lastPos", lv, dict);
		DumpValue(L, v.delta, "delta", lv, dict);
		DumpValue(L, v.totalDelta, "totalDelta", lv, dict);
		DumpValue(L, v.pressedCam, "pressedCam", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
	/// <summary>
	/// Null curves are skipped, and curves are not tracked in dict, so a shared curve is dumped
	/// once per reference; only length and postWrapMode are exported, not the keyframes.
	/// </summary>
	static void DumpValue(IntPtr L, AnimationCurve v, string name, int lv, Dictionary<object, bool> dict) {
		if (v == null) return;
		if (lv > max_dump_lv) return;
		lv++;
		LuaDLL.lua_pushstring(L, name);
		LuaDLL.lua_newtable(L);
		DumpValue(L, v.length, "length", lv, dict);
		// postWrapMode is cast to int to reach the numeric overload.
		DumpValue(L, (int)v.postWrapMode, "postWrapMode", lv, dict);
		LuaDLL.lua_rawset(L, -3);
	}
}
}
