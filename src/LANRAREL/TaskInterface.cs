/*
 * Connects the native task library to the game. Init hands the library three managed callbacks,
 * for server time, time zone bias and outbound messages. Two handlers decode server packets and
 * pass their bytes to ECTaskTemplMan's native calls. Data the library sends back through
 * NotifyServer is copied, wrapped in cmd_task_notify and sent through the game session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using AOT;

/// <summary>
/// Server packet carrying three byte lists, each preceded by a 32-bit length, followed by a 32-bit
/// timestamp.
/// </summary>
public class cmd_task_data
{
	public uint active_list_size;
	public byte[] active_list;
	
	public uint finished_list_size;
	public byte[] finished_list;
	
	public uint finished_time_list_size;
	public byte[] finished_time_list;
	
	public int timestamp;
	
	public void unmarshal(BinaryReader br)
	{
		active_list_size = br.ReadUInt32();
		// A zero length yields null instead of an empty array; OnCmd_TaskData turns null back into
		// length 0.
		active_list = (active_list_size == 0) ? null : br.ReadBytes((int)active_list_size);
			
		finished_list_size = br.ReadUInt32();
		finished_list = (finished_list_size == 0) ? null : br.ReadBytes((int)finished_list_size);
			
		finished_time_list_size = br.ReadUInt32();
		finished_time_list = (finished_time_list_size == 0) ? null : br.ReadBytes((int)finished_time_list_size);
		
		timestamp = br.ReadInt32();
	}
}

namespace LANRAREL
{
	public class cmd_task_notify : Command
	{
		/// <summary>
		/// Type code handed to the Command base.
		/// </summary>
		public const int COMMAND_TYPE = 22;
		
		public uint size;
		public byte[] placeholder;
		
		public cmd_task_notify()
			: base(COMMAND_TYPE)
		{
		}
		
		public override void marshal(BinaryWriter bw)
		{
			// BinaryWriter writes the array with no prefix of its own, so size is the only length
			// on the wire; NotifyServer sets it from the array.
			bw.Write(size);
			bw.Write(placeholder);
		}
	};
}


public class cmd_task_var_data
{
	public byte[] data;
	
	public void unmarshal(BinaryReader br)
	{
		// A 16-bit length prefix, so one packet holds at most 65535 bytes.
		ushort vsize = br.ReadUInt16();
		data = (vsize == 0) ? null : br.ReadBytes((int)vsize);
	}
}

public class TaskInterface
{
	public delegate uint GetCurTime_memberCallback();
 	private const string DLL_NAME			= "AngelicaMobile";
	[DllImport(DLL_NAME)]
	private static	extern	void	TaskSetCallBack_GetCurTime(GetCurTime_memberCallback func);
	
	public delegate int GetTimeZoneBias_memberCallback();
	[DllImport(DLL_NAME)]
	private static extern void TaskSetCallBack_GetTimeZoneBias(GetTimeZoneBias_memberCallback func);
	
	public delegate void NotifyServerCallback(IntPtr pBuf, uint sz);
	[DllImport(DLL_NAME)]
	private static	extern	void TaskSetCallBack_NotifyServer(NotifyServerCallback func);

	/// <summary>
	/// Holds every delegate passed to native code so the garbage collector cannot free one the
	/// library may still call; entries are never removed, and each SetupCallbacks call adds three
	/// more.
	/// </summary>
	private static List<object> m_Delegates = new List<object>();

	private static T AddDelegate<T>(T func)
    {
		m_Delegates.Add(func);
		return func;
    }

	public static void SetupCallbacks()
	{
		TaskSetCallBack_GetCurTime(AddDelegate<GetCurTime_memberCallback>(GetCurTime_member));
		TaskSetCallBack_GetTimeZoneBias(AddDelegate<GetTimeZoneBias_memberCallback>(GetTimeZoneBias_member));
		TaskSetCallBack_NotifyServer(AddDelegate<NotifyServerCallback>(NotifyServer));
	}

	/// <summary>
	/// Static and marked with MonoPInvokeCallback so native code can call it directly under AOT.
	/// </summary>
	[MonoPInvokeCallback(typeof(GetCurTime_memberCallback))]
	public static uint GetCurTime_member()
	{
		return (uint)ECGameInst.Instance.TimeMgr.GetServerGMTTime();
	}
	
	[MonoPInvokeCallback(typeof(GetTimeZoneBias_memberCallback))]
	public static int GetTimeZoneBias_member()
	{
		return ECGameInst.Instance.TimeMgr.GetTimeZoneBias();
	}
	
	[MonoPInvokeCallback(typeof(NotifyServerCallback))]
	public static void NotifyServer(IntPtr pBuf, uint sz)
	{
		// Copies sz bytes from the native buffer into a managed array, since the command carries a
		// byte[] rather than a pointer.
		byte[] vals = new byte[sz];
		Marshal.Copy(pBuf, vals, 0, vals.Length);
		
		LANRAREL.cmd_task_notify cmd = new LANRAREL.cmd_task_notify();
		cmd.size = (uint)vals.Length;
		cmd.placeholder = vals;
		ECGameSession.Instance().SendGameData(cmd);
		ECGameSession.Instance().RecordC2SToDebugger(cmd);
	}
	
	public static void Init()
	{
		SetupCallbacks();
	}


	public static void OnCmd_TaskData(BinaryReader br)
	{
		cmd_task_data cmd = new cmd_task_data();
		cmd.unmarshal(br);
		// Lengths come from the arrays themselves, not the size fields, so a short read at the end
		// of the stream still passes a matching length.
		ECTaskTemplMan.task_InitInterface(cmd.active_list, cmd.active_list == null ? 0 : cmd.active_list.Length,
			cmd.finished_list, cmd.finished_list == null ? 0 : cmd.finished_list.Length,
			cmd.finished_time_list, cmd.finished_time_list == null ? 0 : cmd.finished_time_list.Length,
			cmd.timestamp);
	}


	public static void OnCmd_HostTaskData(BinaryReader br)
	{
		cmd_task_var_data cmd = new cmd_task_var_data();
		cmd.unmarshal(br);
		ECTaskTemplMan.task_OnServerNotify(cmd.data, cmd.data == null ? 0 : cmd.data.Length);
	}
	
}
