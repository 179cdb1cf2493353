namespace LANRAREL.Common
{
    /// <summary>
    /// Subject passed to Observer.update; nothing in the client creates one.
    /// </summary>
    public class Observable
    {
    }
}
