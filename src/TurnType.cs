/// <summary>
/// Values of ECObjectComponent.OrientationType (an int, so these are int constants):
/// TP_Normal is 0, the object keeps its orientation when ECBehavior.AdjustOrientation runs.
/// </summary>
public static class TurnType
{
    public const int TP_Normal = 0;
}
