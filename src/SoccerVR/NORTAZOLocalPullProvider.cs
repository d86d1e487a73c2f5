/*
 * Loads a saved JSON response from persistent storage and applies its Data member to the queue's
 * container right away, as a server pull would. The file lives under the VRData directory, in a
 * subdirectory named by the parameter with '?' removed. Its name is the data path with '/'
 * replaced by '.'.
 */
using System.IO;
using SoccerVR.LitJson;

namespace SoccerVR
{
    public class NORTAZOLocalPullProvider : IDataProvider
    {
        protected DataQueue queue;
        protected string dataPath;
        protected static string DirRootPath = Path.Combine(VRPath.PersistDataPath, "VRData");
        protected string parameter;
        
        public NORTAZOLocalPullProvider(DataQueue q, string path,string p="")
        {
            queue = q;
            dataPath = path;
            parameter = p;
        }

        public System.Action SucceedHandler { get; set; }

        public System.Action FailedHandler { get; set; }

        public void Send()
        {
            string dirPath = string.IsNullOrEmpty(parameter) ? DirRootPath : Path.Combine(DirRootPath, parameter.Replace("?", ""));
            // For example, dataPath "Match/Info" with parameter "?id=3" reads
            // VRData/id=3/Match.Info.json.
            string filePath = Path.Combine(dirPath, string.Format("{0}.json", dataPath.Replace("/", ".")));
            if (Directory.Exists(dirPath) && File.Exists(filePath))
            {
                JsonData jsonData = null;
                VRFile.LoadFile(filePath, ref jsonData);
                // The Data member is turned back into JSON text because the container parses the
                // value itself. The timestamp 0 has no effect, since EnqueueNow applies the value
                // at once.
                Data data = new Data() { path = dataPath, timestamp = 0, value = jsonData["Data"].ToJson() };
                UnityEngine.Debug.LogFormat("[NORTAZOLocalPullProvider] found file: {0}", filePath);
                queue.EnqueueNow(data);
            
                if (SucceedHandler != null)
                    SucceedHandler();
            }
            else
            {
                UnityEngine.Debug.LogErrorFormat("[NORTAZOLocalPullProvider] Can not find file: {0}", filePath);
                if (FailedHandler != null)
                    FailedHandler();
            }
        }
    }
}
