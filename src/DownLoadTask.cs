/*
 * Downloads one file over HTTP into a temporary folder, resuming from a partial file already
 * there, and moves it into a store folder once the byte count reaches the expected length.
 * InitLoadTask records URL, folders, file name and callbacks and creates both folders; Start then
 * goes through CheckFile, which reports Complete at once if the stored file exists or hands
 * DownFile to Loom.RunAsync. DownFile and Pause share the _statu flag: clearing it makes the read
 * loop close its streams and return, while _isLoading keeps CheckFile from starting a second
 * DownFile. Progress and status reach listeners through Loom.QueueOnMainThread. JsonDataExt adds
 * LitJson readers that fall back to defaults.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

public class DownLoadTask
{
    string _downLoadUrl;
    string _storePath;
    string _fileName;
    /// <summary>
    /// Bytes present in the temp file so far, including a resumed prefix; compared with the
    /// expected length to decide completion.
    /// </summary>
    long _downLoadByte = 0;
    string _temporarypath;
    /// <summary>
    /// Run flag checked before every chunk is written; Pause and the end of a download clear it.
    /// </summary>
    bool _statu = true;
    public DownloadStatu _DStatu = DownloadStatu.Wating;
    Action<long, long> _processCallback;
    Action<DownloadStatu> _statuCallBack;
    /// <summary>
    /// Expected size in bytes; 0 means unknown, in which case DownFile asks the server with a HEAD
    /// request.
    /// </summary>
    long _totalSize;
    bool _isLoading = false;

    public DownLoadTask()
    {

    }
    /// <summary>
    /// 初始化下载任务
    /// </summary>
    /// <param name="url">下载完整地址</param>
    /// <param name="storePath">存储路径</param>
    /// <param name="fileName">文件名</param>
    /// <param name="callBack">下载进度回调方法</param>
    /// <param name="status">下载状态回调方法</param>
    public void InitLoadTask(string url, string storePath, string temporarypath, string fileName, Action<long, long> callBack, Action<DownloadStatu> status,long totalSize = 0)
    {
        _downLoadUrl = url;
        _storePath = storePath;
        _fileName = fileName;
        _processCallback = callBack;
        _temporarypath = temporarypath;
        _statuCallBack = status;
        _totalSize = totalSize;

        CheckFolder(storePath);
        CheckFolder(temporarypath);

        Loom loom = Loom.Current;
        Debug.Log("999999999999999" + _downLoadUrl);
    }
    public void Start()
    {
        _statu = true;

        CheckFile(_storePath + "/" + _fileName);
    }
    /// <summary>
    /// Only clears the flag; the running loop notices before writing its next chunk. This callback
    /// runs directly on the caller's thread, not through the main-thread queue.
    /// </summary>
    public void Pause()
    {
        _statu = false;
        _statuCallBack(DownloadStatu.Stop);
        _DStatu = DownloadStatu.Stop;
    }
    public void Waiting()
    {
        _statuCallBack(DownloadStatu.Wating);
        _DStatu = DownloadStatu.Wating;
    }
    /// <summary>
    /// The final file merely existing counts as complete; its size is not checked.
    /// </summary>
    public void CheckFile(string path)
    {
        if (File.Exists(path))
        {
            _statuCallBack(DownloadStatu.Complete);
            _DStatu = DownloadStatu.Complete;

        }
        else
        {
            _statuCallBack(DownloadStatu.Loading);
            _DStatu = DownloadStatu.Loading;
            // If DownFile is already running, Loading is still reported but no second run starts.
            if (_isLoading)
                return;
            

            //下载  这里是下载 分为两步 先下载 再 移动到相应的文件夹中

           
            Loom.RunAsync(DownFile);
        }
    }

    /// <summary>
    /// Notifies listeners only when the state actually changes.
    /// </summary>
    void ChangeStatu(DownloadStatu statu)
    {
        if(_DStatu != statu)
        {
            _DStatu = statu;
            InvokeStatus(_DStatu);
        }
    }

    /// <summary>
    /// Logs only when a status callback is set, and queues the log onto the main thread.
    /// </summary>
    void MDebug(string txt)
    {
        if(_statuCallBack != null)
        {
            Loom.QueueOnMainThread(() => 
            {
                Debug.Log(txt);
            });
        }

    }
    void DownFile()
    {
        _isLoading = true;

        // A known _totalSize skips the HEAD request; a failed HEAD or a non-200 reply gives 0 and
        // ends in Error.
        long lenght = _totalSize != 0 ? _totalSize : GetHttpLength(_downLoadUrl);
        if (lenght == 0)
        {
            _statu = false;
            _isLoading = false;
            InvokeStatus(DownloadStatu.Error,"111111111111111"+ _downLoadUrl);
           
        }
        else
        {
            _totalSize = lenght;

            //先下载 到temporarypath  最后再转到  对应的FilePath去
            string tempFile = _temporarypath + "/" + _fileName;
            _downLoadByte = 0;

            FileStream tempFilestream;
            long fileLength = 0;
            string combineFile = _storePath + "/" + _fileName;
            // Rejects file names that resolve outside either folder, such as "../x", before any
            // file is touched.
            if (!IsInsideFolder(_temporarypath, tempFile) || !IsInsideFolder(_storePath, combineFile))
            {
                _statu = false;
                _isLoading = false;
                InvokeStatus(DownloadStatu.Error, "invalid file name " + _fileName);
                return;
            }
            //下载到一半 有意识的关闭app
            if (File.Exists(tempFile))
            {
                try
                {
                    tempFilestream = File.OpenWrite(tempFile);
                    fileLength = tempFilestream.Length;
                    tempFilestream.Seek(fileLength, SeekOrigin.Current);
                }
                catch (Exception e)
                {
                    _statu = false;
                    _isLoading = false;
                    InvokeStatus(DownloadStatu.Error, "3333333"+e.ToString()+tempFile);
                    return;
                }
            }
            else
            {
                //新下载
                tempFilestream = new FileStream(tempFile, FileMode.Create);
                fileLength = 0;
            }


            // The temp file is already the full length, so it is moved without any network
            // request.
            if (fileLength == lenght)
            {
                try
                {
                    //已经下载过了
                    tempFilestream.Close();
                    tempFilestream.Dispose();
                    //将文件 移动到对应的文件夹去
                    File.Move(tempFile, combineFile);
                    InvokeStatus(DownloadStatu.Complete);


                }catch(Exception e)
                {
                    _statu = false;
                    InvokeStatus(DownloadStatu.Error, "7777777777777"+e.ToString() + tempFile);
                    throw;
                }


                _isLoading = false;
            }
            else
            {
                //创建一个Http访问
                HttpWebRequest request = WebRequest.Create(_downLoadUrl) as HttpWebRequest;
                try
                {
                    //设置断点续传
                    if (fileLength > 0)
                    {
                        request.AddRange((int)fileLength);
                        _downLoadByte = fileLength;
                    }


                    //获取下载响应
                    WebResponse response = request.GetResponse();
                    Stream reStream = response.GetResponseStream();

                    // Reads in 8 KB chunks.
                    byte[] bytes = new byte[1024 * 8];
                    int siki = 0;
                    siki = reStream.Read(bytes, 0, 1024 * 8);



                    while (siki > 0)
                    {
                        // The cleared flag stops the download here and closes every stream; the
                        // temp file stays so a later Start resumes from it, and no status is
                        // reported.
                        if (!_statu)
                        {
                            tempFilestream.Close();
                            reStream.Close();
                            response.Close();
                            request.Abort();

                            _isLoading = false;
                            return;
                        }

                        // Flushing after each chunk keeps the file on disk in step with the
                        // counter, which a later resume reads back as its start offset.
                        tempFilestream.Write(bytes, 0, siki);
                        tempFilestream.Flush();
                        _downLoadByte += siki;

                        InvokeProcessCallback(lenght, _downLoadByte);

                        // Stops reading exactly at the expected length rather than waiting for the
                        // stream to end.
                        if (_downLoadByte == lenght)
                        {
                            siki = 0;
                        }
                        else
                        {
                            siki = reStream.Read(bytes, 0, 1024 * 8);
                        }
                    }


                    //续传文件流 和相应连接 关闭
                    tempFilestream.Close();
                    reStream.Close();
                    request.Abort();
                    response.Close();

                    // The stream ended short of the expected length; the partial temp file is kept
                    // for resuming.
                    if (lenght != _downLoadByte)
                    {
                        _statu = false;
                        _isLoading = false;
                        InvokeStatus(DownloadStatu.Error, "size mismatch " + _downLoadByte + "/" + lenght + " " + _downLoadUrl);
                        return;
                    }
                    // Complete is reported before the file is moved, so a listener may see
                    // Complete while the file is still in the temporary folder.
                    _statu = false;
                    InvokeStatus(DownloadStatu.Complete);


                    MDebug("endLoadFile...............");

                    //将文件 移动到对应的文件夹去
                    if (File.Exists(tempFile))
                    {
                        try
                        {
                            File.Move(tempFile, combineFile);
                        }catch(Exception)
                        {
                            _statu = false;
                            InvokeStatus(DownloadStatu.Error);
                            throw;
                        }
                    }

                }
                catch (Exception e)
                {
                    tempFilestream.Close();
                    tempFilestream.Dispose();
                    _statu = false;
                    request.Abort();
                    InvokeStatus(DownloadStatu.Error, "555555555"+e.ToString());

                }


                _isLoading = false;
            }
        }


    }


    /// <summary>
    /// Progress is queued onto the main thread, so listeners get it later than the write it
    /// reports.
    /// </summary>
    void InvokeProcessCallback(long total, long downLoad)
    {
        if (_processCallback != null)

        {
            Loom.QueueOnMainThread(() =>
            {
                _processCallback(total, downLoad);
            });
        }
    }
    /// <summary>
    /// _DStatu is set at once on the calling thread while the callback and the log of index run
    /// later on the main thread.
    /// </summary>
    void InvokeStatus(DownloadStatu statu, string index = "")
    {
        _DStatu = statu;
        if (_statuCallBack != null)
        {
            Loom.QueueOnMainThread(() =>
            {

                _statuCallBack(statu);
                Debug.Log(index);
            });
        }
    }

    /// <summary>
    /// 获取文件大小
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public long GetHttpLength(string url)
    {

        // Sends a HEAD request and returns ContentLength only for a 200 reply; any other status or
        // an exception gives 0.
        long length = 0;
        HttpWebResponse response = null;
        HttpWebRequest request = null;

        try
        {
            //打开连接

            request = (HttpWebRequest)WebRequest.CreateDefault(new Uri(url));
            request.UserAgent = "Foo";
            request.Accept = "*/*";
            //获取对文档的信息
            request.Method = "HEAD";
            response = (HttpWebResponse)request.GetResponse();
            if (response.StatusCode == HttpStatusCode.OK)
            {

                length = response.ContentLength;

            }

            response.Close();
            request.Abort();

            return length;

        }
        catch (Exception e)
        {
            if (response != null)
            {
                request.Abort();
                response.Close();
            }


            MDebug(e.ToString());
            return 0;

        }
    }
    /// <summary>
    /// True only if path resolves strictly below folder: folder "/a/tmp" with "/a/tmp/f" is inside,
    /// "/a/tmp/../x" resolves to "/a/x" and is not, and an empty file name resolves to the folder
    /// itself and fails the length test.
    /// </summary>
    bool IsInsideFolder(string folder, string path)
    {
        try
        {
            string root = Path.GetFullPath(folder + "/");
            string full = Path.GetFullPath(path);
            return full.Length > root.Length && full.StartsWith(root, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// Creates the folder, including missing parents, when it is not there yet.
    /// </summary>
    void CheckFolder(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
}

public static class JsonDataExt
{
    public static bool IsInt(this JsonData jsonData)
    {
        if (jsonData.IsInt)
        {
            return true;
        }
        return false;
    }

    public static bool IsDouble(this JsonData jsonData)
    {
        if (jsonData.IsDouble)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ints are returned as they are, doubles are truncated toward zero (3.9 gives 3, -3.9 gives
    /// -3), other values are parsed as text, and anything unparseable such as "12.5" gives 0.
    /// </summary>
    public static int ToInt(this JsonData jsonData)
    {
        if (jsonData.IsInt())
        {
            var value = (int)jsonData;
            return value;
        }
        else if (jsonData.IsDouble())
        {
            var value = (int)(double)jsonData;
            return value;
        }
        else
        {
            int result;
            if (int.TryParse(jsonData.ToString(), out result))
            {
                return result;
            }
        }
        return 0;
    }

    /// <summary>
    /// Null gives 0; for text, a failed TryParse leaves result at 0, so unparseable strings also
    /// give 0.
    /// </summary>
    public static float ToFloat(this JsonData jsonData)
    {
        if (jsonData == null)
        {
            return 0;
        }
        if (jsonData.IsInt())
        {
            var value = (int)jsonData;
            return value * 1.0f;
        }
        else if (jsonData.IsDouble())
        {
            var value = (double)jsonData;
            return (float)value;
        }
        else
        {
            try
            {
                double result;
                double.TryParse(jsonData.ToString(), out result);
                return (float)result;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }

    public static int GetValue(this JsonData jsonData, string key, int defaultValue)
    {
        if (jsonData.ContainsKey(key))
        {
            return jsonData[key].ToInt();
        }
        return defaultValue;
    }

    /// <summary>
    /// Int values go through ToInt; other values are read as text and parsed, so a large number
    /// like 5000000000 still arrives. A failed TryParse sets value to 0, not to defaultValue.
    /// </summary>
    public static long GetValue(this JsonData jsonData, string key, long defaultValue)
    {
        if (jsonData.ContainsKey(key))
        {
            if (jsonData[key].IsInt())
            {
                return jsonData[key].ToInt();
            }
            var value = defaultValue;
            try
            {
                long.TryParse(jsonData.GetValue(key, "0"), out value);
            }
            catch
            {
                return defaultValue;
            }
            return value;
        }
        return defaultValue;
    }

    /// <summary>
    /// Only a real JSON boolean is returned; a string such as "true" falls back to defaultValue.
    /// </summary>
    public static bool GetValue(this JsonData jsonData, string key, bool defaultValue)
    {
        if (jsonData.ContainsKey(key))
        {
            if (jsonData[key].IsBoolean)
            {
                return (bool)jsonData[key];
            }
        }
        return defaultValue;
    }

    public static float GetValue(this JsonData jsonData, string key, float defaultValue)
    {
        if (jsonData.ContainsKey(key))
        {
            return jsonData[key].ToFloat();
        }
        return defaultValue;
    }

    /// <summary>
    /// Any present, non-null value is returned through ToString, whatever its JSON type.
    /// </summary>
    public static string GetValue(this JsonData jsonData, string key, string defaultValue)
    {
        if (jsonData.ContainsKey(key) && jsonData[key] !=  null)
        {
            return jsonData[key].ToString();
        }
        return defaultValue;
    }

    /// <summary>
    /// Null input or input that is not a JSON object gives false, so the GetValue readers return
    /// their defaults on arrays and primitives.
    /// </summary>
    public static bool ContainsKey(this JsonData jsonData, string key)
    {
        if (jsonData == null)
            return false;
        if(!jsonData.IsObject)
        {
            return false;
        }

        var obj = jsonData as System.Collections.IDictionary;
        if (obj == null)
            return false;
        if (obj.Contains(key))
        {
            return true;
        }
        return false;
    }

}
