/*
 * Gesture, input filter and mouse button enums, plus two touch records with matching fields.
 */
using UnityEngine;

public enum GESTURE_STATE
{
	BEGIN = 0,
	CHANGE = 1,
	END = 2
}

public enum e_InputFilter_Type
{
	INPUTFILTER_TYPE_INVALID = 0,
	INPUTFILTER_TYPE_HP = 1
}

public enum e_MouseInputID_Type
{
	Left = 0,
	Right = 1,
	Middle = 2
}

public struct MouseTouch
{
	public int fingerId;
	public Vector2 position;
	public Vector2 deltaPosition;
	public float deltaTime;
	public int tapCount;
	public TouchPhase phase;
}

/// <summary>
/// Keeps positions as separate floats and phase as an int, so filling a MouseTouch needs phase cast
/// to TouchPhase.
/// </summary>
public struct Win8Touch
{
	public int fingerId;
	public float position_x;
	public float position_y;
	public float deltaPosition_x;
	public float deltaPosition_y;
	public float deltaTime;
	public int tapCount;
	public int phase;
}
