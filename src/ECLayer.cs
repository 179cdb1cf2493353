/// <summary>
/// Named layer indices between 0 and 31, with gaps; ECLayerMask holds the matching single-bit
/// masks.
/// </summary>
public enum ECLayer
{
	Default = 0,
	TransparentFX = 1,
	IgnoreRaycast = 2,
	Water = 4,
	UI = 5,
	Terrain = 8,
	Building = 9,
	Player = 10,
	NPC = 11,
	MiscObject = 12,
	Matter = 13,
	SmallBuilding = 14,
	FX = 15,
	FXCG = 16,
	HostPlayer = 17,
	UI_Forever = 18,
	UI_Model1 = 19,
	UI2 = 20,
	BigBuilding = 21,
	HomeObject = 22,
	UICG = 29,
	PateText = 30,
	Invisible = 31
}

/// <summary>
/// Each mask is 1 shifted left by the ECLayer index, e.g. Player 10 gives 1024; Invisible at bit 31
/// sets the sign bit, hence -2147483648.
/// </summary>
public enum ECLayerMask
{
	Default = 1,
	TransparentFX = 2,
	IgnoreRaycast = 4,
	Water = 16,
	UI = 32,
	Terrain = 256,
	Building = 512,
	Player = 1024,
	NPC = 2048,
	MiscObject = 4096,
	Matter = 8192,
	SmallBuilding = 16384,
	FX = 32768,
	FXCG = 65536,
	HostPlayer = 131072,
	UI_Forever = 262144,
	UI_Model1 = 524288,
	UI2 = 1048576,
	BigBuilding = 2097152,
	HomeObject = 4194304,
	UICG = 536870912,
	PateText = 1073741824,
	Invisible = -2147483648
}
