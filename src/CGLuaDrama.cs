using UnityEngine;
using WDE;

/// <summary>
/// The drama root that Lua drives. Lua reads and writes qte_type as a number and calls Stop.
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

    public void Stop()
    {
        throw new System.NotImplementedException("pending: [K]");
    }
}
