/*
 * Exposes C# functions to Lua as static callbacks. The main one unpacks a network packet held by a
 * CommonData userdata and reads a 16-bit protocol type. It then either decodes known protocols
 * field by field in C# and calls a named Lua global with the values, or hands the BinaryReader
 * itself to the Lua function ProcessGameDataSend. When m_bProtoStaticEnable is set, the shared
 * protocols and proto_times dictionaries collect a count and the total handling time per protocol
 * type. The other callbacks forward server-time queries and setters to
 * ECGameInst.Instance.TimeMgr, configure HUD text and fonts, and attach a sky box behavior to a
 * GameObject, each following the Lua C-function rule that the return value is the number of
 * results pushed.
 */
using UnityEngine;
using System;
using System.IO;
using LuaInterface;
using LANRAREL;

public partial class GameLuaInterface
{
	/// <summary>
	/// Lua calls this with a CommonData userdata in slot 1, and it pushes no results. Each branch
	/// below reads fields in exact wire order, so reordering, adding or skipping a read shifts
	/// every later field of that packet.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int OnPrtc_GameDataSend(IntPtr L)
	{
		IntPtr p;
		LANRAREL.CommonData pCommonData = null;
		{
			p = LuaDLL.lua_touserdata(L, 1);
			object akObj;
			// If the userdata cannot be resolved to an object, a traceback is raised as a Lua
			// error before any payload is read.
			if( LuaStatic.GetObj(p, out akObj) )
			{
				pCommonData = (LANRAREL.CommonData)akObj;
			}
			else
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);	
				return 1;
			}
		}

		LANRAREL.Common.OctetsStream stream = pCommonData.GetData();
		LANRAREL.Common.Octets data = stream.unmarshal_Octets();

		// The reader is limited to the first size() bytes of the Octets buffer rather than the
		// whole array.
		MemoryStream ms = new MemoryStream(data.buffer(), 0, data.size());
		BinaryReader br = new BinaryReader(ms);
		// BinaryReader is little-endian, so payload bytes 1A 00 give protocol type 26; the reader
		// is now positioned at the start of the body.
		ushort nProtocolType = br.ReadUInt16();

		// fCurTime is not changed anywhere in this method, so every handler below receives 0 as
		// its time argument.
		double fCurTime = 0.0f;

		#region static tool
		// protocols counts packets per type, and proto_times is seeded with 0 so the += at the end
		// finds the key.
		if (m_bProtoStaticEnable)
		{
			if (!protocols.ContainsKey(nProtocolType))
			{
				protocols[nProtocolType] = 1;
			}
			else
			{
				protocols[nProtocolType] += 1;
			}

			if (!proto_times.ContainsKey(nProtocolType))
			{
				proto_times[nProtocolType] = 0.0f;
			}
		}
		#endregion
		
        // Start time for the elapsed milliseconds added to proto_times after dispatch.
        DateTime now = DateTime.Now;

		bool succeed = false;
		// Offset just past the type field, kept so the debug path can rewind and show Lua the same
		// body the C# decoder consumed.
		long log_position = ms.Position;

		// This check comes first, so a type listed in GameDataSendFilterList goes to Lua even when
		// a C# decoder for it exists below. succeed marks that Lua read the body, which suppresses
		// the debug record.
		if (ECGameSession.GameDataSendFilterList.ContainsKey(nProtocolType))
		{
			LuaDLL.lua_getglobal(L, "ProcessGameDataSend"); 
			LuaDLL.lua_pushnumber(L, nProtocolType);
			LuaStatic.addGameObject2Lua(L, br, "BinaryReader");
			LuaDLL.lua_pushnumber(L, fCurTime);

			wLua.L.Call(3);
			succeed = true;
		}

		else if (nProtocolType == 26)
		{
			// Body layout: int32, three floats, int32, ushort, ushort, which is 4+12+4+2+2 = 24
			// bytes, passed to OnObjectMove after the time argument.
			int roleid			= br.ReadInt32();
			float pos_x			= br.ReadSingle();
			float pos_y			= br.ReadSingle();
			float pos_z			= br.ReadSingle();
			int stamp			= br.ReadInt32();
			ushort dir			= br.ReadUInt16();
			ushort move_mode	= br.ReadUInt16();

			LuaDLL.lua_getglobal(L, "OnObjectMove"); 
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, roleid);
			LuaDLL.lua_pushnumber(L, pos_x);
			LuaDLL.lua_pushnumber(L, pos_y);
			LuaDLL.lua_pushnumber(L, pos_z);
			LuaDLL.lua_pushnumber(L, stamp);
			LuaDLL.lua_pushnumber(L, dir);
			LuaDLL.lua_pushnumber(L, move_mode);

			wLua.L.Call(8);
		}

		else if (nProtocolType == 125)
		{
			// Unlike type 26, the ushort direction comes before the int32 stamp here, followed by
			// a further int32: 4+12+2+4+4 = 26 bytes. The Lua arguments mirror the read order.
			int roleid			= br.ReadInt32();
			float pos_x			= br.ReadSingle();
			float pos_y			= br.ReadSingle();
			float pos_z			= br.ReadSingle();
			ushort dir			= br.ReadUInt16();
			int stamp			= br.ReadInt32();
			int destroletime	= br.ReadInt32();

			LuaDLL.lua_getglobal(L, "OnPlayerTeamFollowMove");
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, roleid);
			LuaDLL.lua_pushnumber(L, pos_x);
			LuaDLL.lua_pushnumber(L, pos_y);
			LuaDLL.lua_pushnumber(L, pos_z);
			LuaDLL.lua_pushnumber(L, dir);
			LuaDLL.lua_pushnumber(L, stamp);
			LuaDLL.lua_pushnumber(L, destroletime);

			wLua.L.Call(8);
		}

		else if (nProtocolType == 47)
		{
			int memberid			= br.ReadInt32();

			LuaDLL.lua_getglobal(L, "OnPlayerEnterTeamFollow");
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, memberid);

			wLua.L.Call(2);
		}

		else if (nProtocolType == 48)
		{
			int leaderid			= br.ReadInt32();
			int playerid			= br.ReadInt32();

			LuaDLL.lua_getglobal(L, "OnPlayerLeaveTeamFollow");
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, leaderid);
			LuaDLL.lua_pushnumber(L, playerid);

			wLua.L.Call(3);
		}

		else if (nProtocolType == 27)
		{
			int roleid			= br.ReadInt32();
			int stamp			= br.ReadInt32();
			ushort    dir		= br.ReadUInt16();		

			LuaDLL.lua_getglobal(L, "OnObjectTurn"); 
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, roleid);
			LuaDLL.lua_pushnumber(L, stamp);
			LuaDLL.lua_pushnumber(L, dir);
			wLua.L.Call(4);
		}

        else if (nProtocolType == 36)
        {
            // A signed count byte follows the role id, then count pairs of signed bytes. The table
            // holds them flattened at indices 1..2*count, so pairs (5,-3),(7,10) give {5,-3,7,10}
            // with length 4. A count of 0 or below adds no entries.
            int roleid          = br.ReadInt32();
            sbyte count         = br.ReadSByte();

            LuaDLL.lua_getglobal(L, "OnObjectNotifyPropDelta");
            LuaDLL.lua_pushnumber(L, fCurTime);
            LuaDLL.lua_pushinteger(L, roleid);
            LuaDLL.lua_pushinteger(L, count * 2);
            CreateCacheTable(L, "ct36");
            int i = 1;
            for (int k = 1; k <= count; k++)
            {
                sbyte propid	      = br.ReadSByte();
                LuaDLL.lua_pushnumber(L, propid);
                LuaDLL.lua_rawseti(L, -2, i++);

                sbyte deltaval	      = br.ReadSByte();
                LuaDLL.lua_pushnumber(L, deltaval);
                LuaDLL.lua_rawseti(L, -2, i++);
            }

            wLua.L.Call(4);
        }

		else if (nProtocolType == 86)
		{
			// OnObjectPerformSkill receives the time and one table. t_index is the table's
			// absolute stack slot, so later setfield calls still reach it while the nested target
			// table sits above it.
			LuaDLL.lua_getglobal(L, "OnObjectPerformSkill");
			LuaDLL.lua_pushnumber(L, fCurTime);

			CreateCacheTable(L, "ct86");
			int t_index = LuaDLL.lua_gettop(L);

			// Fixed header: int32 who, ushort skill, byte stage, byte extra_flag. Optional fields
			// follow only for set bits of extra_flag and must be read in the order of the checks
			// below.
			LuaDLL.lua_pushnumber(L, br.ReadInt32()); LuaDLL.lua_setfield(L, -2, "who");
			ushort skill		= br.ReadUInt16();		LuaDLL.lua_pushnumber(L, skill); LuaDLL.lua_setfield(L, -2, "skill");
			byte stage			= br.ReadByte();        LuaDLL.lua_pushnumber(L, stage); LuaDLL.lua_setfield(L, -2, "stage");
			byte extra_flag		= br.ReadByte();        LuaDLL.lua_pushnumber(L, extra_flag); LuaDLL.lua_setfield(L, -2, "extra_flag");

			// target ids
			CreateCacheTable(L, "ct86_target_ids");
			// The nested table stays on top of the stack until the setfield on target_ids pops it,
			// so target_ids is always set and is empty when bit 1 is clear.
			int t1_index = LuaDLL.lua_gettop(L);
			// Bit 1 carries a byte count and that many int32 ids, stored at indices 1..count. For
			// example, extra_flag 5 (bits 1 and 4) reads the count, the ids and then a ushort
			// direction, with no position.
			if ((extra_flag & 1) > 0)
			{
				byte target_count = br.ReadByte(); LuaDLL.lua_pushnumber(L, target_count); LuaDLL.lua_setfield(L, t_index, "target_count");
				for (int i = 1; i <= target_count; i++)
				{
					int target_id = br.ReadInt32(); LuaDLL.lua_pushnumber(L, target_id); LuaDLL.lua_rawseti(L, t1_index, i);
				}
			}
			else
			{
				LuaDLL.lua_pushnumber(L, 0); LuaDLL.lua_setfield(L, t_index, "target_count");
			}
			LuaDLL.lua_setfield(L, t_index, "target_ids");

			bool selfpos_change = false;
			float self_pos_x = 0; float self_pos_y = 0; float self_pos_z = 0;
			// Bit 2 carries three floats. selfpos_change is always set, but the self_pos fields
			// appear in the table only when this bit is set.
			if ((extra_flag & 2) > 0)
			{
				selfpos_change = true;
				self_pos_x	= br.ReadSingle();
				self_pos_y	= br.ReadSingle();
				self_pos_z	= br.ReadSingle();
			}
			LuaDLL.lua_pushboolean(L, selfpos_change); LuaDLL.lua_setfield(L, t_index, "selfpos_change");
			if (selfpos_change)
			{
				LuaDLL.lua_pushnumber(L, self_pos_x); LuaDLL.lua_setfield(L, t_index, "self_pos_x");
				LuaDLL.lua_pushnumber(L, self_pos_y); LuaDLL.lua_setfield(L, t_index, "self_pos_y");
				LuaDLL.lua_pushnumber(L, self_pos_z); LuaDLL.lua_setfield(L, t_index, "self_pos_z");
			}
			
			bool selfdir_change = false;
			ushort self_dir = 0;
			// Bit 4 carries a ushort stored as skillmove_dir, which is 0 when the bit is clear.
			if ((extra_flag & 4) > 0)
			{
				selfdir_change = true;
				self_dir = br.ReadUInt16();
			}
			LuaDLL.lua_pushboolean(L, selfdir_change); LuaDLL.lua_setfield(L, t_index, "selfdir_change");
			LuaDLL.lua_pushnumber(L, self_dir); LuaDLL.lua_setfield(L, t_index, "skillmove_dir");			

			bool persist_move = false;
			// Bit 8 carries no payload and only sets persist_move.
			if ((extra_flag & 8) > 0)
				persist_move = true;
			LuaDLL.lua_pushboolean(L, persist_move); LuaDLL.lua_setfield(L, t_index, "persist_move");					

			// Bit 32 carries a ushort, and perform_time is left out of the table entirely when the
			// bit is clear.
			if ((extra_flag & 32) > 0)
			{
				ushort performance_time = br.ReadUInt16();
				LuaDLL.lua_pushnumber(L, performance_time); LuaDLL.lua_setfield(L, t_index, "perform_time");	
			}

			bool has_firstperformpos = false;
			int   first_perform_target_id = 0;
			// Bit 64 carries an int32, and perform_target_id is 0 when the bit is clear.
			if ((extra_flag & 64) > 0)				
			{
				has_firstperformpos = true;
				first_perform_target_id = br.ReadInt32(); 					
			}
			else
			{
				self_pos_x = 0;
				self_pos_y = 0;
				self_pos_z = 0;
			}
			LuaDLL.lua_pushboolean(L, has_firstperformpos); LuaDLL.lua_setfield(L, t_index, "has_firstperformpos");			
			LuaDLL.lua_pushnumber(L, first_perform_target_id); LuaDLL.lua_setfield(L, t_index, "perform_target_id");

			// The call passes two arguments, the time and the table.
			wLua.L.Call(2);
		}

		else if (nProtocolType == 116)
		{
			// Body: int32, int32 and float, passed in that order after the time.
			int rold_id			    = br.ReadInt32();
			int skill_id			= br.ReadInt32();
			float damage			= br.ReadSingle();

			LuaDLL.lua_getglobal(L, "OnObjectBeHurt");
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, rold_id);
			LuaDLL.lua_pushnumber(L, skill_id);
			LuaDLL.lua_pushnumber(L, damage);
			wLua.L.Call(4);
		}

		else if (nProtocolType == 117)
		{
			// The fixed header is int32 attacker, int32 target, float damage, ushort skill, byte
			// stage and uint32 flags, 19 bytes in all. Optional blocks follow in a fixed order:
			// position, direction, control data, then crit ratio.
			LuaDLL.lua_getglobal(L, "OnObjectBeAttacked");
			LuaDLL.lua_pushnumber(L, fCurTime);

			
			CreateCacheTable(L, "ct117");
			int t_index = LuaDLL.lua_gettop(L);

			LuaDLL.lua_pushnumber(L, br.ReadInt32()); LuaDLL.lua_setfield(L, -2, "attacker_id");
			LuaDLL.lua_pushnumber(L, br.ReadInt32()); LuaDLL.lua_setfield(L, -2, "target_id");
			LuaDLL.lua_pushnumber(L, br.ReadSingle()); LuaDLL.lua_setfield(L, -2, "damage");
			LuaDLL.lua_pushnumber(L, br.ReadUInt16()); LuaDLL.lua_setfield(L, -2, "skill_id");
			LuaDLL.lua_pushnumber(L, br.ReadByte()); LuaDLL.lua_setfield(L, -2, "attack_stage");

			// flags is also passed raw so Lua can test bits that are not decoded here.
			uint flags = br.ReadUInt32();
			LuaDLL.lua_pushnumber(L, flags); LuaDLL.lua_setfield(L, -2, "flags");

			bool be_moved = false;
			// 32768 is bit 15, 262144 is bit 18 and 524288 is bit 19; these three bits decide
			// whether the position and direction blocks are present.
			if ((flags & 32768u) > 0)
				be_moved = true;
			LuaDLL.lua_pushboolean(L, be_moved); LuaDLL.lua_setfield(L, -2, "be_moved");

			bool sync_pos = false;
			if ((flags & 262144u) > 0)
				sync_pos = true;
			LuaDLL.lua_pushboolean(L, sync_pos); LuaDLL.lua_setfield(L, -2, "sync_pos");

			bool be_turned = false;
			if ((flags & 524288u) > 0)
				be_turned = true;
			LuaDLL.lua_pushboolean(L, be_turned); LuaDLL.lua_setfield(L, -2, "be_turned");

			bool has_pos = false;
			// Three floats are read if either bit 15 or bit 18 is set, and has_pos tells Lua
			// whether pos_x, pos_y and pos_z exist.
			if (be_moved || sync_pos)
			{
				has_pos = true;

				float pos_x = br.ReadSingle();
				float pos_y = br.ReadSingle();
				float pos_z = br.ReadSingle();

				LuaDLL.lua_pushnumber(L, pos_x); LuaDLL.lua_setfield(L, t_index, "pos_x");
				LuaDLL.lua_pushnumber(L, pos_y); LuaDLL.lua_setfield(L, t_index, "pos_y");
				LuaDLL.lua_pushnumber(L, pos_z); LuaDLL.lua_setfield(L, t_index, "pos_z");
			}
			LuaDLL.lua_pushboolean(L, has_pos); LuaDLL.lua_setfield(L, t_index, "has_pos");

			bool has_dir = false;
			// A ushort direction is read when any of the three bits is set.
			if (be_moved || be_turned | sync_pos)
			{
				has_dir = true;
				LuaDLL.lua_pushnumber(L, br.ReadUInt16()); LuaDLL.lua_setfield(L, t_index, "dir");
			}
			LuaDLL.lua_pushboolean(L, has_dir); LuaDLL.lua_setfield(L, t_index, "has_dir");

			bool be_controled = false;
			byte pre_ctrl_type = 0;
			byte ctrl_type = 0;
			ushort ctrl_time = 0;
			byte move_stamp = 0;
			// Bit 16 (65536) carries 5 bytes: byte, byte, ushort, byte. The five control fields
			// are always set and are 0 when the bit is clear.
			if ((flags & 65536u) > 0)
			{
				be_controled = true;
				pre_ctrl_type = br.ReadByte();
				ctrl_type = br.ReadByte();
				ctrl_time = br.ReadUInt16();
				move_stamp = br.ReadByte();
			}
			LuaDLL.lua_pushboolean(L, be_controled); LuaDLL.lua_setfield(L, t_index, "be_controled");
			LuaDLL.lua_pushnumber(L, pre_ctrl_type); LuaDLL.lua_setfield(L, t_index, "pre_ctrl_type");
			LuaDLL.lua_pushnumber(L, ctrl_type); LuaDLL.lua_setfield(L, t_index, "ctrl_type");
			LuaDLL.lua_pushnumber(L, ctrl_time); LuaDLL.lua_setfield(L, t_index, "ctrl_time");
			LuaDLL.lua_pushnumber(L, move_stamp); LuaDLL.lua_setfield(L, t_index, "move_stamp");

			bool be_crit = false;
			float crit_ratio = 0;
			if ((flags & 1024u) > 0)
			{
				be_crit = true;
				// Bit 10 (1024) carries an int32 scaled down by 1000, so 1500 becomes a ratio of
				// 1.5.
				crit_ratio = br.ReadInt32() / 1000.0f;
			}
			LuaDLL.lua_pushboolean(L, be_crit); LuaDLL.lua_setfield(L, t_index, "be_crit");
			LuaDLL.lua_pushnumber(L, crit_ratio); LuaDLL.lua_setfield(L, t_index, "crit_ratio");

			bool be_pofang = false;
			// The remaining bits carry no payload and only become booleans: 4194304 is bit 22,
			// 4096 bit 12, 8192 bit 13, 256 bit 8, 2048 bit 11 and 16777216 bit 24.
			if ((flags & 4194304u) > 0)
				be_pofang = true;
			LuaDLL.lua_pushboolean(L, be_pofang); LuaDLL.lua_setfield(L, t_index, "be_pofang");
	
			bool be_parry = false;
			if ((flags & 4096u) > 0)
				be_parry = true;
			LuaDLL.lua_pushboolean(L, be_parry); LuaDLL.lua_setfield(L, t_index, "be_parry");

			bool be_broken_parry = false;
			if ((flags & 8192u) > 0)
				be_broken_parry = true;
			LuaDLL.lua_pushboolean(L, be_broken_parry); LuaDLL.lua_setfield(L, t_index, "be_broken_parry");

			bool be_immune = false;
			if ((flags & 256u) > 0)
				be_immune = true;
			LuaDLL.lua_pushboolean(L, be_immune); LuaDLL.lua_setfield(L, t_index, "be_immune");

			bool be_absorb = false;
			if ((flags & 2048u) > 0)
				be_absorb = true;
			LuaDLL.lua_pushboolean(L, be_absorb); LuaDLL.lua_setfield(L, t_index, "be_absorb");

			bool no_hurt_action = false;
			if ((flags & 16777216u) > 0)
				no_hurt_action = true;
			LuaDLL.lua_pushboolean(L, no_hurt_action); LuaDLL.lua_setfield(L, t_index, "no_hurt_action");

			wLua.L.Call(2);
		}

		else if (nProtocolType == 91)
		{
			// Body: int32 followed by three ushorts, passed in that order after the time.
			int roldId			= br.ReadInt32();
			ushort skill		= br.ReadUInt16();
			ushort skill_level	= br.ReadUInt16();
			ushort performTime	= br.ReadUInt16();

			LuaDLL.lua_getglobal(L, "OnObjectStopSession");
			LuaDLL.lua_pushnumber(L, fCurTime);
			LuaDLL.lua_pushnumber(L, roldId);
			LuaDLL.lua_pushnumber(L, skill);
			LuaDLL.lua_pushnumber(L, skill_level);
			LuaDLL.lua_pushnumber(L, performTime);
			wLua.L.Call(5);
		}
		
		//收到服务器的时间戳
		else if (nProtocolType == 31)
		{
			int nGMTTime = br.ReadInt32();				//服务器上的GMT时间
			int nTimeStamp = br.ReadInt32();			//服务器上的时间戳

			// The timestamp goes straight to TimeMgr together with the receive time recorded in
			// the packet's Syncinfo, and no Lua function is called.
			ECGameInst.Instance.TimeMgr.OnCmd_ServerTimeStamp(pCommonData.Syncinfo.RecvTime, nGMTTime, nTimeStamp);
		}

		else
		{
			// Any type without a C# decoder falls through to ProcessGameDataSend with the same
			// three arguments as the filter-list path.
			LuaDLL.lua_getglobal(L, "ProcessGameDataSend"); 
			LuaDLL.lua_pushnumber(L, nProtocolType);
			LuaStatic.addGameObject2Lua(L, br, "BinaryReader");
			LuaDLL.lua_pushnumber(L, fCurTime);
			wLua.L.Call(3);
			succeed = true;
		}

		// With network debugging on, every packet decoded in C# is also reported to
		// RecordProtoHandledInCSharp. The stream is rewound to log_position so Lua reads the body
		// from its start, and 1.0 is passed instead of fCurTime.
		if (!succeed && EntryPoint.Instance.EnableNetworkDebug)
		{
			ms.Seek(log_position, SeekOrigin.Begin);
			LuaDLL.lua_getglobal(L, "RecordProtoHandledInCSharp");
			LuaDLL.lua_pushnumber(L, nProtocolType);
			LuaStatic.addGameObject2Lua(L, br, "BinaryReader");
			LuaDLL.lua_pushnumber(L, 1.0f);
			wLua.L.Call(3);
		}

		// This is reached only after every branch has finished reading from the packet, never on
		// the early error return.
		LuaStatic.RemoveGameObject(p);

		#region static tool
		//计算协议处理的时间
		if (m_bProtoStaticEnable)
		{
			// The elapsed time covers the whole dispatch, including the Lua call.
			proto_times[nProtocolType] += (DateTime.Now - now).TotalMilliseconds;
		}
		#endregion
		return 0;
	}

	/// <summary>
	/// Param 1 is a byte string converted by LuaUInt64.BytesToUInt64. The (int) cast in the default
	/// unchecked context keeps only the low 32 bits, which are passed with 0.0 as the second
	/// argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetServerTime(IntPtr L)
    {
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "SetServerTime: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        byte[] v = LuaDLL.lua_tolstring(L, 1);
        ulong time = LuaUInt64.BytesToUInt64(v);
        ECGameInst.Instance.TimeMgr.SetServerTime((int)time, 0.0);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetServerGMTTime(IntPtr L)
    {
        // Pushes one integer result.
        LuaDLL.lua_pushinteger(L, ECGameInst.Instance.TimeMgr.GetServerGMTTime());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetServerTimeThisWeek(IntPtr L)
    {
        if (!LuaDLL.lua_isnumber(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetServerTimeThisWeek: param 1 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 2))
        {
            LuaDLL.lua_pushstring(L, "GetServerTimeThisWeek: param 2 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isnumber(L, 3))
        {
            LuaDLL.lua_pushstring(L, "GetServerTimeThisWeek: param 3 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }
        if (!LuaDLL.lua_isboolean(L, 4))
        {
            LuaDLL.lua_pushstring(L, "GetServerTimeThisWeek: param 4 must be boolean");
            LuaDLL.lua_error(L);
            return 1;
        }

        int time = ECGameInst.Instance.TimeMgr.GetServerTimeThisWeek(LuaDLL.lua_tointeger(L, 1), LuaDLL.lua_tointeger(L, 2), LuaDLL.lua_tointeger(L, 3), LuaDLL.lua_toboolean(L, 4));
        LuaDLL.lua_pushinteger(L, time);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetTimeStampDateTime(IntPtr L)
    {
        if (!LuaDLL.lua_isnumber(L, 1))
        {
            LuaDLL.lua_pushstring(L, "GetTimeStampDateTime: param 1 must be number");
            LuaDLL.lua_error(L);
            return 1;
        }

        int time = LuaDLL.lua_tointeger(L, 1);
        DateTime dt = ECGameInst.Instance.TimeMgr.GetTimeStampDateTime(time);

        LuaDLL.lua_pushnumber(L, dt.Year);
        LuaDLL.lua_pushnumber(L, dt.Month);
        LuaDLL.lua_pushnumber(L, dt.Day);
        LuaDLL.lua_pushnumber(L, dt.Hour);
        LuaDLL.lua_pushnumber(L, dt.Minute);
        LuaDLL.lua_pushnumber(L, dt.Second);
		// DayOfWeek numbers Sunday as 0 through Saturday as 6. This remaps it so Monday is 1 and
		// Sunday is 7; for example, Wednesday stays 3 and Sunday becomes 7.
		int weekDay = (int)dt.DayOfWeek;
		if(dt.DayOfWeek == DayOfWeek.Sunday)
		{
			weekDay = 7;
		}
		LuaDLL.lua_pushnumber(L, weekDay);
        return 7;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetMillisecondsFromEpoch(IntPtr L)
    {
        LuaDLL.lua_pushnumber(L, ECTimeManager.GetMillisecondsFromEpoch());
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetTickCount(IntPtr L)
    {
        // Environment.TickCount is milliseconds since system start as an int, which wraps to
        // negative after about 24.9 days.
        LuaDLL.lua_pushnumber(L, Environment.TickCount);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static public int SetMoveStampSn(IntPtr L)
    {
        // The argument is not type-checked, and the byte cast keeps only the low 8 bits, so 300
        // becomes 44.
        ECTimeManager.MoveStampSn = (byte)(LuaDLL.lua_tointeger(L, 1));
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int RestHostComponentInfo(IntPtr L)
    {
        ECHostComponentInfo.RestHostComponentInfo();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int PreloadHUDFont(IntPtr L)
    {
        // Both strings are checked before either is read, then passed unchanged to
        // HUDText2.CreateNGUIFont.
        if (!LuaDLL.lua_isstring(L, 1))
        {
            LuaDLL.lua_pushstring(L, "PreloadHUDFont: param 1 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isstring(L, 2))
        {
            LuaDLL.lua_pushstring(L, "PreloadHUDFont: param 2 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        String akResPath = LuaDLL.lua_tostring(L, 1);
        String akFontName = LuaDLL.lua_tostring(L, 2);
        HUDText2.CreateNGUIFont(akResPath, akFontName);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int SetHudText(IntPtr L)
    {
        // Parameters 1 to 8 are required and checked in order. Parameters 9 to 11 are optional and
        // default to 0 when they are not numbers.
        if (!LuaDLL.lua_isuserdata(L, 1))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 1 must be gameobject");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isstring(L, 2))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 2 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isstring(L, 3))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 3 must be string");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 4))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 4 must be int");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 5))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 5 must be float");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_istable(L, 6))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 6 must be Vector3");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isnumber(L, 7))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 7 must be float");
            LuaDLL.lua_error(L);
            return 1;
        }

        if (!LuaDLL.lua_isboolean(L, 8))
        {
            LuaDLL.lua_pushstring(L, "SetHudText: param 8 must be bool");
            LuaDLL.lua_error(L);
            return 1;
        }

        object _ptr   = null;
        IntPtr p = new IntPtr();
        p = LuaDLL.lua_touserdata(L, 1);
        GameObject go = null;
        _ptr = null;
        if (LuaStatic.GetObj(p, out _ptr))
        {
            go = (GameObject)_ptr;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        } 

        // The GameObject must carry an ECObjectComponent, or a traceback error is raised.
        ECObjectComponent component = go.GetComponent<ECObjectComponent>();
        if (component == null)
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        String sResPath		= LuaDLL.lua_tostring(L, 2);
        String sFontName	= LuaDLL.lua_tostring(L, 3);
       
        // The format is read as a number and truncated, so 2.7 becomes 2.
        int nFormat			= (int)LuaDLL.lua_tonumber(L, 4);
        float fFontScale	= (float)LuaDLL.lua_tonumber(L, 5);
        // The table in slot 6 is turned into a Vector3 by ReadVector3FromLua.
        Vector3 akOffset	= LuaStatic.ReadVector3FromLua(L, 6);
        float fTime			= (float)LuaDLL.lua_tonumber(L, 7);
        bool bUniform		= LuaDLL.lua_toboolean(L, 8);

        float fTime2 = 0;
        if(LuaDLL.lua_isnumber(L, 9))
        {
            fTime2 = (float)LuaDLL.lua_tonumber(L, 9);
        }

        int nBorderType = 0;
        if (LuaDLL.lua_isnumber(L, 10))
        {
            nBorderType = LuaDLL.lua_tointeger(L, 10);
        }

        int nPrecision = 0;
        if (LuaDLL.lua_isnumber(L, 11))
        {
            nPrecision = LuaDLL.lua_tointeger(L, 11);
        }


        component.SetHudTextString(sResPath, sFontName, nFormat, fFontScale, akOffset, fTime, bUniform, fTime2, nBorderType, nPrecision);
        return 0;
    }

	/// <summary>
	/// Copies the Lua function at nCallBackIndex into the registry and returns a C# delegate that
	/// calls it with a Vector3. The delegate captures this L and the reference, and it releases the
	/// reference on its first invocation.
	/// </summary>
	private static OnEntryDisappear SetEntryDisappearCallback(IntPtr L, int nCallBackIndex)
    {
        LuaDLL.lua_pushvalue(L, nCallBackIndex); // 把回调压到栈顶
        int callbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, LUA_REFTYPE.REFTYPE_DROPTABLE);

        OnEntryDisappear callback = (pos) =>
            {
				
				// If the Lua state wrapper is gone, nothing is pushed and the reference stays
				// registered.
				if (wLua.L == null)
				{
					return;
				}
				
                // The function is pushed before the unref, so it is still on the stack for the
                // call even after the registry slot is freed.
                LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
				LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
                LuaStatic.WriteVector3ToLua(L, pos);

                wLua.L.Call(1);
            };


        return callback;
    }

    [MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int AddSkyBoxBehavior(IntPtr L)
    {

        // Slot 1 must resolve to a GameObject, which gets a SkyBoxBehavior component; nothing is
        // returned to Lua.
        IntPtr parent = LuaDLL.lua_touserdata(L, 1);
        GameObject parentObject = null;
        System.Object _ptr = null;
        if (LuaStatic.GetObj(parent, out _ptr))
        {
            parentObject = (GameObject)_ptr;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        } 

        parentObject.AddComponent<SkyBoxBehavior>();
        return 0;
    }
}
