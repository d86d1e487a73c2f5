namespace RallaLia.PlayerScene
{
    /// <summary>
    /// The server's "liveStatus" numbers; the same values as the global LiveStatus.
    /// </summary>
    public enum LiveStatus
    {
        NOLIVING = 0,
        LIVINGING = 1,
        LIVING_BACK = 2,
    }
}
