/*
 * Holds a remote key code constant and the paths for downloaded APK files and the app library
 * under VRApplication.PersistDataPath.
 */
using System.IO;

public class CommonDef
{
    public enum AndroidKeyCode
    {
        /// <summary>
        /// 大米二代遥控器AppCode
        /// </summary>
        AndroidKeyCode_TV = 0xaa
    }
}

public class CommonPath
{
    public static class PathDefine
    {
        /// <summary>
        /// 保存游戏apk文件的文件夹(仅内部使用,覆盖安装)
        /// </summary>
        public static string apkSavePath = Path.Combine(RallaLia.VRApplication.PersistDataPath, "apkfolder");

        /// <summary>
        /// 保存apk(内部用)
        /// </summary>
        public static string GetApkSavePath(string apkName)
        {
            // The folder is created on demand, so GetApkSavePath("game") returns
            // PersistDataPath/ApkFolder/game.apk with that folder in place; the static fields only
            // build paths and create nothing.
            var tpPath = Path.Combine(RallaLia.VRApplication.PersistDataPath, "ApkFolder");
            if(!Directory.Exists(tpPath)) Directory.CreateDirectory(tpPath);
            return Path.Combine(tpPath, apkName + ".apk");
        }
        /// <summary>
        /// APPLIBRARY
        /// </summary>
        public static string APP_LIBRARY_FILE_PATH = Path.Combine(RallaLia.VRApplication.PersistDataPath, "AppLibrary");
    }
}
