/*
 * Network error codes, movement flag bits, results of protocol handling, timeout kinds, records
 * for timeouts and pings, and a handler signature taking Octets and an int that returns a string.
 */
using System;

/// <summary>
/// Values are explicit and not contiguous: 3, 10 and 12 to 20 have no member, so don't treat the
/// codes as a dense range.
/// </summary>
public enum LANRARELErrCode
{
	ERR_SUCCESS = 0,
	ERR_TOBECONTINUE = 1,
	ERR_INVALID_ACCOUNT = 2,
	ERR_TIMEOUT = 4,
	ERR_INVALID_ARGUMENT = 5,
	ERR_FRIEND_SYNCHRONIZE = 6,
	ERR_SERVERNOTSUPPLY = 7,
	ERR_COMMUNICATION = 8,
	ERR_ACCOUNTLOCKED = 9,
	ERR_INVALID_NONCE = 11,
	ERR_DELIVER_SEND = 21,
	ERR_DELIVER_TIMEOUT = 22,
	ERR_LOGINFAIL = 31,
	ERR_KICKOUT = 32,
	ERR_CREATEROLE = 33,
	ERR_DELETEROLE = 34,
	ERR_ROLELIST = 35,
	ERR_UNDODELROLE = 36,
	ERR_LINKISFULL = 39
}

/// <summary>
/// Bits combine with |, e.g. GP_MOVE_WALK | GP_MOVE_RUN is 128 + 512 = 640; the lowest named bit is
/// 4.
/// </summary>
[Flags]
public enum GP_MOVE_FLAG
{
	/// <summary>
	/// Zero, so HasFlag(GP_MOVE_NONE) is true for every value; test for no flags with == instead.
	/// </summary>
	GP_MOVE_NONE = 0,
	GP_MOVE_SPECJUMP = 4,
	GP_MOVE_FREEFALL = 8,
	GP_MOVE_FLY = 16,
	GP_MOVE_NO_OPERATE = 32,
	GP_MOVE_STOP = 64,
	GP_MOVE_WALK = 128,
	GP_MOVE_POS_NOTIFY = 256,
	GP_MOVE_RUN = 512,
	GP_MOVE_KNOCKBACK = 1024,
	GP_MOVE_DIR_DIFF = 2048,
	GP_MOVE_SHIFT_LEFT = 4096,
	GP_MOVE_EXTRA_SYNCPOS = 8192,
	GP_MOVE_SHIFT_RIGHT = 16384,
	GP_MOVE_NORMALJUMP = 32768,
	GP_MOVE_GLIDE = 65536
}

public enum NETPRTC_PROC_RET
{
	NETPROCRET_FAIL = 0,
	NETPROCRET_SUCC = 1,
	NETPROCRET_POSTPONE_LOGIC = 2,
	NETPROCRET_FINISH_NOTREMOVE = 3,
	NETPROCRET_DELAY_SYNCSERVER = 4
}

public enum e_OT
{
	OT_Invalid = 0,
	OT_Challenge = 1,
	OT_RoleList = 2,
	OT_SelectRole = 3,
	OT_SelfDefInfo = 4,
	OT_EnterGame = 5,
	OT_Lag = 6,
	OT_LagOffLine = 7,
	OT_SelfAllData = 8,
	OT_GetClientData = 9
}

public struct OVERTIME
{
	public bool Check;
	public e_OT Type;
	public float TTL;
	public float LifeTime;
}

public struct PINGTIME
{
	public uint idLink;
	public uint dwTime;
	public uint dwStatus;
	public uint dwLastPingTime;
}

public delegate string PONRECEIVEHELPSTATES(LANRAREL.Common.Octets data, int myInt);
