namespace SoccerVR
{
    /// <summary>
    /// Messages to NavigationWindow: which page it shows.
    /// </summary>
    public enum UIMessage
    {
        Welcome = 0x20000,
        Live,
    }
}
