namespace SoccerVR
{
    /// <summary>
    /// The platform's native plugin and the messages it sends back, by name.
    /// </summary>
    public static class PluginManager
    {
        public static IPlugin Plugin;

        public static MsgDispather<string> Dispather = new MsgDispather<string>("PluginManager");
    }
}
