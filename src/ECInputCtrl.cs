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

    /// <summary>
    /// Called from Lua as ECInputCtrl.set_ForceEndState(flag): while the flag is set the touches
    /// read as ended (Touch3.ForceEndState).
    /// </summary>
    public static void set_ForceEndState(bool flag)
    {
        throw new System.NotImplementedException("pending: [I]");
    }
}
