using UnityEngine;
using WDE;

/// <summary>
/// The drama root that Lua drives. Lua reads and writes qte_type as a number and calls Stop.
/// isFinished is set once the drama is over, by Stop or when every step has finished.
/// </summary>
public class CGLuaDrama : WDrama
{
    /// <summary>
    /// Only the numeric value crosses to Lua; the named values are not in the C# code.
    /// </summary>
    public enum QTE_TYPE
    {
        NONE = 0,
    }

    public QTE_TYPE qte_type = QTE_TYPE.NONE;

    protected override void OnUpdate()
    {
        if (!isFinished && IsFinish())
        {
            isFinished = true;
        }
    }

    /// <summary>
    /// Ends the drama where it stands: moves stop (isFinished), and every step below the root that
    /// has not finished is finished, the deepest first so that no frozen child is woken by its
    /// parent. Steps whose own finish calls Lua (DramaEvent_Release) do so now.
    /// </summary>
    public void Stop()
    {
        isFinished = true;
        WEvent[] events = GetComponentsInChildren<WEvent>(true);
        for (int i = events.Length - 1; i >= 0; --i)
        {
            if (events[i] != null && !events[i].IsFinish())
            {
                events[i].Finish();
            }
        }
    }
}
