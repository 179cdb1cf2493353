using System.Collections.Generic;

/// <summary>
/// One skill as ECSkillManager loads it from the skill data: its performs in order, the force
/// parameters, the move/jump pieces and the values of its element. Lua reads and writes it
/// through LuaECSkill.
/// </summary>
public class ECSkill
{
    public int ID;
    public string Name;
    public e_Skill_Type Type;
    public e_SkillClass Class;
    public e_SkillTimeType TimeType;
    public e_SkillTarget_Type AttackType;
    public int Rank;
    public int CtrlRank;
    public bool CanPushMove;
    public bool CastInCtrl;
    public float MinDistance;
    public float MaxDistance;

    public List<ECPerform> PerformList = new List<ECPerform>();
    public int PerformCount;
    // The sum of the performs' TTL.
    public float TTL;
    public List<string> ForceParams = new List<string>();
    public List<ECSkillMoveJumpInfo> SkillMoveJumpInfoList = new List<ECSkillMoveJumpInfo>();

    public bool ChangeSelfPos;
    public int ChangeSelfPosPerformIdx;
    public e_ChangeSelfPos_Type ChangeSelfPosType;
    public float DistToDestRatio;
    public float MinDisplace;
    public float MaxDisplace;
    public bool Passable;
    public bool ServerMove;
    public bool MultiMove;

    public int CooldownID;
    public float CooldownTime;
    public int MountConditionMask;

    // Who runs the skill follows Type: a Client skill is started, updated and stopped by the client;
    // a Mix skill is started by the client and then left to the server; a Server skill is all
    // server-side.
    public bool StartByClient
    {
        get { return Type == e_Skill_Type.Client || Type == e_Skill_Type.Mix; }
    }

    public bool UpdateByClient
    {
        get { return Type == e_Skill_Type.Client; }
    }

    public bool StopByClient
    {
        get { return Type == e_Skill_Type.Client; }
    }

    /// <summary>
    /// The perform at index in PerformList, or null when index is outside the list.
    /// </summary>
    public ECPerform GetPerform(int index)
    {
        if (index < 0 || index >= PerformList.Count)
            return null;
        return PerformList[index];
    }

    /// <summary>
    /// How long the skill lasts: TTL, the sum of its performs' TTL.
    /// </summary>
    public float GetLifeTime()
    {
        return TTL;
    }

    /// <summary>
    /// True for the skill classes that harm the target: attack and curse.
    /// </summary>
    public bool InDamageClass()
    {
        return Class == e_SkillClass.TYPE_ATTACK || Class == e_SkillClass.TYPE_CURSE;
    }

    /// <summary>
    /// True for the skill classes that help the target: bless and bless friend.
    /// </summary>
    public bool InBlessClass()
    {
        return Class == e_SkillClass.TYPE_BLESS || Class == e_SkillClass.TYPE_BLESS_FRIEND;
    }
}
