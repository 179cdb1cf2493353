/// <summary>
/// Enums and callback signatures for behaviours: how one finished, its sub-phase, its kind and
/// vertical flight direction, plus finish and tick callbacks.
/// </summary>
public enum BehaviorFinishState
{
	Unknown = 0,
	Success = 1,
	Clear = 2,
	Other = 3,
	TooCloseToDest = 4
}

public enum BehaviorSubType
{
	None = 0,
	StartFly = 1,
	Flying = 2,
	FreeFall = 3,
	SpecJump = 4,
	NormalJump = 5,
	Glide = 6,
	// ordinary ground walk, the state CheckSetPosHeight handles as None
	Move = None,
	Default = None
}

public enum BehaviorType
{
	Invalid = -1,
	Move = 0,
	HPMove = 1,
	Turn = 2,
	SpecJump = 3,
	Charge = 4,
	HPJoystickMove = 5,
	HPArcMove = 6,
	HPAutoMove = 7,
	NormalJump = 8,
	Glide = 9,
	/// <summary>
	/// NumType equals the count of kinds 0 to 9, with Invalid excluded.
	/// </summary>
	NumType = 10
}

public enum FlyUpDown
{
	None = 0,
	Up = 1,
	Down = 2
}

public delegate void OnBehaviorFinsh(BehaviorFinishState FinishState);

public delegate bool OnBehaviorTick(bool bEnd);
