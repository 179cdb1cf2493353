/// <summary>
/// Event signatures for effect and sound objects reporting destruction or play/stop, plus
/// sub-effect direction and quality enums.
/// </summary>
public delegate void ECGFXEventHandler(FxOne sender, bool isDestroy);

public delegate void ECGFXPlayOrStopEventHandler(FxOne sender, FXEVENT_ENUM fxevent);

public delegate void SoundEventHandler(SoundOne sender, bool isDestroy);

public enum FXEVENT_ENUM
{
	PLAY = 0,
	STOP = 1
}

public enum SubFxDirection
{
	Left = 0,
	TopLeft = 1,
	TopRight = 2,
	Right = 3,
	Bottom = 4
}

public enum SubFxQuality
{
	White = 0,
	Blue = 1,
	Yellow = 2,
	Green = 3,
	Purple = 4
}
