/*
 * Static wrappers over System.IO for checking, creating, writing, reading and deleting files and
 * directories. Each writer first makes sure the file exists through CreateFile, then writes
 * through File. Each reader returns null instead of throwing when the file is absent, and the
 * removers and Clear do nothing on a missing path. No state is kept between calls.
 */
using System.IO;
using System.Text;

public class FileHelper
{

    public static bool isDirectoryExists(string directoryPath)
    {

        return Directory.Exists(directoryPath);
    }


    public static bool isFileExists(string filePath)
    {
        return File.Exists(filePath);
    }


    public static void CreateDirectory(string directoryPath)
    {
        if (!isDirectoryExists(directoryPath))
        {
            //在指定目录中的所有文件系统上创建目录
            Directory.CreateDirectory(directoryPath);
        }
    }


    /// <summary>
    /// With bRecreate true, an existing file is deleted and an empty one created; with false, an
    /// existing file is kept untouched. The stream from File.Create is closed at once so the file
    /// is not left open for later writes. IO errors are rethrown to the caller.
    /// </summary>
    public static void CreateFile(string filePath, bool bRecreate = false)
    {
        try
        {
            if (bRecreate)
            {
                if (isFileExists(filePath))
                {
                    File.Delete(filePath);
                }
                FileStream fs = File.Create(filePath);
                fs.Close();
            }
            else
            {
                if (!isFileExists(filePath))
                {
                    FileStream fs = File.Create(filePath);
                    fs.Close();
                }
            }
        }
        catch (IOException e)
        {
            throw e;
        }
    }

    public static void WriteStream(string filePath, string data)
    {
        if (!isFileExists(filePath))
        {
            CreateFile(filePath, false);
        }
        // File.WriteAllText replaces the whole content, so an existing file is overwritten, not
        // appended to.
        File.WriteAllText(filePath, data);
    }


    public static void WriteStream(string filePath, string data, Encoding encoding)
    {

        if (!isFileExists(filePath))
        {
            CreateFile(filePath, false);
        }
        File.WriteAllText(filePath, data, encoding);
    }

    public static void WriteStream(string filePath, string line, bool appended)
    {

        if (!isFileExists(filePath))
        {
            CreateFile(filePath, false);
        }
        // True adds the text after the existing content with no newline inserted; false overwrites
        // the file.
        if (appended)
        {
            File.AppendAllText(filePath, line);
        }
        else
        {
            File.WriteAllText(filePath, line);
        }
    }


    public static void WriteStreamLines(string filePath, string[] lines)
    {
        if (!isFileExists(filePath))
        {
            CreateFile(filePath, false);
        }
        // Each array element becomes one line ending in a line terminator, replacing any prior
        // content.
        File.WriteAllLines(filePath, lines);
    }


    public static string ReadStream(string filePath)
    {
        if (!isFileExists(filePath))
        {
            return null;
        }
        // Reads UTF-8, the encoding the writers without an encoding argument write.
        return File.ReadAllText(filePath, Encoding.UTF8);
    }


    public static string[] ReadLinesStream(string filePath)
    {

        if (!isFileExists(filePath))
        {
            return null;
        }
        return File.ReadAllLines(filePath, Encoding.UTF8);
    }


    public static void WriteBytes(string filePath, byte[] bytes)
    {
        if (!isFileExists(filePath))
        {
            CreateFile(filePath, false);
        }
        File.WriteAllBytes(filePath, bytes);
    }


    public static byte[] ReadBytes(string filePath)
    {

        if (!isFileExists(filePath))
        {
            return null;
        }
        return File.ReadAllBytes(filePath);
    }


    public static void RemoveFile(string filePath)
    {
        if (!isFileExists(filePath))
        {
            return;
        }
        File.Delete(filePath);
    }


    public static void RemoveDirectory(string directory)
    {
        if (!isDirectoryExists(directory))
        {
            return;
        }
        // Directory.Delete without the recursive flag removes only an empty directory and throws
        // if it still holds files or subdirectories.
        Directory.Delete(directory);
    }


    public static void Clear(string filePath)
    {


        if (!isFileExists(filePath))
        {
            return;
        }
        // Empties the file to zero length but keeps it on disk, unlike RemoveFile.
        File.WriteAllText(filePath, string.Empty);
    }

}
