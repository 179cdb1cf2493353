using UnityEngine;

/// <summary>
/// The game's touch input: the touches of this frame and the last, and the input filter that turns
/// them into game actions (ECHPInputFilter for the host player). Lua reaches it through the global
/// ECInputCtrl (LuaECInputCtrl).
/// </summary>
public class ECInputCtrl
{
    public const int MaxTouchCount = 5;

    /// <summary>
    /// Touches not over the UI in this frame; TouchStates[0..TouchCount-1] hold them.
    /// </summary>
    public int TouchCount;

    public int LastTouchCount;

    public TouchState[] TouchStates = NewTouchStates();

    public ECInputFilter CurFilter;

    /// <summary>
    /// While true the current filter gets no input (ZENROVAN sets it around its own input).
    /// </summary>
    public bool DisableCurFilter;

    private static TouchState[] NewTouchStates()
    {
        TouchState[] states = new TouchState[MaxTouchCount];
        for (int i = 0; i < MaxTouchCount; ++i)
        {
            states[i] = new TouchState();
        }
        return states;
    }

    // Set through set_ForceEndState: the touches read as ended.
    private static bool s_forceEndState;

    /// <summary>
    /// Called from Lua as ECInputCtrl.set_ForceEndState(flag): while the flag is set the touches
    /// read as ended (Touch3.ForceEndState), so a gesture under way finishes.
    /// </summary>
    public static void set_ForceEndState(bool flag)
    {
        s_forceEndState = flag;
    }

    /// <summary>
    /// Reads this frame's touches (Input2; touches over the UI are left out, past MaxTouchCount
    /// dropped), then ticks CurFilter unless DisableCurFilter. ECGameInst.Tick runs it each frame.
    /// </summary>
    public void Tick(float fDeltaTime)
    {
        LastTouchCount = TouchCount;
        TouchCount = 0;
        for (int i = 0, n = Input2.touchCount; i < n && TouchCount < MaxTouchCount; ++i)
        {
            Touch2 touch2 = Input2.GetTouch(i);
            if (UICamera.isTouchHitUI(touch2.fingerId))
                continue;

            Touch3 touch3 = default(Touch3);
            touch3.touch2 = touch2;
            touch3.ForceEndState = s_forceEndState;

            TouchState state = TouchStates[TouchCount];
            state.Switch();
            state.ThisTouch = touch3;
            state.Update();
            TouchCount += 1;
        }

        if (CurFilter != null && !DisableCurFilter)
            CurFilter.Tick(fDeltaTime);
    }
}
