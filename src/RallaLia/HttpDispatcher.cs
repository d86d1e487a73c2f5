namespace RallaLia
{
    /// <summary>
    /// The network dispatcher that VRApplication.InitNet starts; requests go through HttpRequester.
    /// </summary>
    public class HttpDispatcher : Singleton<HttpDispatcher>
    {
    }
}
