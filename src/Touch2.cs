/*
 * Touch3 merges a mouse-made touch and a Touch2, choosing between them by isMoushTouch. Touch2
 * picks the Win8Touch or the Unity Touch by Input2.isWin8 at read time, so a value must be read
 * under the same flag it was filled under.
 */
using UnityEngine;

public struct Touch3
{
  public MouseTouch mouseTouch;
  public Touch2 touch2;
  public bool isMoushTouch;
  public bool ForceEndState;
  public int fingerId { get { return isMoushTouch ? mouseTouch.fingerId : touch2.fingerId; } }
  public Vector2 position { get { return isMoushTouch ? mouseTouch.position : touch2.position; } }
  public Vector2 deltaPosition { get { return isMoushTouch ? mouseTouch.deltaPosition : touch2.deltaPosition; } }
  public float deltaTime { get { return isMoushTouch ? mouseTouch.deltaTime : touch2.deltaTime; } }
  public int tapCount { get { return isMoushTouch ? mouseTouch.tapCount : touch2.tapCount; } }
  /// <summary>
  /// ForceEndState overrides both sources and makes the phase read Ended.
  /// </summary>
  public TouchPhase phase { get { return ForceEndState ? TouchPhase.Ended : (isMoushTouch ? mouseTouch.phase : touch2.phase); } }
}



public struct Touch2
{
  public Win8Touch win8Touch;
  public Touch touch;
  public int fingerId { get { return Input2.isWin8 ? win8Touch.fingerId : touch.fingerId; } }
  public Vector2 position { get { return Input2.isWin8 ? new Vector2(win8Touch.position_x, win8Touch.position_y) : touch.position; } }
  public Vector2 deltaPosition { get { return Input2.isWin8 ? new Vector2(win8Touch.deltaPosition_x, win8Touch.deltaPosition_y) : touch.deltaPosition; } }
  public float deltaTime { get { return Input2.isWin8 ? win8Touch.deltaTime : touch.deltaTime; } }
  public int tapCount { get { return Input2.isWin8 ? win8Touch.tapCount : touch.tapCount; } }
  /// <summary>
  /// The Win8 phase is stored as an int and cast, so its values must follow the TouchPhase
  /// numbering.
  /// </summary>
  public TouchPhase phase { get { return (TouchPhase)(Input2.isWin8 ? win8Touch.phase : (int)touch.phase); } }
}
