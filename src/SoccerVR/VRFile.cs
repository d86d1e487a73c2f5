/*
 * Reads a whole text file and parses it as JSON into the caller's variable, replacing what it
 * held.
 */
using System.IO;
using SoccerVR.LitJson;

namespace SoccerVR
{
    public static class VRFile
    {
        public static void LoadFile(string path, ref JsonData data)
        {
            data = JsonMapper.ToObject(File.ReadAllText(path));
        }
    }
}
