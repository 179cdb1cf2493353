using UnityEngine;

/// <summary>
/// One finger across frames: the touch of this frame, of the last frame and of the frame it began,
/// and whether it has moved since it began. The owner calls Switch before storing the new touch in
/// ThisTouch, then Update.
/// </summary>
public class TouchState
{
    public Touch3 ThisTouch { get; set; }

    public Touch3 LastTouch;

    public Touch3 BeginTouch;

    public bool HasMoved;

    public TouchState()
    {
    }

    /// <summary>
    /// Keeps the current touch as the last one.
    /// </summary>
    public void Switch()
    {
        LastTouch = ThisTouch;
    }

    /// <summary>
    /// A touch that begins becomes BeginTouch and clears HasMoved; a later touch at another
    /// position than BeginTouch sets HasMoved. A forced end (ECInputCtrl.set_ForceEndState) ends the
    /// gesture: the touch becomes a BeginTouch that did not begin, so it neither drags nor taps.
    /// </summary>
    public void Update()
    {
        Touch3 touch = ThisTouch;
        if (touch.phase == TouchPhase.Began || touch.ForceEndState)
        {
            BeginTouch = touch;
            HasMoved = false;
        }
        else if (touch.position != BeginTouch.position)
        {
            HasMoved = true;
        }
    }
}
