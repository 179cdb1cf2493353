/*
 * Enums for skills: results of cast checks and cast attempts, attack types, range shapes, cast
 * flags, self-position and control effects, performance phases, skill classes, movement kinds, and
 * target and timing options.
 */
using System;

public enum CHECKCASTSKILL_CODE
{
	/// <summary>
	/// Negative is a generic failure and 0 success; 1 to 31 name specific check failures, and
	/// values from CASTSKL_BEGIN (100) upward name outcomes of a cast attempt, so a value &gt;= 100
	/// belongs to that second group.
	/// </summary>
	CHKCASTSKL_FAILED = -1,
	CHKCASTSKL_OK = 0,
	CHKCASTSKL_INVALID_SKL = 1,
	CHKCASTSKL_INVALID_WEAPON = 2,
	CHKCASTSKL_NOTENOUGH_MP = 3,
	CHKCASTSKL_NOTENOUGH_RAGE = 4,
	CHKCASTSKL_NOTENOUGH_ITEM = 5,
	CHKCASTSKL_INVALID_TARGET = 6,
	CHKCASTSKL_TARGET_TOOFAR = 7,
	CHKCASTSKL_SKILL_COOLING = 8,
	CHKCASTSKL_SKILL_USING = 9,
	CHKCASTSKL_TARGET_TOONEAR = 10,
	CHKCASTSKL_TARGET_NOTFRONT = 11,
	CHKCASTSKL_HOST_STUN = 12,
	CHKCASTSKL_WRONG_SKLCASTSTATE = 13,
	CHKCASTSKL_NEED_TARGET = 14,
	CHKCASTSKL_HOST_DEAD = 15,
	CHKCASTSKL_HOST_FIGHT = 16,
	CHKCASTSKL_HOST_WRONGSTATE = 17,
	CHKCASTSKL_SKILLMOVE_CHKFAIL = 18,
	CHKCASTSKL_STATE_TRANSFAIL = 19,
	CHKCASTSKL_TARGET_NOTMATCH = 20,
	CHKCASTSKL_TARGET_HIGHLEVEL = 21,
	CHKCASTSKL_PETPACK_FULL = 22,
	CHKCASTSKL_VEHICLE_LIMIT = 23,
	CHKCASTSKL_POSSKL_INVALIDPOS = 24,
	CHKCASTSKL_EXEC_CMD = 25,
	CHKCASTSKL_NOTENOUGH_STRENGTH = 26,
	CHKCASTSKL_NO_BUFF = 27,
	CHKCASTSKL_QINGGONGSTATE_LIMIT = 28,
	CHKCASTSKL_TRANSFORMSTATE_LIMIT = 29,
	CHKCASTSKL_STANCE_LIMIT = 30,
	CHKCASTSKL_SUTRA_NOT_ACTIVATED = 31,
	CASTSKL_BEGIN = 100,
	CASTSKL_INVALID_ITEM = 101,
	CASTSKL_CANNOT_COMBO = 102,
	CASTSKL_NOTCAST_THISTIME = 103,
	CASTSKL_OK_SENT = 104,
	CASTSKL_WAITING_TO_BUFFER = 105,
	CASTSKL_BUFFERED_NOTSENT = 106,
	CASTSKL_TRACING = 107,
	CASTSKL_CHARGE_STARTED = 108,
	CASTSKL_CHARGING = 109,
	CASTSKL_CHARGE_STOPPED = 110,
	CASTSKL_PRESSUP_IGNORE = 111,
	CASTSKL_SKILLMASHING = 112
}

public enum EXP_ATTACK_TYPE
{
	EXPATKTYPE_NEWBIE = 0,
	EXPATKTYPE_SHAOLIN = 1,
	EXPATKTYPE_WUDANG = 2,
	EXPATKTYPE_HUASHAN = 3,
	EXPATKTYPE_NORTH_HENGSHAN = 4,
	EXPATKTYPE_SOUTH_HENGSHAN = 5,
	EXPATKTYPE_RIYUE = 6,
	EXPATKTYPE_WUXIAN = 7,
	EXPATKTYPE_XiAOYAO = 8,
	EXPATKTYPE_TANGMEN = 9,
	EXPATKTYPE_EMEI = 10,
	EXPATKTYPE_MONSTER = 11,
	/// <summary>
	/// From 12 to 27 four materials each take four slots, so (v - 12) / 4 gives the material and (v
	/// - 12) % 4 the kind, e.g. STONE_KEEN 22 gives 2 and 2.
	/// </summary>
	EXPATKTYPE_METAL_SHARP = 12,
	EXPATKTYPE_METAL_BLUNT = 13,
	EXPATKTYPE_METAL_KEEN = 14,
	EXPATKTYPE_METAL_SOFT = 15,
	EXPATKTYPE_WOOD_SHARP = 16,
	EXPATKTYPE_WOOD_BLUNT = 17,
	EXPATKTYPE_WOOD_KEEN = 18,
	EXPATKTYPE_WOOD_SOFT = 19,
	EXPATKTYPE_STONE_SHARP = 20,
	EXPATKTYPE_STONE_BLUNT = 21,
	EXPATKTYPE_STONE_KEEN = 22,
	EXPATKTYPE_STONE_SOFT = 23,
	EXPATKTYPE_FLESH_SHARP = 24,
	EXPATKTYPE_FLESH_BLUNT = 25,
	EXPATKTYPE_FLESH_KEEN = 26,
	EXPATKTYPE_FLESH_SOFT = 27,
	EXPATKTYPE_UNUSED_3 = 28,
	EXPATKTYPE_UNUSED_2 = 29,
	EXPATKTYPE_UNUSED_1 = 30,
	EXPATKTYPE_UNUSED_0 = 31,
	/// <summary>
	/// Equals the count of values 0 to 31.
	/// </summary>
	EXPATKTYPE_COUNT = 32,
	/// <summary>
	/// int.MaxValue, the largest value an int-backed enum can hold.
	/// </summary>
	EXPATKTYPE_FORCE_INT = 2147483647
}

public enum SKILL_RANGE_TYPE
{
	RANGE_INVALID = -1,
	RANGE_TARGET_POINT = 0,
	RANGE_TARGET_BALL = 1,
	RANGE_SELF_POINT = 2,
	RANGE_SELF_LINE = 3,
	RANGE_SELF_SECTOR = 4,
	RANGE_SELF_BALL = 5,
	RANGE_SELF_RECT = 10,
	RANGE_TARGET_GRAB = 12,
	RANGE_SELF_CUTLINE = 13,
	RANGE_SELF_LINE_SELFTOTARGET = 14
}

/// <summary>
/// CAST_PRIOR_ID is 0, so it means the CAST_PRIOR_POS bit is absent rather than a bit of its own;
/// CAST_SELF_POS has the same value 2 as CAST_PRIOR_MASK, so the two can't be told apart at run
/// time.
/// </summary>
[Flags]
public enum e_CastSkill
{
	CAST_PRIOR_ID = 0,
	CAST_PRIOR_POS = 1,
	CAST_PRIOR_MASK = 2,
	CAST_SELF_POS = 2,
	CAST_CTRL_END = 4
}

public enum e_ChangeSelfPos_Type
{
	None = 0,
	TurnToTarget = 1,
	TurnToDir = 2,
	Target = 3,
	Dir = 4
}

public enum e_Ctrl_Arg
{
	None = 0,
	Push1 = 1,
	Pull1 = 2,
	Push2 = 3,
	Pull2 = 4,
	Pull3 = 5
}

public enum e_Ctrl_Type
{
	None = 0,
	Hurt = 1,
	Crash = 2,
	Float = 3,
	Float2 = 4,
	PostFall = 5,
	Fall = 6,
	Fall2 = 7,
	Fall3 = 8,
	PostStand = 9,
	GrabToFloat = 10,
	PostFloat = 11,
	Bound = 12
}

/// <summary>
/// Starts at 1, so the default value 0 has no member.
/// </summary>
public enum e_Perform_Type
{
	Cancelable = 1,
	Root = 2,
	Verbose = 3
}

/// <summary>
/// Values follow a digit-prefix pattern: 11 and 12 extend Perform 1, 31 extends Cycle 3, 41 and 42
/// extend MovableCycle 4, and 111, 112, 411 and 412 extend 11 and 41; integer division by 10 maps
/// each to the value it extends, e.g. 412 / 10 = 41.
/// </summary>
public enum e_Perform_Type2
{
	Pray = 0,
	Perform = 1,
	PerformCharge = 11,
	PerformChannel = 12,
	Interval = 2,
	Cycle = 3,
	CycleMash = 31,
	MovableCycle = 4,
	MovableCharge = 41,
	MovablePerform = 42,
	StandHurtBreakCharge = 111,
	StandDodgeBreakCharge = 112,
	MoveHurtBreakCharge = 411,
	MoveDodgeBreak = 412
}

public enum e_SkillClass
{
	TYPE_ATTACK = 0,
	TYPE_BLESS = 1,
	TYPE_CURSE = 2,
	TYPE_PASSIVE = 3,
	TYPE_ASSIST = 4,
	TYPE_BLESS_FRIEND = 5,
	TYPE_CATCH = 6,
	/// <summary>
	/// Equals the count of classes 0 to 7.
	/// </summary>
	TYPE_XP = 7,
	TYPE_COUNT = 8
}

/// <summary>
/// Bits combine: AutoPos | AutoRot is 3, setting both.
/// </summary>
[Flags]
public enum e_SkillGfxAutoPosRot
{
	None = 0,
	AutoPos = 1,
	AutoRot = 2
}

public enum e_SkillMoveJumpInfo_Type
{
	Any = 0,
	Move = 1,
	Jump = 2
}

public enum e_SkillMove_Type
{
	MOVE_NONE = 0,
	MOVE_TO_TARGET_REDIR = 1,
	MOVE_TO_DIRECTION_REDIR = 2,
	MOVE_TO_TARGET_HOLDFACE = 3,
	MOVE_TO_DIRECTION_HOLDFACE = 4,
	MOVE_TO_RC_SUBOBJ_REDIR = 5,
	MOVE_TO_RC_SUBOBJ_HOLDFACE = 6,
	MOVE_TO_CLIENTPOS_REDIR = 7,
	MOVE_TO_CLIENTPOS_HOLDFACE = 8
}

/// <summary>
/// Object is 0, so a default-initialized value reads as Object, not None.
/// </summary>
public enum e_SkillTarget_Type
{
	Object = 0,
	None = 1
}

public enum e_SkillTimeType
{
	Normal = 0,
	Instant = 1
}

/// <summary>
/// Values are 1, 3 and 4; 2 and the default 0 have no member.
/// </summary>
public enum e_Skill_Type
{
	Client = 1,
	Server = 3,
	Mix = 4
}
