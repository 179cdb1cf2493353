namespace S2C
{
    /// <summary>
    /// Server-to-client command ids; CommandList creates none, so only the type exists (used to
    /// print ids in logs).
    /// </summary>
    public enum S2C_COMMAND
    {
    }
}
