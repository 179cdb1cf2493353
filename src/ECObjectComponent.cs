/*
 * Connects a scene object to its Lua-side object, held as a registry reference, and runs its
 * per-frame movement behaviors, timers and region checks. InitObjRef must run first: it stores the
 * Lua reference and the transform, and it creates the jump and glide state for the host. The
 * Add*Behavior methods keep at most one behavior of each type in the list. Update ticks these
 * behaviors and then prunes finished ones into ECBehaviorCache. Lua events (click, region change,
 * freefall, stop jump and similar) call methods on the Lua object with the object itself as the
 * first argument. The host publishes its position in the static HostPos, and every other object
 * turns that into a distance it stores on its own Lua object.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class ECObjectComponent : MonoBehaviour
{
    /// <summary>
    /// Jump and glide bookkeeping that only host objects carry.
    /// </summary>
    class HostData
    {
        public int m_iJumpCount;
        public Vector3 m_vJumpDir;
        public float m_fGlideRushLandSwitchTime;
        public bool m_bGlideLastFrameRush;
        public bool m_bLastGlide;
    }
    /// <summary>
    /// Stays null unless InitObjRef ran with is_host true, so the getters below and every method
    /// that touches jump count need a host object.
    /// </summary>
    private HostData m_HostData = null;
    public int JumpCount { get { return m_HostData.m_iJumpCount; } }
    public Vector3 JumpDir { get { return m_HostData.m_vJumpDir; } }
    public float GlideLastRushLandSwitchTime { get { return m_HostData.m_fGlideRushLandSwitchTime; } }
    public bool GlideLastFrameRush { get { return m_HostData.m_bGlideLastFrameRush; } }
    public bool LastGlide { get { return m_HostData.m_bLastGlide; } }
    /// <summary>
    /// Records that the last state was a glide, together with its rush flag and switch time.
    /// RecoverGlideMoveState later restores the defaults that InitObjRef set.
    /// </summary>
    public void BackupGlideMoveState(bool bLastRush, float fSwithTime)
    {
        m_HostData.m_bLastGlide = true;
        m_HostData.m_fGlideRushLandSwitchTime = fSwithTime;
        m_HostData.m_bGlideLastFrameRush = bLastRush;
    }
    public void RecoverGlideMoveState()
    {
        m_HostData.m_bLastGlide = false;
        m_HostData.m_fGlideRushLandSwitchTime = 0.0f;
        m_HostData.m_bGlideLastFrameRush = true;
    }

    /// <summary>
    /// Returns true as soon as any valid behavior reports horizontal movement, and false when the
    /// list is empty.
    /// </summary>
    public bool IsMovingHorizontal()
    {
        LinkedList<ECBehavior>.Enumerator it = m_BehaviorList.GetEnumerator();
        while (it.MoveNext())
        {
            ECBehavior beh = it.Current;
            if (beh != null && beh.IsValid && beh.IsMovingHorizontal())
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Stores the Lua registry reference, which this component then owns and releases in Unref, and
    /// caches the transform that Update and CalcDistToHost read.
    /// </summary>
    public void InitObjRef(int ObjRef, bool is_host)
    {
        // A second call releases the earlier reference, logs an error and still takes the new one.
        if (m_LuaECObject != LUAREF.LUA_NOREF)
        {
            if (wLua.L != null)
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
            Debug.LogError("set ObjRef only once");
        }
        m_LuaECObject = ObjRef;
        IsHost = is_host;
        m_Trans = gameObject.transform;

        if (is_host)
        {
            m_HostData = new HostData();
            m_HostData.m_iJumpCount = 0;
            m_HostData.m_vJumpDir = Vector3.forward;
            m_HostData.m_fGlideRushLandSwitchTime = 0.0f;
            m_HostData.m_bGlideLastFrameRush = true;
            m_HostData.m_bLastGlide = false;
        }
    }
    /// <summary>
    /// Starts far in the past, so a non-host object computes its distance on its first Update,
    /// since any CurTime of 0 or more exceeds -999.5.
    /// </summary>
    private float m_LastUpdateTime = -1000.0f;
    /// <summary>
    /// Created on first AddTimer and registered against this gameObject.
    /// </summary>
    private ECTimerList m_TimerList = null;
    /// <summary>
    /// Created on first AddRegion; ClearRegions sets it back to null, which stops region checks in
    /// Update.
    /// </summary>
    private RegionList m_Regions = null;

    /// <summary>
    /// AddBehavior replaces a node of the same type in place, so each behavior type appears at most
    /// once here. Invalid entries stay in the list until the second pass of Update removes them.
    /// </summary>
    private LinkedList<ECBehavior> m_BehaviorList = new LinkedList<ECBehavior>();
    /// <summary>
    /// Holds LUA_NOREF until InitObjRef sets it; Unref puts it back to LUA_NOREF.
    /// </summary>
    private int m_LuaECObject = LUAREF.LUA_NOREF;
    public bool IsHost = false;
    /// <summary>
    /// Static switch: when false, both SetHudTextString overloads return at once for every object.
    /// </summary>
    public static bool EnableHudText = true;

    Transform m_Trans = null;
    ECPateTextComponent m_ptc = null;
    int m_orientation_type = 0;
    public int OrientationType
    {
        get { return m_orientation_type; }
        set { m_orientation_type = value; }
    }


    /// <summary>
    /// Calls obj:OnClick() on the Lua object. The object table is pushed first, then the function
    /// and the table again as self, and the last pop removes the table pushed first.
    /// </summary>
    public void OnClick()
    {
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnClick");
        LuaDLL.lua_pushvalue(l, -2);
        wLua.L.Call(1);
        LuaDLL.lua_pop(l, 1);
    }
    /// <summary>
    /// Releasing only when a Lua state exists lets this run during teardown. Resetting to LUA_NOREF
    /// stops a second release.
    /// </summary>
    void Unref()
    {
        if (m_LuaECObject != LUAREF.LUA_NOREF)
        {
            if (wLua.L != null)
                LuaStatic.lua_unref(wLua.L.L, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
            m_LuaECObject = LUAREF.LUA_NOREF;
        }
    }
    /// <summary>
    /// Reused 2D buffer that carries world x and z into RegionList.Tick without allocating each
    /// frame.
    /// </summary>
    private Vector2 pos2 = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// SetData runs after AddBehavior, so ECObj is already set and any older behavior of the same
    /// type has already been ended with Clear.
    /// </summary>
    public void AddMoveBehavior(BehaviorSubType eSubType, Vector3 dest, float speed, bool bProjShadow, bool bToGround, bool bTurnWhenMove, OnBehaviorFinsh onBehaviorFinish)
    {
        ECMoveBehavior mb = ECMoveBehavior.Create();
        AddBehavior(mb);
        mb.SetData(eSubType, dest, speed, bProjShadow, bToGround, bTurnWhenMove, onBehaviorFinish);
    }

    /// <summary>
    /// Changes the running HPMove behavior in place; it does nothing when none is valid. Needs
    /// HostData.
    /// </summary>
    public void ChangeHPMoveBehParam(BehaviorSubType eSubType, float freefallDur, FlyUpDown eFlyUpDown, Vector3 dest, float speed, bool isSkillMove, bool bFreefallVertdown, float JumpVertSpeed, int JumpCount, OnBehaviorFinsh onBehaviorFinish)
    {
        ECHPMoveBehavior hpmb = GetBehavior(BehaviorType.HPMove) as ECHPMoveBehavior;
        if (hpmb != null)
        {
            hpmb.ChangeParam(eSubType, freefallDur, eFlyUpDown, dest, speed, isSkillMove, bFreefallVertdown, JumpVertSpeed, JumpCount, onBehaviorFinish);
            // The jump direction is taken only when the count leaves zero. For example, going 0 to
            // 1 stores MoveDir, going 1 to 2 keeps it, and SetObjStopJump resets the count to 0
            // and the direction to forward.
            if(m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
            {
                m_HostData.m_vJumpDir = hpmb.MoveDir;
            }
            m_HostData.m_iJumpCount = JumpCount;
        }
    }

    /// <summary>
    /// With bReUse set and a valid HPMove behavior present, that behavior is reset through
    /// OnRemoved(true, 0) and given new data in its existing list node. Its previous finish
    /// callback is not called here. Otherwise a new one is created and replaces any same-type
    /// entry.
    /// </summary>
    public void AddHPMoveBehavior(bool bReUse, BehaviorSubType eSubType, float freefallDur, FlyUpDown eFlyUpDown, Vector3 dest, float speed, bool isSkillMove, OnBehaviorFinsh onBehaviorFinish,
                                  float SpecJumpSpeedV, float SpecJumpUpG, float SpecJumpDownG, float SpecJumpMaxTime, bool bFreefallVertdown, float JumpVertSpeed, int JumpCount)
    {
        ECHPMoveBehavior hpmb = null;
        if (bReUse)
        {
            hpmb = GetBehavior(BehaviorType.HPMove) as ECHPMoveBehavior;
            if (hpmb != null)
            {
                hpmb.OnRemoved(true, 0);
                hpmb.SetData(eSubType, freefallDur, eFlyUpDown, dest, speed, onBehaviorFinish, isSkillMove,
                             SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, bFreefallVertdown, JumpVertSpeed, JumpCount);
                if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
                {
                    m_HostData.m_vJumpDir = hpmb.MoveDir;
                }
                m_HostData.m_iJumpCount = JumpCount;
                return;
            }
        }
        // This path also runs when bReUse was set but no valid HPMove behavior was found.
        hpmb = ECHPMoveBehavior.Create();
        AddBehavior(hpmb);
        hpmb.SetData(eSubType, freefallDur, eFlyUpDown, dest, speed, onBehaviorFinish, isSkillMove,
                     SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, bFreefallVertdown, JumpVertSpeed, JumpCount);
        if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
        {
            m_HostData.m_vJumpDir = hpmb.MoveDir;
        }
        m_HostData.m_iJumpCount = JumpCount;
    }

    /// <summary>
    /// Same reuse-or-create flow and jump bookkeeping as AddHPMoveBehavior, but for the
    /// HPJoystickMove type and without a destination.
    /// </summary>
    public void AddHPJoystickMoveBehavior(bool bReUse, BehaviorSubType eSubType, float freefallDur, FlyUpDown eFlyUpDown, float speed, bool isSkillMove, OnBehaviorFinsh onBehaviorFinish,
                                          float SpecJumpSpeedV, float SpecJumpUpG, float SpecJumpDownG, float SpecJumpMaxTime, float JumpVertSpeed, int JumpCount)
    {
        ECHPJoystickMoveBehavior hpmb = null;
        if (bReUse)
        {
            hpmb = GetBehavior(BehaviorType.HPJoystickMove) as ECHPJoystickMoveBehavior;
            if (hpmb != null)
            {
                hpmb.OnRemoved(true, 0);
                hpmb.SetData(eSubType, freefallDur, eFlyUpDown, speed, onBehaviorFinish, isSkillMove, SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed, JumpCount);
                if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
                {
                    m_HostData.m_vJumpDir = hpmb.MoveDir;
                }
                m_HostData.m_iJumpCount = JumpCount;
                return;
            }
        }
        hpmb = ECHPJoystickMoveBehavior.Create();
        AddBehavior(hpmb);
        hpmb.SetData(eSubType, freefallDur, eFlyUpDown, speed, onBehaviorFinish, isSkillMove,
                     SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed, JumpCount);
        if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
        {
            m_HostData.m_vJumpDir = hpmb.MoveDir;
        }
        m_HostData.m_iJumpCount = JumpCount;
    }

    /// <summary>
    /// Same reuse-or-create flow for HPArcMove. It updates no jump state, so it does not touch
    /// HostData.
    /// </summary>
    public void AddHPArcMoveBehavior(bool bReUse, BehaviorSubType eSubType, Vector3 dest
                                        , Vector3 o, float speed, OnBehaviorFinsh onBehaviorFinish)
    {
        ECHPArcMoveBehavior mb = null;
        if (bReUse)
        {
            mb = GetBehavior(BehaviorType.HPArcMove) as ECHPArcMoveBehavior;
            if (mb != null)
            {
                mb.OnRemoved(true, 0);
                mb.SetData(eSubType, dest, o, speed, onBehaviorFinish);
                return;
            }
        }
        mb = ECHPArcMoveBehavior.Create();
        AddBehavior(mb);
        mb.SetData(eSubType, dest, o, speed, onBehaviorFinish);
    }

    /// <summary>
    /// Changes only the speed of a running arc move; it does nothing when none is valid.
    /// </summary>
    public void ChangeHPArcMoveSpeed(float speed)
    {
        ECHPArcMoveBehavior mb = null;
        mb = GetBehavior(BehaviorType.HPArcMove) as ECHPArcMoveBehavior;
        if(mb != null)
        {
            mb.ChangeSpeed(speed);
        }
    }


    /// <summary>
    /// Same reuse-or-create flow and jump bookkeeping as AddHPMoveBehavior, for HPAutoMove, with an
    /// extra gliding flag.
    /// </summary>
    public void AddHPAutoMoveBehavior(bool bReUse, BehaviorSubType eSubType, float freefallDur, FlyUpDown eFlyUpDown, Vector3 dest,
                                  float speed, OnBehaviorFinsh onBehaviorFinish, float SpecJumpSpeedV, float SpecJumpUpG, float SpecJumpDownG, float SpecJumpMaxTime, float JumpVertSpeed, int JumpCount, bool bAutoGliding)
    {
        ECHPAutoMoveBehavior hpmb = null;
        if (bReUse)
        {
            hpmb = GetBehavior(BehaviorType.HPAutoMove) as ECHPAutoMoveBehavior;
            if (hpmb != null)
            {
                hpmb.OnRemoved(true, 0);
                hpmb.SetData(eSubType, freefallDur, eFlyUpDown, dest, speed, onBehaviorFinish,
                             SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed, JumpCount, bAutoGliding);
                if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
                {
                    m_HostData.m_vJumpDir = hpmb.MoveDir;
                }
                m_HostData.m_iJumpCount = JumpCount;
                return;
            }
        }
        hpmb = ECHPAutoMoveBehavior.Create();
        AddBehavior(hpmb);
        hpmb.SetData(eSubType, freefallDur, eFlyUpDown, dest, speed, onBehaviorFinish,
                     SpecJumpSpeedV, SpecJumpUpG, SpecJumpDownG, SpecJumpMaxTime, JumpVertSpeed, JumpCount, bAutoGliding);
        if (m_HostData.m_iJumpCount != JumpCount && m_HostData.m_iJumpCount == 0)
        {
            m_HostData.m_vJumpDir = hpmb.MoveDir;
        }
        m_HostData.m_iJumpCount = JumpCount;
    }
    /// <summary>
    /// Always creates a new turn behavior; AddBehavior ends any existing one of the same type.
    /// </summary>
    public void AddTurnBehavior(Vector3 destdir, float speed, OnBehaviorFinsh onBehaviorFinish)
    {
        ECTurnBehavior tb = ECTurnBehavior.Create();
        AddBehavior(tb);
        tb.SetData(destdir, speed, onBehaviorFinish);
    }

    /// <summary>
    /// Always creates a new behavior; a running SpecJump is ended with Clear by AddBehavior.
    /// </summary>
    public void AddSpecJumpBehavior(int idSkill, Vector3 dest, bool bDestYNeedFix, float height, float last_time, float up_ratio, OnBehaviorFinsh onBehaviorFinish)
    {
        ECSpecJumpBehavior sjb = ECSpecJumpBehavior.Create();
        AddBehavior(sjb);
        sjb.SetData(idSkill, dest, bDestYNeedFix, height, last_time, up_ratio, onBehaviorFinish);
    }

    /// <summary>
    /// The optional height and extension values default to 0 when omitted.
    /// </summary>
    public void AddChargeBehavior(bool bHostPlayer, int idSkill, BehaviorSubType eSubType, Vector3 dest, float last_time, OnBehaviorFinsh onBehaviorFinish,
                                                            float fExt = 0, float fAboveH1 = 0, float fAboveH2 = 0, float fAboveHFinal = 0)
    {
        ECChargeBehavior cb = ECChargeBehavior.Create();
        AddBehavior(cb);
        cb.SetData(bHostPlayer, idSkill, eSubType, dest, last_time, onBehaviorFinish, fExt, fAboveH1, fAboveH2, fAboveHFinal);
    }

    /// <summary>
    /// Searches both Charge and SpecJump behaviors by skill id. An idSkill of -1 matches any valid
    /// one whose skill is not 0.
    /// </summary>
    public bool FindChargeBehavior(int idSkill)
    {
        for (LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First; linkNode != null; linkNode = linkNode.Next)
        {
            ECBehavior beh = linkNode.Value;
            if (beh.Type == BehaviorType.Charge && beh.IsValid)
            {
                ECChargeBehavior cb = (beh as ECChargeBehavior);
                // && binds before ||. With idSkill -1 and Skill 7 the first term is true; with
                // idSkill 7 and Skill 7 the second term is true; with idSkill -1 and Skill 0
                // neither term holds.
                if (idSkill == -1 && cb.Skill != 0 || idSkill == cb.Skill)
                {
                    return true;
                }
            }
            else if (beh.Type == BehaviorType.SpecJump && beh.IsValid)
            {
                ECSpecJumpBehavior sjb = (beh as ECSpecJumpBehavior);
                if (idSkill == -1 && sjb.Skill != 0 || idSkill == sjb.Skill)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Ends matching Charge or SpecJump behaviors with finish state Unknown and leaves them in the
    /// list as invalid, so Update later removes and caches them. With -1 every match is ended; with
    /// a real id only the first is.
    /// </summary>
    public void RemoveChargeBehavior(int idSkill, bool bDragToDest)
    {
        for (LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First; linkNode != null; linkNode = linkNode.Next)
        {
            ECBehavior beh = linkNode.Value;
            bool bBreak = false;
            if (beh.Type == BehaviorType.Charge && beh.IsValid)
            {
                ECChargeBehavior cb = (beh as ECChargeBehavior);
                if (idSkill == -1 && cb.Skill != 0 || idSkill == cb.Skill)
                {
                    bBreak = true;
                }
            }
            else if (beh.Type == BehaviorType.SpecJump && beh.IsValid)
            {
                ECSpecJumpBehavior sjb = (beh as ECSpecJumpBehavior);
                if (idSkill == -1 && sjb.Skill != 0 || idSkill == sjb.Skill)
                {
                    bBreak = true;
                }
            }

            if (bBreak)
            {
                if (bDragToDest)
                {
                    // Moves the object to the behavior's destination before it is ended.
                    beh.DragToDestPos();
                }
                // The order matters: OnRemoved runs first, then the invalid mark, then the
                // callback is cleared once it has run, so it fires only once.
                beh.OnRemoved(false, 0);
                beh.IsValid = false;
                if (beh.OnFinish != null)
                {
                    beh.OnFinish(BehaviorFinishState.Unknown);
                    beh.OnFinish = null;
                }

                if (idSkill != -1)
                    break;
            }


        }
    }

    /// <summary>
    /// Returns 0 when a valid SpecJump took the new target, and 1 when there was none.
    /// </summary>
    public int ChangeSpecJumpTargetPos(Vector3 dest)
    {
        ECSpecJumpBehavior spb = GetBehavior(BehaviorType.SpecJump) as ECSpecJumpBehavior;
        if (spb != null)
        {
            spb.ChangeTargetPos(dest);
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Same 0 or 1 result as ChangeSpecJumpTargetPos, for the Charge behavior.
    /// </summary>
    public int ChangeChargeTargetPos(Vector3 dest)
    {
        ECChargeBehavior spb = GetBehavior(BehaviorType.Charge) as ECChargeBehavior;
        if (spb != null)
        {
            spb.ChangeTargetPos(dest);
            return 0;
        }

        return 1;
    }

    /// <summary>
    /// Sets the owner and then either replaces the same-type node or appends the behavior at the
    /// end of the list.
    /// </summary>
    public void AddBehavior(ECBehavior beh)
    {
        beh.ECObj = this;
        for (LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First; linkNode != null; linkNode = linkNode.Next)
        {
            ECBehavior bh = linkNode.Value;
            if (bh.Type == beh.Type)
            {
                // A still-valid predecessor is ended with Clear before it is displaced. An
                // already-invalid one is only swapped out.
                if (bh.IsValid)
                {
                    bh.OnRemoved(true, 0);
                    bh.IsValid = false;
                    if (bh.OnFinish != null)
                    {
                        bh.OnFinish(BehaviorFinishState.Clear);
                        bh.OnFinish = null;
                    }
                }
                // The new behavior takes over the old node's position, and the displaced one goes
                // straight to the cache, so Update never sees it again.
                linkNode.Value = beh;
                ECBehaviorCache.Instance.CacheBehavior(bh);
                return;
            }
        }
        m_BehaviorList.AddLast(beh);
    }
    /// <summary>
    /// Ends only the first valid behavior of the type with Clear and passes param to OnRemoved. The
    /// node stays in the list until Update prunes it.
    /// </summary>
    public void RemoveBehavior(BehaviorType type, int param)
    {
        for (LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First; linkNode != null; linkNode = linkNode.Next)
        {
            ECBehavior bh = linkNode.Value;
            if (bh.Type == type && bh.IsValid)
            {
                bh.OnRemoved(false, param);
                bh.IsValid = false;
                if (bh.OnFinish != null)
                {
                    bh.OnFinish(BehaviorFinishState.Clear);
                    bh.OnFinish = null;
                }
                break;
            }
        }
    }

    /// <summary>
    /// When a Lua state exists, each valid behavior is ended with Clear and then cached. The list
    /// is emptied in every case.
    /// </summary>
    public void ClearAllBehavior()
    {
        LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First;

        if (wLua.L != null)
        {
            while (linkNode != null)
            {
                ECBehavior bh = linkNode.Value;
                if (bh.IsValid)
                {
                    bh.OnRemoved(false, 0);
                    bh.IsValid = false;
                    if (bh.OnFinish != null)
                    {
                        bh.OnFinish(BehaviorFinishState.Clear);
                        bh.OnFinish = null;

                    }
                    ECBehaviorCache.Instance.CacheBehavior(bh);
                }
                linkNode = linkNode.Next;
            }
        }
        m_BehaviorList.Clear();
    }
    /// <summary>
    /// Returns the first valid behavior of the type, or null; invalid entries awaiting pruning are
    /// skipped.
    /// </summary>
    public ECBehavior GetBehavior(BehaviorType type)
    {
        LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First;
        while (linkNode != null)
        {
            ECBehavior bh = linkNode.Value;
            if (bh.Type == type && bh.IsValid)
            {
                return bh;
            }
            linkNode = linkNode.Next;
        }
        return null;
    }

    /// <summary>
    /// Unpacks color as RGBA with red in the top byte. For example, 0xFF8000FF gives r 1, g about
    /// 0.5, b 0 and a 1.
    /// </summary>
    public void SetHudTextString(string content, uint color, float delay)
    {
        if (!EnableHudText) return;

        Color fc = new Color();
        uint mask = 0xff;
        uint res = color & mask;
        fc.a = res / 255.0f;
        res = (color >> 8) & mask;
        fc.b = res / 255.0f;
        res = (color >> 16) & mask;
        fc.g = res / 255.0f;
        res = (color >> 24) & mask;
        fc.r = res / 255.0f;
        // The text component is added on first use and reused after that.
        if (m_ptc == null)
        {
            m_ptc = gameObject.AddComponent<ECPateTextComponent>();
        }
        m_ptc.SetHudTextString(content, fc, delay);
    }

    /// <summary>
    /// Passes all arguments through to SetHudTextString2, with the same global switch and lazy
    /// component creation.
    /// </summary>
    public void SetHudTextString(string text, string fontName, int fontSize, float lifeTime,
        Vector3 velocity, float fGravity, bool canOverlapped,
        float staticTime, int alphaCurveID, int scaleCurveID)
    {
        if (!EnableHudText) return;

        if (m_ptc == null)
        {
            m_ptc = gameObject.AddComponent<ECPateTextComponent>();
        }

        m_ptc.SetHudTextString2(text, fontName, fontSize, lifeTime, velocity, fGravity,
            canOverlapped, staticTime, alphaCurveID, scaleCurveID);
    }

    /// <summary>
    /// Creates and registers the timer list on first use and returns the id that list gives the new
    /// timer.
    /// </summary>
    public int AddTimer(float ttl, bool bOnce, int cb, int cbparam, bool rightNow = false)
    {
        if (m_TimerList == null)
        {
            m_TimerList = new ECTimerList();
            ECTimerList.RegisterTimerList(m_TimerList, gameObject);
        }
        return m_TimerList.AddTimer(ttl, bOnce, cb, cbparam, rightNow);
    }
    /// <summary>
    /// Returns 0 when no timer was ever added; otherwise returns the timer list's result.
    /// </summary>
    public int DelayTimer(int id, float ttl, float maxDurationToRemove = -1)
    {
        if (m_TimerList == null)
            return 0;

        return m_TimerList.DelayTimer(id, ttl, maxDurationToRemove);
    }

    public void RemoveTimer(int id)
    {
        if (m_TimerList != null)
            m_TimerList.RemoveTimer(id);
    }
    public void ResetTimer(int id, float ttl_new = -1)
    {
        if (m_TimerList != null)
        {
            m_TimerList.ResetTimer(id, ttl_new);
        }
    }
    /// <summary>
    /// Both print helpers return an empty string before any timer exists.
    /// </summary>
    public string PrintTimer(int id)
    {
        if (m_TimerList != null)
        {
            return m_TimerList.PrintTimer(id);
        }
        return String.Empty;
    }
    public string PrintAllTimers()
    {
        if (m_TimerList != null)
        {
            return m_TimerList.PrintAllTimers();
        }
        return String.Empty;
    }


    public void AddRegion(int id, float l, float t, float r, float b)
    {
        if (m_Regions == null)
            m_Regions = new RegionList();
        m_Regions.AddRegion(id, l, t, r, b);
    }

    public void ClearRegions()
    {
        m_Regions = null;
    }
    /// <summary>
    /// Static and so shared by all instances. The host writes it each frame and other objects read
    /// it in CalcDistToHost, so their distance is only as fresh as the host's last Update.
    /// </summary>
    static private Vector3 HostPos;
    /// <summary>
    /// Each frame runs timers first, then region change, then behavior ticks and pruning, then the
    /// host position or the distance refresh. Any exception is logged and does not leave this
    /// method.
    /// </summary>
    void Update()
    {
        try
        {
            if (m_TimerList != null)
            {
                m_TimerList.Tick();
            }

            if (m_Regions != null)
            {
                // Regions are tested in the horizontal plane: world x maps to the vector's x and
                // world z to its y.
                Vector3 pos = m_Trans.position;
                pos2.x = pos.x;
                pos2.y = pos.z;
                // When Tick returns true, obj:OnChangeRegion(CurRegion) is called in Lua, with the
                // same stack handling as OnClick.
                if (m_Regions.Tick(pos2))
                {
                    int curRegion = m_Regions.CurRegion;
                    IntPtr l = wLua.L.L;
                    LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
                    LuaDLL.lua_getfield(l, -1, "OnChangeRegion");
                    LuaDLL.lua_pushvalue(l, -2);
                    LuaDLL.lua_pushinteger(l, curRegion);
                    wLua.L.Call(2);
                    LuaDLL.lua_pop(l, 1);
                }
            }

            if (m_BehaviorList.Count > 0)
            {
                float dt = EntryPoint.DeltaTime;
                LinkedListNode<ECBehavior> linkNode = m_BehaviorList.First;
                while (linkNode != null)
                {
                    ECBehavior beh = linkNode.Value;
                    // A behavior is finished when Tick returns true. It is then removed, marked
                    // invalid and given its own FinishState, or Success if that state is still
                    // Unknown.
                    if (beh.IsValid && beh.Tick(dt))
                    {
                        beh.OnRemoved(false, 0);
                        beh.IsValid = false;
                        if (beh.OnFinish != null)
                        {
                            if (beh.FinishState != BehaviorFinishState.Unknown)
                            {
                                beh.OnFinish(beh.FinishState);
                            }
                            else
                            {
                                beh.OnFinish(BehaviorFinishState.Success);
                            }
                            beh.OnFinish = null;
                        }
                        linkNode = linkNode.Next;
                        continue;
                    }

                    linkNode = linkNode.Next;
                }

                // The second pass unlinks every invalid node, whether this tick or an earlier
                // removal invalidated it. It saves Next before Remove and returns the behavior to
                // the cache.
                linkNode = m_BehaviorList.First;
                while (linkNode != null)
                {
                    ECBehavior beh = linkNode.Value;
                    if (!beh.IsValid)
                    {
                        LinkedListNode<ECBehavior> ln = linkNode.Next;
                        m_BehaviorList.Remove(linkNode);
                        ECBehaviorCache.Instance.CacheBehavior(beh);
                        linkNode = ln;
                        continue;
                    }

                    linkNode = linkNode.Next;
                }
            }

            if (IsHost)
            {
                // 记录Host的位置并传给着色器
                HostPos = m_Trans.position;
                // Publishes the host position as a global shader vector, with w set to 1.
                Shader.SetGlobalVector("_HostPos", new Vector4(HostPos.x, HostPos.y, HostPos.z, 1.0f));
            }
            else
            {
                float curTime = EntryPoint.CurTime;
                // Other objects refresh their distance at most every 0.5 seconds of CurTime.
                if (curTime > m_LastUpdateTime + 0.5f)
                {
                    m_LastUpdateTime = curTime;
                    // 计算其他人到Host的距离
                    CalcDistToHost();
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Horizontal distance only: an object at x 3, z 4 with the host at the origin gets 5, whatever
    /// the heights. The result is written to the Lua field m_DistToHost, and no function is called.
    /// </summary>
    void CalcDistToHost()
    {
        Vector3 pos = m_Trans.position;
        double x = pos.x - HostPos.x;
        double z = pos.z - HostPos.z;
        double dist = Math.Sqrt(x * x + z * z);
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_pushnumber(l, dist);
        LuaDLL.lua_setfield(l, -2, "m_DistToHost");
        LuaDLL.lua_pop(l, 1);
    }

    // 目标开始下落
    public void SetObjStartFreefall(float fGndHei, bool bVertDown, bool bCancelGlide = false)
    {
        // Calls obj:OnStartFreefall(fGndHei, bVertDown, bCancelGlide, nil), giving 5 arguments
        // counting self.
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnStartFreefall");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushnumber(l, fGndHei);
        LuaDLL.lua_pushboolean(l, bVertDown);
        LuaDLL.lua_pushboolean(l, bCancelGlide);
        LuaDLL.lua_pushnil(l);
        wLua.L.Call(5);
        LuaDLL.lua_pop(l, 1);
    }

    /// <summary>
    /// Calls obj:OnStopFreefall with a fixed integer and bMoveEnd. The three stop methods that
    /// follow build the same stack.
    /// </summary>
    public void SetObjStopFreefall(bool bMoveEnd)
    {
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnStopFreefall");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushinteger(l, 100);
        LuaDLL.lua_pushboolean(l, bMoveEnd);
        wLua.L.Call(3);
        LuaDLL.lua_pop(l, 1);
    }

    public void SetObjStopSpecJump(bool bMoveEnd)
    {
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnStopSpecJump");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushinteger(l, 100);
        LuaDLL.lua_pushboolean(l, bMoveEnd);
        wLua.L.Call(3);
        LuaDLL.lua_pop(l, 1);
    }

    /// <summary>
    /// Resets the host jump count and direction before notifying Lua, so the next jump captures a
    /// fresh direction. Needs HostData.
    /// </summary>
    public void SetObjStopJump(bool bMoveEnd)
    {
        m_HostData.m_iJumpCount = 0;
        m_HostData.m_vJumpDir = Vector3.forward;
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnStopJump");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushinteger(l, 100);
        LuaDLL.lua_pushboolean(l, bMoveEnd);
        wLua.L.Call(3);
        LuaDLL.lua_pop(l, 1);
    }

    public void SetObjStopGlide(bool bMoveEnd)
    {
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "OnStopGlide");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushinteger(l, 100);
        LuaDLL.lua_pushboolean(l, bMoveEnd);
        wLua.L.Call(3);
        LuaDLL.lua_pop(l, 1);
    }

    /// <summary>
    /// Calls obj:SetAnimFlyUpDown(fDirY, bReplayAnim).
    /// </summary>
    public void SetObjAnimFlyUpDown(float fDirY, bool bReplayAnim)
    {
        IntPtr l = wLua.L.L;
        LuaDLL.lua_rawgeti(l, LuaIndexes.LUA_REGISTRYINDEX, m_LuaECObject);
        LuaDLL.lua_getfield(l, -1, "SetAnimFlyUpDown");
        LuaDLL.lua_pushvalue(l, -2);
        LuaDLL.lua_pushnumber(l, fDirY);
        LuaDLL.lua_pushboolean(l, bReplayAnim);
        wLua.L.Call(3);
        LuaDLL.lua_pop(l, 1);
    }

    /// <summary>
    /// Static flag set once when the application quits, and read by every instance's OnDestroy.
    /// </summary>
    static bool m_isQuiting = false;
    void OnApplicationQuit()
    {
        m_isQuiting = true;
    }
    /// <summary>
    /// During application quit, cleanup is skipped, so no behavior callbacks, reference release or
    /// timer unregistration run. Otherwise behaviors are ended first, then the Lua reference, then
    /// the timer list.
    /// </summary>
    void OnDestroy()
    {
        if (m_isQuiting)
            return;

        try
        {
            ClearAllBehavior();
            Unref();
            if (m_TimerList != null)
            {
                m_TimerList.Clear();
                ECTimerList.UnregisterTimerList(m_TimerList);
                m_TimerList = null;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Restarts the first Animation found on this object or its children each time the component is
    /// enabled.
    /// </summary>
    void OnEnable()
    {
        Animation anim = gameObject.GetComponentInChildren<Animation>();
        if (anim)
        {
            anim.Play();
        }
    }

    /// <summary>
    /// Looks up a child transform named "OnGroundPosNode" and returns its GameObject, or null when
    /// there is none.
    /// </summary>
    public GameObject GetGroundPosNode()
    {
        Transform node = transform.FindChild("OnGroundPosNode");
        return node == null ? null : node.gameObject;
    }
}
