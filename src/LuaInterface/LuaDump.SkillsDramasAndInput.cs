/*
 * Copies skill, perform, UI, event, input and camera objects into nested Lua tables, with one
 * DumpValue overload per type. Each overload sets parent[name], where parent is the table that
 * must be on top of the Lua stack when the call is made. Every overload follows the same steps:
 * return on null, write the string AlreadyExported if dict already holds the object, otherwise
 * record the object, stop once lv passes LuaDump.max_dump_lv, push name and a new table, fill that
 * table by calling the other overloads with lv one higher, then pop the pair with lua_rawset.
 * Every path leaves the stack at the height it found it, which is what lets calls nest. The
 * overload for each field is chosen at compile time from the field's declared type, and one dict
 * shared by the whole dump both breaks cycles and lets each object appear in full only once.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{

  public partial class LuaDump
  {
    /// <summary>
    /// Dumps an ECSkill as a table holding its scalar fields, its three lists and several enums.
    /// Fields are written in source order, so an object reachable from two of these fields is
    /// dumped in full under whichever is reached first, and appears as AlreadyExported under the
    /// other.
    /// </summary>
    public static void DumpValue(IntPtr L, ECSkill v, string name, int lv, Dictionary<object, bool> dict)
    {
      // On null nothing is pushed or set, so the parent table gets no entry for name at all, not
      // even a placeholder.
      if (v == null)
        return;
      bool b = false;
      // A hit means this object was already dumped, or already rejected by the depth check,
      // somewhere else in the same dump.
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        // The stack is parent, name, marker here, so index -3 is the parent. rawset pops the key
        // and the value, skips any metamethods, and leaves the parent back on top.
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        // The object is recorded before the depth check. An object first reached past the depth
        // limit is therefore marked but not written, and a later, shallower path to it writes only
        // AlreadyExported.
        dict.Add((object) v, true);
        int num = 0;
        // With a max_dump_lv of 2, a call at lv 0 builds a table and passes 1 to its fields, those
        // pass 2, and their fields arrive with 3 and return. Tables are built only for lv 0 to 2,
        // and the check uses > so max_dump_lv itself is allowed.
        if (lv > LuaDump.max_dump_lv)
          return;
        // lv is raised before any field is dumped, so every field of this object is one level
        // deeper than the object.
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        // After this the stack is parent, name, child. Each nested DumpValue writes into the child
        // and restores this layout.
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.StartByClient, "StartByClient", lv, dict);
        LuaDump.DumpValue(L, v.UpdateByClient, "UpdateByClient", lv, dict);
        LuaDump.DumpValue(L, v.StopByClient, "StopByClient", lv, dict);
        LuaDump.DumpValue(L, v.ID, "ID", lv, dict);
        LuaDump.DumpValue(L, v.Name, "Name", lv, dict);
        // The key literally includes the prefix, so Lua sees "v.PerformList" and not
        // "PerformList". The same holds for the other list keys below.
        LuaDLL.lua_pushstring(L, "v.PerformList");
        LuaDLL.lua_newtable(L);
        num = 0;
        // PerformList must not be null, because calling GetEnumerator on a null list throws before
        // any element is written.
        using (List<ECPerform>.Enumerator enumerator = v.PerformList.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            ECPerform v1 = enumerator.Current;
            // Elements get string keys "0", "1", "2" and not Lua array indices, so # and ipairs
            // find nothing. num advances even when the ECPerform overload skips a null element.
            // For [a, null, b] the keys are "0" and "2".
            LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
            ++num;
          }
        }
        // Pops the key and the list table, storing the list in the skill's table and leaving that
        // table on top again.
        LuaDLL.lua_rawset(L, -3);
        LuaDump.DumpValue(L, v.PerformCount, "PerformCount", lv, dict);
        LuaDLL.lua_pushstring(L, "v.SkillMoveJumpInfoList");
        LuaDLL.lua_newtable(L);
        num = 0;
        using (List<ECSkillMoveJumpInfo>.Enumerator enumerator = v.SkillMoveJumpInfoList.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            ECSkillMoveJumpInfo v1 = enumerator.Current;
            LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
            ++num;
          }
        }
        LuaDLL.lua_rawset(L, -3);
        LuaDump.DumpValue(L, v.TTL, "TTL", lv, dict);
        LuaDLL.lua_pushstring(L, "v.ForceParams");
        LuaDLL.lua_newtable(L);
        num = 0;
        // ForceParams elements go through the string overload with the same numbered keys.
        using (List<string>.Enumerator enumerator = v.ForceParams.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            string v1 = enumerator.Current;
            LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
            ++num;
          }
        }
        LuaDLL.lua_rawset(L, -3);
        LuaDump.DumpValue(L, v.Rank, "Rank", lv, dict);
        LuaDump.DumpValue(L, v.CtrlRank, "CtrlRank", lv, dict);
        // Enums are cast to int so the int overload handles them, and Lua receives the numeric
        // value, not the enum member's name.
        LuaDump.DumpValue(L, (int) v.Class, "Class", lv, dict);
        LuaDump.DumpValue(L, (int) v.TimeType, "TimeType", lv, dict);
        LuaDump.DumpValue(L, (int) v.AttackType, "AttackType", lv, dict);
        LuaDump.DumpValue(L, (int) v.ChangeSelfPosType, "ChangeSelfPosType", lv, dict);
        LuaDump.DumpValue(L, (int) v.Type, "Type", lv, dict);
        LuaDump.DumpValue(L, v.CastInCtrl, "CastInCtrl", lv, dict);
        LuaDump.DumpValue(L, v.CanPushMove, "CanPushMove", lv, dict);
        LuaDump.DumpValue(L, v.ChangeSelfPos, "ChangeSelfPos", lv, dict);
        LuaDump.DumpValue(L, v.ChangeSelfPosPerformIdx, "ChangeSelfPosPerformIdx", lv, dict);
        LuaDump.DumpValue(L, v.DistToDestRatio, "DistToDestRatio", lv, dict);
        LuaDump.DumpValue(L, v.MinDisplace, "MinDisplace", lv, dict);
        LuaDump.DumpValue(L, v.MaxDisplace, "MaxDisplace", lv, dict);
        LuaDump.DumpValue(L, v.MountConditionMask, "MountConditionMask", lv, dict);
        LuaDump.DumpValue(L, v.CooldownID, "CooldownID", lv, dict);
        LuaDump.DumpValue(L, v.CooldownTime, "CooldownTime", lv, dict);
        LuaDump.DumpValue(L, v.MinDistance, "MinDistance", lv, dict);
        LuaDump.DumpValue(L, v.MaxDistance, "MaxDistance", lv, dict);
        LuaDump.DumpValue(L, v.Passable, "Passable", lv, dict);
        LuaDump.DumpValue(L, v.ServerMove, "ServerMove", lv, dict);
        LuaDump.DumpValue(L, v.MultiMove, "MultiMove", lv, dict);
        // Pops name and the finished skill table, storing it in the parent table.
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps one ECPerform: a fixed FxIDNum entry, two numbered ID lists, then animation names,
    /// control, hit, freeze, ragdoll and type fields.
    /// </summary>
    public static void DumpValue(IntPtr L, ECPerform v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        // Marked as visited here, so an ECPerform shared by two skills, or listed twice in one
        // list, is written in full once and as AlreadyExported after that.
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // Writes the literal 4 under FxIDNum whatever v holds; nothing in v is read for this
        // entry.
        LuaDump.DumpValue(L, 4, "FxIDNum", lv, dict);
        LuaDLL.lua_pushstring(L, "v.SkillGfxIDs");
        LuaDLL.lua_newtable(L);
        num = 0;
        // The IDs are ints handed to the int overload, keyed "0", "1", … in iteration order, the
        // same as the element lists in the skill dump.
        foreach (int v1 in v.SkillGfxIDs)
        {
          LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
          ++num;
        }
        // Closes the SkillGfxIDs table. The sound ID list below repeats the same push, fill and
        // rawset sequence.
        LuaDLL.lua_rawset(L, -3);
        LuaDLL.lua_pushstring(L, "v.SkillSfxIDs");
        LuaDLL.lua_newtable(L);
        num = 0;
        foreach (int v1 in v.SkillSfxIDs)
        {
          LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
          ++num;
        }
        LuaDLL.lua_rawset(L, -3);
        LuaDump.DumpValue(L, v.ID, "ID", lv, dict);
        LuaDump.DumpValue(L, v.TTL, "TTL", lv, dict);
        LuaDump.DumpValue(L, v.AnmName, "AnmName", lv, dict);
        LuaDump.DumpValue(L, v.AnmDamage, "AnmDamage", lv, dict);
        LuaDump.DumpValue(L, v.AnmVehicle, "AnmVehicle", lv, dict);
        LuaDump.DumpValue(L, v.AnmPet, "AnmPet", lv, dict);
        // CtrlType, CtrlArg, AttackType, Type and Type2 are all cast to int, so they reach Lua as
        // numbers.
        LuaDump.DumpValue(L, (int) v.CtrlType, "CtrlType", lv, dict);
        LuaDump.DumpValue(L, (int) v.CtrlArg, "CtrlArg", lv, dict);
        LuaDump.DumpValue(L, (int) v.AttackType, "AttackType", lv, dict);
        LuaDump.DumpValue(L, v.Att, "Att", lv, dict);
        LuaDump.DumpValue(L, v.HitGfxID, "HitGfxID", lv, dict);
        LuaDump.DumpValue(L, v.HitSfxID, "HitSfxID", lv, dict);
        LuaDump.DumpValue(L, v.ShoutOdds, "ShoutOdds", lv, dict);
        LuaDump.DumpValue(L, v.iCanCancel, "iCanCancel", lv, dict);
        LuaDump.DumpValue(L, v.FrozenDur, "FrozenDur", lv, dict);
        LuaDump.DumpValue(L, v.FrozenSpeed, "FrozenSpeed", lv, dict);
        LuaDump.DumpValue(L, v.RagdollMagMin, "RagdollMagMin", lv, dict);
        LuaDump.DumpValue(L, v.RagdollMagMax, "RagdollMagMax", lv, dict);
        LuaDump.DumpValue(L, (int) v.Type, "Type", lv, dict);
        LuaDump.DumpValue(L, (int) v.Type2, "Type2", lv, dict);
        LuaDump.DumpValue(L, v.Grab, "Grab", lv, dict);
        LuaDump.DumpValue(L, v.bHideWeapon, "bHideWeapon", lv, dict);
        LuaDump.DumpValue(L, v.Weak, "Weak", lv, dict);
        // Stores the finished perform table under name in whatever table the caller left on top,
        // either a skill's or a sub-object skill's PerformList table.
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps an ECSkillMoveJumpInfo. Only its Type enum, cast to int, and five plain fields are
    /// written, so it never recurses into other objects.
    /// </summary>
    public static void DumpValue(IntPtr L, ECSkillMoveJumpInfo v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, (int) v.Type, "Type", lv, dict);
        LuaDump.DumpValue(L, v.PerformIdx, "PerformIdx", lv, dict);
        LuaDump.DumpValue(L, v.BeginTime, "BeginTime", lv, dict);
        LuaDump.DumpValue(L, v.EndTime, "EndTime", lv, dict);
        LuaDump.DumpValue(L, v.UpTimeRatio, "UpTimeRatio", lv, dict);
        LuaDump.DumpValue(L, v.UpDisplace, "UpDisplace", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps an ECSubObjSkill as its ID plus a PerformList table built the same way as the one in
    /// the ECSkill dump.
    /// </summary>
    public static void DumpValue(IntPtr L, ECSubObjSkill v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.ID, "ID", lv, dict);
        LuaDLL.lua_pushstring(L, "v.PerformList");
        LuaDLL.lua_newtable(L);
        num = 0;
        // PerformList must be non-null here too. Elements are keyed "0", "1", … and a null element
        // leaves a gap in the keys.
        using (List<ECPerform>.Enumerator enumerator = v.PerformList.GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            ECPerform v1 = enumerator.Current;
            LuaDump.DumpValue(L, v1, ((object) string.Empty).ToString() + (object) num, lv, dict);
            ++num;
          }
        }
        // This first rawset pops the list table into the sub-object's table.
        LuaDLL.lua_rawset(L, -3);
        // This second rawset pops the sub-object's table into the parent. Removing either call
        // would leave the stack unbalanced for the caller.
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for an ECSkillManager. Its only effect beyond that is recording the
    /// manager in dict, so later references to it become AlreadyExported.
    /// </summary>
    public static void DumpValue(IntPtr L, ECSkillManager v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // No fields are written between newtable and rawset, so Lua sees name mapped to an empty
        // table.
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps an RTT as a table holding only its pic field.
    /// </summary>
    public static void DumpValue(IntPtr L, RTT v, string name, int lv, Dictionary<object, bool> dict)
    {
      // The cast makes the comparison use UnityEngine.Object's equality, so a destroyed Unity
      // object counts as null here and is skipped like a real null.
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // pic is dumped through whichever overload matches its declared type, one level deeper.
        LuaDump.DumpValue(L, v.pic, "pic", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a UIParticle as its model GameObject, its layer flag and its mModel reference.
    /// </summary>
    public static void DumpValue(IntPtr L, UIParticle v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.modelGameObject, "modelGameObject", lv, dict);
        LuaDump.DumpValue(L, v.IsLayerChanglable, "IsLayerChanglable", lv, dict);
        // If mModel refers to an object already reached through modelGameObject or an earlier
        // path, it shows up as AlreadyExported.
        LuaDump.DumpValue(L, v.mModel, "mModel", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a UIModel's camera offsets, field of view, look-at bone settings and camera
    /// references.
    /// </summary>
    public static void DumpValue(IntPtr L, UIModel v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.Orthographic, "Orthographic", lv, dict);
        LuaDump.DumpValue(L, v.IsLayerChanglable, "IsLayerChanglable", lv, dict);
        // cameraDepth, root2attachCamera, uiCamera and s_CurModelCullMask are read from the type,
        // not from v, so every UIModel dump repeats the same values.
        LuaDump.DumpValue(L, UIModel.cameraDepth, "cameraDepth", lv, dict);
        LuaDump.DumpValue(L, UIModel.root2attachCamera, "root2attachCamera", lv, dict);
        LuaDump.DumpValue(L, v.mOffsetY, "mOffsetY", lv, dict);
        LuaDump.DumpValue(L, v.mOffsetX, "mOffsetX", lv, dict);
        LuaDump.DumpValue(L, v.mOffsetZ, "mOffsetZ", lv, dict);
        LuaDump.DumpValue(L, v.mFov, "mFov", lv, dict);
        LuaDump.DumpValue(L, v.mFarClipPlane, "mFarClipPlane", lv, dict);
        LuaDump.DumpValue(L, v.fx, "fx", lv, dict);
        LuaDump.DumpValue(L, v.mLookAtBone, "mLookAtBone", lv, dict);
        LuaDump.DumpValue(L, v.mLookAtBoneDist, "mLookAtBoneDist", lv, dict);
        LuaDump.DumpValue(L, v.mLookBoneOffsetX, "mLookBoneOffsetX", lv, dict);
        LuaDump.DumpValue(L, v.mLookBoneOffsetY, "mLookBoneOffsetY", lv, dict);
        // modelCamera belongs to this instance, while uiCamera below is shared by the type. If
        // both hold the same camera, only the first one reached, modelCamera, is dumped in full.
        LuaDump.DumpValue(L, v.modelCamera, "modelCamera", lv, dict);
        LuaDump.DumpValue(L, UIModel.uiCamera, "uiCamera", lv, dict);
        LuaDump.DumpValue(L, v.mBoneOffY, "mBoneOffY", lv, dict);
        LuaDump.DumpValue(L, v.mBoneOffY_Dest, "mBoneOffY_Dest", lv, dict);
        LuaDump.DumpValue(L, UIModel.s_CurModelCullMask, "s_CurModelCullMask", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a UIFullscreen as the single flag IsActive.
    /// </summary>
    public static void DumpValue(IntPtr L, UIFullscreen v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // IsActive is read from the type, so the table reports the same value for every
        // UIFullscreen and carries nothing specific to v.
        LuaDump.DumpValue(L, UIFullscreen.IsActive, "IsActive", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a Unity MeshFilter's mesh and sharedMesh.
    /// </summary>
    public static void DumpValue(IntPtr L, UnityEngine.MeshFilter v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // In Unity, reading mesh returns a mesh owned by this filter and creates one from the
        // shared mesh if there is none yet. sharedMesh is the asset reference, which is why the
        // two can differ.
        LuaDump.DumpValue(L, v.mesh, "mesh", lv, dict);
        // If mesh and sharedMesh are the same object, sharedMesh is written as AlreadyExported
        // because mesh was dumped first.
        LuaDump.DumpValue(L, v.sharedMesh, "sharedMesh", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a WDE.WEvent and records the event in dict.
    /// </summary>
    public static void DumpValue(IntPtr L, WDE.WEvent v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEvent, with the same null, visited and depth handling as
    /// the other overloads.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEvent v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a WDE.WEventMove as its target, its driver and its position offset.
    /// </summary>
    public static void DumpValue(IntPtr L, WDE.WEventMove v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.mTarget, "mTarget", lv, dict);
        LuaDump.DumpValue(L, v.mDriver, "mDriver", lv, dict);
        // mPosOffset is dumped through the overload for its declared type, like the two references
        // above.
        LuaDump.DumpValue(L, v.mPosOffset, "mPosOffset", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEventScreenTint, recording it in dict.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventScreenTint v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a CGLuaEventPopText's text fields and timing fields, and its frozenScreen flag.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventPopText v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // title, name and desc are written in that order under keys that match the field names.
        LuaDump.DumpValue(L, v.title, "title", lv, dict);
        LuaDump.DumpValue(L, v.name, "name", lv, dict);
        LuaDump.DumpValue(L, v.desc, "desc", lv, dict);
        LuaDump.DumpValue(L, v.speed, "speed", lv, dict);
        LuaDump.DumpValue(L, v.waitTime, "waitTime", lv, dict);
        LuaDump.DumpValue(L, v.timeout, "timeout", lv, dict);
        LuaDump.DumpValue(L, v.frozenScreen, "frozenScreen", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEventPostGaussianBlur.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventPostGaussianBlur v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a WDE.WDrama as the single entry identity.
    /// </summary>
    public static void DumpValue(IntPtr L, WDE.WDrama v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.identity, "identity", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEventPlayOther.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventPlayOther v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEventUITween.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventUITween v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for a CGLuaEventShake.
    /// </summary>
    public static void DumpValue(IntPtr L, CGLuaEventShake v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps two values held on the ECGameInst type. v is used only for the null check and as the
    /// dict key.
    /// </summary>
    public static void DumpValue(IntPtr L, ECGameInst v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, ECGameInst.MaxFlyHei, "MaxFlyHei", lv, dict);
        // The shadow type is an enum cast to int, so Lua gets its number.
        LuaDump.DumpValue(L, (int) ECGameInst.CurShadowType, "CurShadowType", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps a Battery as its single value field.
    /// </summary>
    public static void DumpValue(IntPtr L, Battery v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.value, "value", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps an ECUIInput as its single value field, keyed "value" like the Battery dump.
    /// </summary>
    public static void DumpValue(IntPtr L, ECUIInput v, string name, int lv, Dictionary<object, bool> dict)
    {
      if ((UnityEngine.Object) v == (UnityEngine.Object) null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDump.DumpValue(L, v.value, "value", lv, dict);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Writes an empty table for an ECInputCtrl. The plain null comparison here makes no cast to
    /// UnityEngine.Object.
    /// </summary>
    public static void DumpValue(IntPtr L, ECInputCtrl v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_rawset(L, -3);
      }
    }

    /// <summary>
    /// Dumps camera mode flags, pitch limits and references held on the MainCamera type. v is used
    /// only for the null check and as the dict key.
    /// </summary>
    public static void DumpValue(IntPtr L, MainCamera v, string name, int lv, Dictionary<object, bool> dict)
    {
      if (v == null)
        return;
      bool b = false;
      if (dict.TryGetValue((object) v, out b))
      {
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_pushstring(L, "AlreadyExported");
        LuaDLL.lua_rawset(L, -3);
      }
      else
      {
        dict.Add((object) v, true);
        int num = 0;
        if (lv > LuaDump.max_dump_lv)
          return;
        ++lv;
        LuaDLL.lua_pushstring(L, name);
        LuaDLL.lua_newtable(L);
        // Every entry is read from the type, so two MainCamera instances produce identical tables.
        // The second one is not marked AlreadyExported, because dict is keyed by the instance.
        LuaDump.DumpValue(L, MainCamera.s_controledCamera, "s_controledCamera", lv, dict);
        LuaDump.DumpValue(L, MainCamera.automovemode, "automovemode", lv, dict);
        LuaDump.DumpValue(L, MainCamera.glidemode, "glidemode", lv, dict);
        LuaDump.DumpValue(L, MainCamera.lockmode, "lockmode", lv, dict);
        LuaDump.DumpValue(L, MainCamera.hostrunspeed, "hostrunspeed", lv, dict);
        LuaDump.DumpValue(L, MainCamera.targethei, "targethei", lv, dict);
        // host goes through the overload for its declared type, and so may recurse into a large
        // object graph that max_dump_lv and dict then limit.
        LuaDump.DumpValue(L, MainCamera.host, "host", lv, dict);
        LuaDump.DumpValue(L, MainCamera.cgfollowmode, "cgfollowmode", lv, dict);
        LuaDump.DumpValue(L, MainCamera.isLoginCam, "isLoginCam", lv, dict);
        LuaDump.DumpValue(L, MainCamera.minpitch, "minpitch", lv, dict);
        LuaDump.DumpValue(L, MainCamera.maxpitch, "maxpitch", lv, dict);
        // Pops name and the camera table into the parent, completing the same push, fill and
        // rawset sequence as every other overload.
        LuaDLL.lua_rawset(L, -3);
      }
    }
  }
}
