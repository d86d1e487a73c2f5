/*
 * Holds one static, writable base URL string.
 */
namespace SoccerVR
{
    public static class VRHttp
    {
        public static string BaseUrl = "https://vrtest-api.example/sport/";
    }
}
