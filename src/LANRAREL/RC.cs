namespace LANRAREL
{
    /// <summary>
    /// Return codes of the session event callback.
    /// </summary>
    public enum RC
    {
        RC_OK = 0,
    }
}
