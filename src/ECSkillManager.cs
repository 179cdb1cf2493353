using System;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using LuaInterface;
using UnityEngine;

public class ECCtrlInfo
{
	public e_Ctrl_Type Type;
	public float TTL;
	public float Displace;
	public int PostType;
	public int JudgeMask;
}

public class ECSkillGfx
{
	public int ID;
	public string FilePath;
	public float BornTime;
	public string RefBone;
	public Vector3 Pos = new Vector3();
	public Vector3 Rot = new Vector3();
	public e_SkillGfxAutoPosRot AutoPosRot;
	public bool AsChild = false;
	public bool SkillTargetPos = false;
	public bool AnmScope = false;
	public bool IsScale = false;
	public bool ToTargetRotation = false;
}

/// <summary>
/// Lookup tables keyed by definition ID, filled by Init. Each loader clears its own maps before
/// reading, so calling Init again reloads from the files.
/// </summary>
public class ECSkillManager
{
	public Dictionary<int, ECSkill> SkillMap = new Dictionary<int, ECSkill>();
	public Dictionary<int, ECPerform> PerformMap = new Dictionary<int, ECPerform>();
	public Dictionary<int, ECSkillGfx> SkillGfxMap = new Dictionary<int, ECSkillGfx>();
	public Dictionary<int, ECSubObjSkill> SubObjectSkillMap = new Dictionary<int, ECSubObjSkill>();
	public Dictionary<int, ECPerform> SubObjectPerformMap = new Dictionary<int, ECPerform>();

	// Methods
	public ECSkill GetSkill(int iSkillID)
	{
		// ID 0 means "no skill" and returns null without a lookup.
		if (iSkillID == 0)
		{
			return null;
		}
		ECSkill eCSkill;
        
		if (SkillMap.TryGetValue(iSkillID, out eCSkill))
		{
			return eCSkill;
		}
		
		return null;
	}

	public ECPerform GetPerform(int iPerfromID)
	{
		if (iPerfromID == 0)
		{
			return null;
		}
		ECPerform eCPerform;
		if (!PerformMap.TryGetValue(iPerfromID, out eCPerform))
		{
			// Unlike GetSkill, a miss here is logged with the current Lua call stack so the
			// requesting script can be traced.
			Debug.LogWarning(string.Format("Failed to get perform, ID: {0}\n{1}", iPerfromID, LuaStatic.GetTraceBack(wLua.L.L, "Lua traceback:")));
			return null;
		}
		return eCPerform;
	}

	public bool HasSkillGfx(int iGfxID)
	{
		// No special case for ID 0 here, unlike GetSkillGfx.
		return SkillGfxMap.ContainsKey(iGfxID);
	}

	public ECSkillGfx GetSkillGfx(int iGfxID)
	{
		if (iGfxID == 0)
		{
			return null;
		}
		ECSkillGfx eCSkillGfx;
		if (!SkillGfxMap.TryGetValue(iGfxID, out eCSkillGfx))
		{
			return null;
		}
		return eCSkillGfx;
	}

	public ECSubObjSkill GetSubObjectSkill(int id)
	{
		if (id == 0)
		{
			return null;
		}
		ECSubObjSkill eCSubObjSkill;
		if (!SubObjectSkillMap.TryGetValue(id, out eCSubObjSkill))
		{
			Debug.LogWarning("Failed to get subobject skill, ID: " + id);
			return null;
		}
		return eCSubObjSkill;
	}

	public ECPerform GetSubObjectPerform(int iPerfromID)
	{
		if (iPerfromID == 0)
		{
			return null;
		}
		ECPerform eCPerform;
		if (!SubObjectPerformMap.TryGetValue(iPerfromID, out eCPerform))
		{
			Debug.LogWarning(string.Format("Failed to get subobject perform, ID: {0}\n{1}", iPerfromID, LuaStatic.GetTraceBack(wLua.L.L, "Lua traceback:")));
			return null;
		}
		return eCPerform;
	}

    /// <summary>
    /// Both files feed the same maps in order, so skill IDs must be unique across the two files. A
    /// duplicate stops the load and returns false, leaving the maps partly filled.
    /// </summary>
    private bool LoadSkillData()
    {
        SkillMap.Clear();
        PerformMap.Clear();
       
        // Holds an attribute name in some places and an attribute value in others.
        string attrib = null;
       
        string[] skillFilePath = { "Configs/SkillData_1.xml", "Configs/SkillData_2.xml" };
        foreach(string path in skillFilePath)
        {
            SecurityParser securityParser = new SecurityParser();
            securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
            SecurityElement securityElement = securityParser.ToXml();
            foreach (SecurityElement securityElement2 in securityElement.Children)
            {
                if (securityElement2 == null)
                {
                    continue;
                }
                // A missing attribute reads as null, and Convert turns null into 0. A non-numeric
                // value throws FormatException.
                int skillId = Convert.ToInt32(securityElement2.Attribute("ID"));
                if (SkillMap.ContainsKey(skillId))
                {
                    Debug.LogWarning("Failed to add skill, ID: " + skillId);
                    return false;
                }
                ECSkill skill = new ECSkill();
                skill.Type = (e_Skill_Type)Convert.ToInt32(securityElement2.Attribute("Type"));
                skill.ID = skillId;
                skill.Name = securityElement2.Attribute("Name");
                skill.Rank = Convert.ToInt32(securityElement2.Attribute("Rank"));
                skill.CtrlRank = Convert.ToInt32(securityElement2.Attribute("CtrlRank"));
                attrib = "Move";
				// An empty value leaves the default, because Convert.ToInt32("") would throw. An
				// absent attribute reads as 0, so false.
				if (securityElement2.Attribute(attrib) != string.Empty)
				{
	                skill.CanPushMove = Convert.ToInt32(securityElement2.Attribute(attrib)) != 0;
				}
				attrib = "CastInCtrl";
				if (securityElement2.Attribute(attrib) != string.Empty)
				{
					skill.CastInCtrl = Convert.ToInt32(securityElement2.Attribute(attrib)) != 0;
                }

                skill.MinDistance = Convert.ToSingle(securityElement2.Attribute("MinDistance"));
                skill.MaxDistance = Convert.ToSingle(securityElement2.Attribute("MaxDistance"));
                // The skill goes into the map before its children are parsed. The same object is
                // then filled in place.
                SkillMap[skill.ID] = skill;
                foreach (SecurityElement securityElement3 in securityElement2.Children)
                {
                    if (securityElement3 == null)
                    {
                        continue;
                    }
                    if (securityElement3.Tag == "Perform")
                    {
                        int performId = Convert.ToInt32(securityElement3.Attribute("ID"));
                        ECPerform performEntry;
                        // Perform IDs may be shared between skills. The first definition wins, and
                        // later Perform elements with that ID only reference it; their other
                        // attributes are ignored.
                        if (!PerformMap.TryGetValue(performId, out performEntry))
                        {
                            performEntry = new ECPerform();
                            performEntry.Type = (e_Perform_Type)Convert.ToInt32(securityElement3.Attribute("Type"));
                            performEntry.Type2 = (e_Perform_Type2)Convert.ToInt32(securityElement3.Attribute("PerformType"));
                            performEntry.ID = performId;
                            performEntry.TTL = Convert.ToSingle(securityElement3.Attribute("Time"));
                            performEntry.AnmName = securityElement3.Attribute("AnmName");
							performEntry.AnmDamage = securityElement3.Attribute("AnmDamage");
							// Absent animation names become empty strings, so readers need no null
							// check.
							if (null == performEntry.AnmDamage)
							{
								performEntry.AnmDamage = string.Empty;
							}
							performEntry.AnmVehicle = securityElement3.Attribute("VehiAnim");
							if (null == performEntry.AnmVehicle)
							{
								performEntry.AnmVehicle = string.Empty;
							}
							performEntry.AnmPet = securityElement3.Attribute("AnmPet");
							if (null == performEntry.AnmPet)
							{
								performEntry.AnmPet = string.Empty;
							}
							// Optional values keep the field default when absent.
							attrib = securityElement3.Attribute("FrozenDur");
							if (attrib != null)
							{
								performEntry.FrozenDur = Convert.ToSingle(attrib);
							} 
							attrib = securityElement3.Attribute("FrozenSpeed");
							if (attrib != null)
							{
								performEntry.FrozenSpeed = Convert.ToSingle(attrib);
							}    

							attrib = securityElement3.Attribute("RagdollMagMin");
							if (attrib != null)
							{
								performEntry.RagdollMagMin = Convert.ToSingle(attrib);
							}
							attrib = securityElement3.Attribute("RagdollMagMax");
							if (attrib != null)
							{
								performEntry.RagdollMagMax = Convert.ToSingle(attrib);
							}
							attrib = securityElement3.Attribute("HideWeapon");
							// Absent, empty and "0" all mean false.
							performEntry.bHideWeapon = attrib != null && attrib.Length > 0 && Convert.ToInt32(attrib) != 0;
							performEntry.CtrlType = (e_Ctrl_Type)Convert.ToInt32(securityElement3.Attribute("CtrlType1"));
                            performEntry.CtrlArg = (e_Ctrl_Arg)Convert.ToInt32(securityElement3.Attribute("CtrlType2"));
                            performEntry.Grab = Convert.ToInt32(securityElement3.Attribute("IsGrab")) != 0;
                            performEntry.Weak = Convert.ToInt32(securityElement3.Attribute("IsWeak")) != 0;
                            performEntry.AttackType = (EXP_ATTACK_TYPE)Convert.ToInt32(securityElement3.Attribute("AttackType"));
                            performEntry.Att = Convert.ToInt32(securityElement3.Attribute("Att"));
							performEntry.HitGfxID = Convert.ToInt32(securityElement3.Attribute("HitGfx"));
							performEntry.HitSfxID = Convert.ToInt32(securityElement3.Attribute("HitSfx"));
                            performEntry.ShoutOdds = Convert.ToSingle(securityElement3.Attribute("ShoutOdds"));
                            // Attributes SkillGfxID1..SkillGfxID4 fill slots 0..3, so SkillGfxIDs
                            // must hold at least four entries. Absent ones read as 0.
                            for (int i = 0; i < 4; i++)
                            {
                                string text8 = string.Format("SkillGfxID{0}", i + 1);
                                performEntry.SkillGfxIDs[i] = Convert.ToInt32(securityElement3.Attribute(text8));
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                string text9 = string.Format("SkillSfxID{0}", i + 1);
                                performEntry.SkillSfxIDs[i] = Convert.ToInt32(securityElement3.Attribute(text9));
                            }
                            PerformMap[performId] = performEntry;
                        }
                        // A reused perform is still added, so the same object can appear in
                        // several skills' lists. PerformCount always equals the list length.
                        skill.PerformList.Add(performEntry);
                        skill.PerformCount = skill.PerformList.Count;
                        string text10 = securityElement3.Attribute("Force");
                        // Force must be present on every Perform element. Only values longer than
                        // one character are kept, so a lone "0" is dropped.
                        if (text10.Length > 1)
                        {
                            skill.ForceParams.Add(text10);
                        }
                        // Skill duration is the sum of its performs, e.g. performs of 0.5 and 1.2
                        // give 1.7.
                        skill.TTL += performEntry.TTL;
                    }
                    else if (securityElement3.Tag == "ChangeSelfPosInfo")
                    {
                        // If several ChangeSelfPosInfo elements appear, the last one's values
                        // stand.
                        skill.ChangeSelfPos = true;
                        skill.ChangeSelfPosPerformIdx = Convert.ToInt32(securityElement3.Attribute("PerformIdx"));
                        skill.ChangeSelfPosType = (e_ChangeSelfPos_Type)Convert.ToInt32(securityElement3.Attribute("Type"));
                        skill.DistToDestRatio = Convert.ToSingle(securityElement3.Attribute("DistToDestRatio"));
                        skill.MinDisplace = Convert.ToSingle(securityElement3.Attribute("MinDisplace"));
                        skill.MaxDisplace = Convert.ToSingle(securityElement3.Attribute("MaxDisplace"));
                        // Only the exact value 1 counts as true.
                        skill.Passable = (Convert.ToInt32(securityElement3.Attribute("Pass")) == 1);
                        skill.ServerMove = (Convert.ToInt32(securityElement3.Attribute("ServerMove")) == 1);
                        skill.MultiMove = (Convert.ToInt32(securityElement3.Attribute("MultiMove")) == 1);
                    }
                    else if(securityElement3.Tag == "MoveJumpInfo")
                    {
                        ECSkillMoveJumpInfo info = new ECSkillMoveJumpInfo();
                        info.Type = (e_SkillMoveJumpInfo_Type)Convert.ToInt32(securityElement3.Attribute("Type"));
                        info.PerformIdx = Convert.ToInt32(securityElement3.Attribute("PerformIdx"));
                        info.BeginTime = Convert.ToSingle(securityElement3.Attribute("BeginTime"));
                        info.EndTime = Convert.ToSingle(securityElement3.Attribute("EndTime"));
                        info.UpTimeRatio = Convert.ToSingle(securityElement3.Attribute("UpTimeRatio"));
                        info.UpDisplace = Convert.ToSingle(securityElement3.Attribute("UpAcceleration"));
                        skill.SkillMoveJumpInfoList.Add(info);
                    }
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// A duplicate gfx ID stops the load and returns false, with earlier entries kept.
    /// </summary>
    private bool LoadSkillGfxData()
    {
        SkillGfxMap.Clear();
        string path = "Configs/SkillGfxData.xml";
        SecurityParser securityParser = new SecurityParser();
        securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
        SecurityElement securityElement = securityParser.ToXml();
        foreach (SecurityElement securityElement2 in securityElement.Children)
        {
            if (securityElement2 == null)
            {
                continue;
            }
            int skillGfxId = Convert.ToInt32(securityElement2.Attribute("ID"));
            if (SkillGfxMap.ContainsKey(skillGfxId))
            {
                Debug.LogWarning(string.Format("Failed to add existed skill gfx", new object[0]));
                return false;
            }
            ECSkillGfx skillGfx = new ECSkillGfx();
            skillGfx.ID = Convert.ToInt32(securityElement2.Attribute("ID"));
            skillGfx.FilePath = securityElement2.Attribute("FilePath");
            skillGfx.BornTime = Convert.ToSingle(securityElement2.Attribute("Time"));
            skillGfx.RefBone = securityElement2.Attribute("RefBone");
            skillGfx.Pos.x = Convert.ToSingle(securityElement2.Attribute("Pos_x"));
            skillGfx.Pos.y = Convert.ToSingle(securityElement2.Attribute("Pos_y"));
            skillGfx.Pos.z = Convert.ToSingle(securityElement2.Attribute("Pos_z"));
            skillGfx.Rot.x = Convert.ToSingle(securityElement2.Attribute("Rot_x"));
            skillGfx.Rot.y = Convert.ToSingle(securityElement2.Attribute("Rot_y"));
            skillGfx.Rot.z = Convert.ToSingle(securityElement2.Attribute("Rot_z"));
            // Convert.ToBoolean accepts only "True"/"False" (any case). An absent attribute gives
            // false, and "1" or "0" throws FormatException.
            skillGfx.AsChild = Convert.ToBoolean(securityElement2.Attribute("AsChild"));
            skillGfx.SkillTargetPos = Convert.ToBoolean(securityElement2.Attribute("SkillTargetPos"));
            skillGfx.AnmScope = Convert.ToBoolean(securityElement2.Attribute("AnmScope"));
            skillGfx.AutoPosRot = (e_SkillGfxAutoPosRot)Convert.ToInt32(securityElement2.Attribute("AutoPosRot"));
            skillGfx.IsScale = Convert.ToBoolean(securityElement2.Attribute("IsScale"));
            skillGfx.ToTargetRotation = Convert.ToBoolean(securityElement2.Attribute("ToTargetRotation"));
            SkillGfxMap[skillGfx.ID] = skillGfx;
        }
        return true;
    }

    /// <summary>
    /// Duplicate sub-object skill IDs abort the load. Duplicate perform IDs do not: a later one
    /// overwrites the earlier entry in SubObjectPerformMap, while both stay in their own skills'
    /// lists.
    /// </summary>
    private bool LoadSubObjectSkillData()
    {
        SubObjectSkillMap.Clear();
        SubObjectPerformMap.Clear();
        string path = "Configs/SubObjectSkillData_1.xml";
        SecurityParser securityParser = new SecurityParser();
        securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
        SecurityElement securityElement = securityParser.ToXml();
        foreach (SecurityElement securityElement2 in securityElement.Children)
        {
            if (securityElement2 == null)
            {
                continue;
            }
            int subObjSkillId = Convert.ToInt32(securityElement2.Attribute("ID"));
            if (SubObjectSkillMap.ContainsKey(subObjSkillId))
            {
                Debug.LogWarning("Failed to add subobject skill, ID: " + subObjSkillId);
                return false;
            }
            ECSubObjSkill subObjSkill = new ECSubObjSkill();
            subObjSkill.ID = subObjSkillId;
            foreach (SecurityElement securityElement3 in securityElement2.Children)
            {
                if (securityElement3 == null)
                {
                    continue;
                }
                if (securityElement3.Tag == "Perform")
                {
                    ECPerform performEntry = new ECPerform();
                    performEntry.Type = (e_Perform_Type)Convert.ToInt32(securityElement3.Attribute("Type"));
                    performEntry.ID = Convert.ToInt32(securityElement3.Attribute("ID"));
					// Sub-object performs carry a single gfx ID, stored in slot 0.
					performEntry.SkillGfxIDs[0] = Convert.ToInt32(securityElement3.Attribute("GfxID"));
					performEntry.HitGfxID = Convert.ToInt32(securityElement3.Attribute("HitGfx"));
					performEntry.HitSfxID = Convert.ToInt32(securityElement3.Attribute("HitSfx"));
                    subObjSkill.PerformList.Add(performEntry);
                    SubObjectPerformMap[performEntry.ID] = performEntry;
                }
            }
            SubObjectSkillMap[subObjSkillId] = subObjSkill;
        }
        return true;
    }

    /// <summary>
    /// Loads in a fixed order and stops at the first failure. Maps of loaders not yet run keep
    /// their previous contents.
    /// </summary>
    public bool Init()
    {
        if (!LoadSkillData())
        {
            Debug.LogWarning("Failed to load skill data");
            return false;
        }
        if (!LoadSkillGfxData())
        {
            Debug.LogWarning("Failed to load skill gfx data");
            return false;
        }
        if (!LoadSubObjectSkillData())
        {
            Debug.LogWarning("Failed to load subobject skill data");
            return false;
        }
        return true;
    }
}
