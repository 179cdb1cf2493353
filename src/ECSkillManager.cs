/*
 * Reads skill definitions from XML config files into dictionaries keyed by ID and answers lookups
 * on them. Init runs three loaders in a fixed order. Each loader clears its own maps, parses one
 * or more files with SecurityParser, and returns false on the first repeated top-level ID; Init
 * then stops before the remaining loaders. Skill performs are shared through PerformMap, so every
 * skill naming the same perform ID gets the same object, built from the first element seen.
 * Lookups return null for ID 0 or an unknown ID, and the perform lookups also log a warning with
 * the current Lua traceback.
 */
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

/// <summary>
/// One effect entry from the gfx config, built by LoadSkillGfxData; the boolean flags stay false
/// when their attribute is absent.
/// </summary>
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
/// Holds every parsed table; the maps stay empty until Init runs, and each reload clears them
/// before parsing again.
/// </summary>
public class ECSkillManager
{
	public Dictionary<int, ECSkill> SkillMap = new Dictionary<int, ECSkill>();
	/// <summary>
	/// Performs of normal skills, keyed by perform ID and shared by every ECSkill.PerformList that
	/// references that ID.
	/// </summary>
	public Dictionary<int, ECPerform> PerformMap = new Dictionary<int, ECPerform>();
	public Dictionary<int, ECSkillGfx> SkillGfxMap = new Dictionary<int, ECSkillGfx>();
	public Dictionary<int, ECSubObjSkill> SubObjectSkillMap = new Dictionary<int, ECSubObjSkill>();
	/// <summary>
	/// Sub-object performs; unlike PerformMap, a later perform with the same ID replaces the entry
	/// here.
	/// </summary>
	public Dictionary<int, ECPerform> SubObjectPerformMap = new Dictionary<int, ECPerform>();

	// Methods
	public ECSkill GetSkill(int iSkillID)
	{
		// ID 0 returns null without a lookup; unlike GetPerform, a missing skill is not logged.
		if (iSkillID == 0)
		{
			return null;
		}
		ECSkill skill;
        
		if (SkillMap.TryGetValue(iSkillID, out skill))
		{
			return skill;
		}
		
		return null;
	}

	public ECPerform GetPerform(int iPerfromID)
	{
		if (iPerfromID == 0)
		{
			return null;
		}
		ECPerform perform;
		// A miss logs a warning with the current Lua call stack appended, then returns null.
		if (!PerformMap.TryGetValue(iPerfromID, out perform))
		{
			Debug.LogWarning(string.Format("Failed to get perform, ID: {0}\n{1}", iPerfromID, LuaStatic.GetTraceBack(wLua.L.L, "Lua traceback:")));
			return null;
		}
		return perform;
	}

	/// <summary>
	/// Plain key check: unlike GetSkillGfx, ID 0 is not special and gives true only if an entry
	/// with key 0 was loaded.
	/// </summary>
	public bool HasSkillGfx(int iGfxID)
	{
		return SkillGfxMap.ContainsKey(iGfxID);
	}

	public ECSkillGfx GetSkillGfx(int iGfxID)
	{
		if (iGfxID == 0)
		{
			return null;
		}
		ECSkillGfx skillGfx;
		if (!SkillGfxMap.TryGetValue(iGfxID, out skillGfx))
		{
			return null;
		}
		return skillGfx;
	}

	public ECSubObjSkill GetSubObjectSkill(int id)
	{
		if (id == 0)
		{
			return null;
		}
		ECSubObjSkill subObjSkill;
		if (!SubObjectSkillMap.TryGetValue(id, out subObjSkill))
		{
			// A miss is logged, but without the Lua traceback that the perform lookups add.
			Debug.LogWarning("Failed to get subobject skill, ID: " + id);
			return null;
		}
		return subObjSkill;
	}

	public ECPerform GetSubObjectPerform(int iPerfromID)
	{
		if (iPerfromID == 0)
		{
			return null;
		}
		ECPerform perform;
		if (!SubObjectPerformMap.TryGetValue(iPerfromID, out perform))
		{
			Debug.LogWarning(string.Format("Failed to get subobject perform, ID: {0}\n{1}", iPerfromID, LuaStatic.GetTraceBack(wLua.L.L, "Lua traceback:")));
			return null;
		}
		return perform;
	}

    /// <summary>
    /// Builds SkillMap and PerformMap from two files read in order. A skill ID may appear only once
    /// across both files; a repeat returns false and leaves the entries parsed so far in the maps.
    /// Each skill's child elements then add performs, position-change data and jump data.
    /// </summary>
    private bool LoadSkillData()
    {
        SkillMap.Clear();
        PerformMap.Clear();
       
        // attrib first holds attribute names and later holds attribute values.
        string attrib = null;
       
        string[] skillFilePath = { "Configs/SkillData_1.xml", "Configs/SkillData_2.xml" };
        foreach(string path in skillFilePath)
        {
            SecurityParser securityParser = new SecurityParser();
            securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
            SecurityElement rootElement = securityParser.ToXml();
            foreach (SecurityElement skillElement in rootElement.Children)
            {
                if (skillElement == null)
                {
                    continue;
                }
                // Convert.ToInt32 of a missing attribute (null) gives 0, while an empty value
                // throws FormatException; the same holds for each Convert call below.
                int skillId = Convert.ToInt32(skillElement.Attribute("ID"));
                if (SkillMap.ContainsKey(skillId))
                {
                    Debug.LogWarning("Failed to add skill, ID: " + skillId);
                    return false;
                }
                ECSkill skill = new ECSkill();
                skill.Type = (e_Skill_Type)Convert.ToInt32(skillElement.Attribute("Type"));
                skill.ID = skillId;
                skill.Name = skillElement.Attribute("Name");
                skill.Rank = Convert.ToInt32(skillElement.Attribute("Rank"));
                skill.CtrlRank = Convert.ToInt32(skillElement.Attribute("CtrlRank"));
                attrib = "Move";
				// Attribute returns null when Move is absent, which passes this test and converts
				// to false; only a present but empty value skips the assignment and keeps the
				// ECSkill default.
				if (skillElement.Attribute(attrib) != string.Empty)
				{
	                skill.CanPushMove = Convert.ToInt32(skillElement.Attribute(attrib)) != 0;
				}
				attrib = "CastInCtrl";
				if (skillElement.Attribute(attrib) != string.Empty)
				{
					skill.CastInCtrl = Convert.ToInt32(skillElement.Attribute(attrib)) != 0;
                }

                skill.MinDistance = Convert.ToSingle(skillElement.Attribute("MinDistance"));
                skill.MaxDistance = Convert.ToSingle(skillElement.Attribute("MaxDistance"));
                SkillMap[skill.ID] = skill;
                // Children are handled by tag: Perform, ChangeSelfPosInfo and MoveJumpInfo; other
                // tags are ignored.
                foreach (SecurityElement childElement in skillElement.Children)
                {
                    if (childElement == null)
                    {
                        continue;
                    }
                    if (childElement.Tag == "Perform")
                    {
                        int performId = Convert.ToInt32(childElement.Attribute("ID"));
                        ECPerform performEntry;
                        // A perform ID seen before reuses the cached object and ignores this
                        // element's attributes, except Force, which is read from every element.
                        if (!PerformMap.TryGetValue(performId, out performEntry))
                        {
                            performEntry = new ECPerform();
                            performEntry.Type = (e_Perform_Type)Convert.ToInt32(childElement.Attribute("Type"));
                            performEntry.Type2 = (e_Perform_Type2)Convert.ToInt32(childElement.Attribute("PerformType"));
                            performEntry.ID = performId;
                            performEntry.TTL = Convert.ToSingle(childElement.Attribute("Time"));
                            performEntry.AnmName = childElement.Attribute("AnmName");
							performEntry.AnmDamage = childElement.Attribute("AnmDamage");
							// Missing animation names become empty strings, so readers need not
							// check for null.
							if (null == performEntry.AnmDamage)
							{
								performEntry.AnmDamage = string.Empty;
							}
							performEntry.AnmVehicle = childElement.Attribute("VehiAnim");
							if (null == performEntry.AnmVehicle)
							{
								performEntry.AnmVehicle = string.Empty;
							}
							performEntry.AnmPet = childElement.Attribute("AnmPet");
							if (null == performEntry.AnmPet)
							{
								performEntry.AnmPet = string.Empty;
							}
							// These four values are set only when present; otherwise the ECPerform
							// defaults stay.
							attrib = childElement.Attribute("FrozenDur");
							if (attrib != null)
							{
								performEntry.FrozenDur = Convert.ToSingle(attrib);
							} 
							attrib = childElement.Attribute("FrozenSpeed");
							if (attrib != null)
							{
								performEntry.FrozenSpeed = Convert.ToSingle(attrib);
							}    

							attrib = childElement.Attribute("RagdollMagMin");
							if (attrib != null)
							{
								performEntry.RagdollMagMin = Convert.ToSingle(attrib);
							}
							attrib = childElement.Attribute("RagdollMagMax");
							if (attrib != null)
							{
								performEntry.RagdollMagMax = Convert.ToSingle(attrib);
							}
							attrib = childElement.Attribute("HideWeapon");
							// True only for a present, non-empty, non-zero value; a missing
							// attribute gives false rather than an exception.
							performEntry.bHideWeapon = attrib != null && attrib.Length > 0 && Convert.ToInt32(attrib) != 0;
							performEntry.CtrlType = (e_Ctrl_Type)Convert.ToInt32(childElement.Attribute("CtrlType1"));
                            performEntry.CtrlArg = (e_Ctrl_Arg)Convert.ToInt32(childElement.Attribute("CtrlType2"));
                            performEntry.Grab = Convert.ToInt32(childElement.Attribute("IsGrab")) != 0;
                            performEntry.Weak = Convert.ToInt32(childElement.Attribute("IsWeak")) != 0;
                            performEntry.AttackType = (EXP_ATTACK_TYPE)Convert.ToInt32(childElement.Attribute("AttackType"));
                            performEntry.Att = Convert.ToInt32(childElement.Attribute("Att"));
							performEntry.HitGfxID = Convert.ToInt32(childElement.Attribute("HitGfx"));
							performEntry.HitSfxID = Convert.ToInt32(childElement.Attribute("HitSfx"));
                            performEntry.ShoutOdds = Convert.ToSingle(childElement.Attribute("ShoutOdds"));
                            // Reads SkillGfxID1 to SkillGfxID4 into slots 0 to 3; a missing
                            // attribute stores 0.
                            for (int i = 0; i < 4; i++)
                            {
                                string gfxAttrName = string.Format("SkillGfxID{0}", i + 1);
                                performEntry.SkillGfxIDs[i] = Convert.ToInt32(childElement.Attribute(gfxAttrName));
                            }
                            for (int i = 0; i < 4; i++)
                            {
                                string sfxAttrName = string.Format("SkillSfxID{0}", i + 1);
                                performEntry.SkillSfxIDs[i] = Convert.ToInt32(childElement.Attribute(sfxAttrName));
                            }
                            PerformMap[performId] = performEntry;
                        }
                        // Runs for cached performs too, so one perform can appear in several
                        // skills and even twice in one skill; PerformCount is kept equal to the
                        // list length.
                        skill.PerformList.Add(performEntry);
                        skill.PerformCount = skill.PerformList.Count;
                        string forceParam = childElement.Attribute("Force");
                        // Only values longer than one character are kept, so ForceParams can have
                        // fewer entries than PerformList and its indices need not match perform
                        // indices.
                        if (forceParam.Length > 1)
                        {
                            skill.ForceParams.Add(forceParam);
                        }
                        // The skill's TTL grows by each perform's time, repeats included; performs
                        // of 0.5 and 1.2 add 1.7.
                        skill.TTL += performEntry.TTL;
                    }
                    else if (childElement.Tag == "ChangeSelfPosInfo")
                    {
                        // If a skill has several ChangeSelfPosInfo elements, the last one's values
                        // win.
                        skill.ChangeSelfPos = true;
                        skill.ChangeSelfPosPerformIdx = Convert.ToInt32(childElement.Attribute("PerformIdx"));
                        skill.ChangeSelfPosType = (e_ChangeSelfPos_Type)Convert.ToInt32(childElement.Attribute("Type"));
                        skill.DistToDestRatio = Convert.ToSingle(childElement.Attribute("DistToDestRatio"));
                        skill.MinDisplace = Convert.ToSingle(childElement.Attribute("MinDisplace"));
                        skill.MaxDisplace = Convert.ToSingle(childElement.Attribute("MaxDisplace"));
                        // These flags are true only for the exact value 1; 2 or any other number
                        // reads as false.
                        skill.Passable = (Convert.ToInt32(childElement.Attribute("Pass")) == 1);
                        skill.ServerMove = (Convert.ToInt32(childElement.Attribute("ServerMove")) == 1);
                        skill.MultiMove = (Convert.ToInt32(childElement.Attribute("MultiMove")) == 1);
                    }
                    else if(childElement.Tag == "MoveJumpInfo")
                    {
                        // Each MoveJumpInfo element appends its own entry, so a skill may hold
                        // several, each tied to a perform by PerformIdx.
                        ECSkillMoveJumpInfo info = new ECSkillMoveJumpInfo();
                        info.Type = (e_SkillMoveJumpInfo_Type)Convert.ToInt32(childElement.Attribute("Type"));
                        info.PerformIdx = Convert.ToInt32(childElement.Attribute("PerformIdx"));
                        info.BeginTime = Convert.ToSingle(childElement.Attribute("BeginTime"));
                        info.EndTime = Convert.ToSingle(childElement.Attribute("EndTime"));
                        info.UpTimeRatio = Convert.ToSingle(childElement.Attribute("UpTimeRatio"));
                        info.UpDisplace = Convert.ToSingle(childElement.Attribute("UpAcceleration"));
                        skill.SkillMoveJumpInfoList.Add(info);
                    }
                }
            }
        }
        
        return true;
    }

    /// <summary>
    /// Builds SkillGfxMap from one file; a repeated ID returns false and stops parsing, keeping the
    /// earlier entries.
    /// </summary>
    private bool LoadSkillGfxData()
    {
        SkillGfxMap.Clear();
        string path = "Configs/SkillGfxData.xml";
        SecurityParser securityParser = new SecurityParser();
        securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
        SecurityElement rootElement = securityParser.ToXml();
        foreach (SecurityElement gfxElement in rootElement.Children)
        {
            if (gfxElement == null)
            {
                continue;
            }
            int skillGfxId = Convert.ToInt32(gfxElement.Attribute("ID"));
            if (SkillGfxMap.ContainsKey(skillGfxId))
            {
                Debug.LogWarning(string.Format("Failed to add existed skill gfx", new object[0]));
                return false;
            }
            ECSkillGfx skillGfx = new ECSkillGfx();
            // ID is parsed again from the same attribute, so it always equals skillGfxId.
            skillGfx.ID = Convert.ToInt32(gfxElement.Attribute("ID"));
            skillGfx.FilePath = gfxElement.Attribute("FilePath");
            skillGfx.BornTime = Convert.ToSingle(gfxElement.Attribute("Time"));
            skillGfx.RefBone = gfxElement.Attribute("RefBone");
            skillGfx.Pos.x = Convert.ToSingle(gfxElement.Attribute("Pos_x"));
            skillGfx.Pos.y = Convert.ToSingle(gfxElement.Attribute("Pos_y"));
            skillGfx.Pos.z = Convert.ToSingle(gfxElement.Attribute("Pos_z"));
            skillGfx.Rot.x = Convert.ToSingle(gfxElement.Attribute("Rot_x"));
            skillGfx.Rot.y = Convert.ToSingle(gfxElement.Attribute("Rot_y"));
            skillGfx.Rot.z = Convert.ToSingle(gfxElement.Attribute("Rot_z"));
            // Convert.ToBoolean accepts only true or false text, in any letter case; a missing
            // attribute gives false, and a number such as 1 throws FormatException.
            skillGfx.AsChild = Convert.ToBoolean(gfxElement.Attribute("AsChild"));
            skillGfx.SkillTargetPos = Convert.ToBoolean(gfxElement.Attribute("SkillTargetPos"));
            skillGfx.AnmScope = Convert.ToBoolean(gfxElement.Attribute("AnmScope"));
            skillGfx.AutoPosRot = (e_SkillGfxAutoPosRot)Convert.ToInt32(gfxElement.Attribute("AutoPosRot"));
            skillGfx.IsScale = Convert.ToBoolean(gfxElement.Attribute("IsScale"));
            skillGfx.ToTargetRotation = Convert.ToBoolean(gfxElement.Attribute("ToTargetRotation"));
            SkillGfxMap[skillGfx.ID] = skillGfx;
        }
        return true;
    }

    /// <summary>
    /// Builds the sub-object maps from one file. Performs here are not shared or deduplicated: each
    /// Perform element makes a new object, and a repeated perform ID overwrites the
    /// SubObjectPerformMap entry while both objects stay in their skills' lists.
    /// </summary>
    private bool LoadSubObjectSkillData()
    {
        SubObjectSkillMap.Clear();
        SubObjectPerformMap.Clear();
        string path = "Configs/SubObjectSkillData_1.xml";
        SecurityParser securityParser = new SecurityParser();
        securityParser.LoadXml(AFileWrapper.af_ReadAllText(path));
        SecurityElement rootElement = securityParser.ToXml();
        foreach (SecurityElement skillElement in rootElement.Children)
        {
            if (skillElement == null)
            {
                continue;
            }
            int subObjSkillId = Convert.ToInt32(skillElement.Attribute("ID"));
            if (SubObjectSkillMap.ContainsKey(subObjSkillId))
            {
                Debug.LogWarning("Failed to add subobject skill, ID: " + subObjSkillId);
                return false;
            }
            ECSubObjSkill subObjSkill = new ECSubObjSkill();
            subObjSkill.ID = subObjSkillId;
            foreach (SecurityElement childElement in skillElement.Children)
            {
                if (childElement == null)
                {
                    continue;
                }
                if (childElement.Tag == "Perform")
                {
                    ECPerform performEntry = new ECPerform();
                    performEntry.Type = (e_Perform_Type)Convert.ToInt32(childElement.Attribute("Type"));
                    performEntry.ID = Convert.ToInt32(childElement.Attribute("ID"));
					// Only one effect is read, into slot 0; the other slots keep the ECPerform
					// default.
					performEntry.SkillGfxIDs[0] = Convert.ToInt32(childElement.Attribute("GfxID"));
					performEntry.HitGfxID = Convert.ToInt32(childElement.Attribute("HitGfx"));
					performEntry.HitSfxID = Convert.ToInt32(childElement.Attribute("HitSfx"));
                    subObjSkill.PerformList.Add(performEntry);
                    SubObjectPerformMap[performEntry.ID] = performEntry;
                }
            }
            // The skill is stored after its performs are read; a duplicate skill ID has already
            // returned false before reaching here.
            SubObjectSkillMap[subObjSkillId] = subObjSkill;
        }
        return true;
    }

    /// <summary>
    /// The first loader that fails logs a warning, and the later loaders are skipped, so their maps
    /// keep their previous contents. Calling Init again reloads every table from the files.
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
