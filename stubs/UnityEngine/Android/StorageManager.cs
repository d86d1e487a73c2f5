// Stand-in for the Android side: the headset's storage figures (com.dorvera.tools.StorageManager), read from the real disk.
using System.IO;

namespace UnityEngine.Android
{
    public static class StorageManager
    {
        /// The SD card is the disk that holds persistentDataPath; figures in MB.
        public static float getSDCardAvailableMBSize() { return Disk().AvailableFreeSpace / 1048576f; }

        public static float getSDCardTotalMBSize() { return Disk().TotalSize / 1048576f; }

        static DriveInfo Disk()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            return new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath)));
        }
    }
}
