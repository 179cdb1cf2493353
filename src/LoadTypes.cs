/// <summary>
/// Enums for resource loading progress, timing segments and task priority, plus a memory-usage
/// record with a text tag.
/// </summary>
public enum LoadStatus
{
	LS_Invalid = 0,
	LS_WaitUnloadUnuseAsset = 1,
	LS_StartLoadRes = 2,
	LS_StartAsyncLoadFile = 3,
	LS_FinishLoadFile = 4,
	LS_StartAsyncLoadAssetBundle = 5,
	LS_FinishLoadAssetBundle = 6,
	LS_StartWaitChildrenLoad = 7,
	LS_ChildrenFinishLoad = 8,
	LS_StartAsyncLoadAsset = 9,
	LS_FinishLoadAsset = 10,
	/// <summary>
	/// Not a real status: it equals the count of statuses 0 to 10.
	/// </summary>
	LS_MaxStatus = 11
}

internal enum LoadTimeSeg
{
	LTS_WaitUnloadUnused = 0,
	LTS_LoadFile = 1,
	LTS_LoadAssetBundle = 2,
	LTS_LoadAllDepends = 3,
	LTS_LoadAsset = 4,
	/// <summary>
	/// Likewise equals the count of segments 0 to 4.
	/// </summary>
	LTS_Count = 5
}

public enum TaskPriority
{
	/// <summary>
	/// A lower value means a higher priority: High is 0, Lower is 2.
	/// </summary>
	HighPriority = 0,
	NormalPriority = 1,
	LowerPriority = 2
}

public struct MemInfo
{
	public uint totalAllocSize;
	public uint reservedSize;
	public uint totalUnusedSize;
	public string tag;
}
