/// <summary>
/// 下载管理器实现了以下功能
/// 1.管理下载
/// 2.文件校验功能
/// 3.断点续传
/// 4.暂停
/// 5.继续
/// 6.判断文件是否下载过
/// 7.计算下载速度
/// 需要热加载资源时调用DownLoad,接口需要传入url
/// </summary>
using UnityEngine;

using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

using LitJson;
using System.IO;

/// <summary>
/// Singleton MonoBehaviour that runs at most one DownLoadTask at a time from a FIFO queue. It also
/// keeps the list of all known DownloadData entries, which is saved to PlayerPrefs under
/// "downLoadList" as a JSON array.
/// </summary>
public class DownLoadManager : MonoBehaviour {
    private static DownLoadManager _instance;

    /// <summary>
    /// The one task that has been started. It is set back to null by Pause, ReleaseDownloadTask and
    /// a network change, and Update then starts the next queued task.
    /// </summary>
    private DownLoadTask _currentTask;

    /// <summary>
    /// Queue of tasks that have not been started yet. Update always takes index 0, so tasks start
    /// in the order they were pushed.
    /// </summary>
    private List<DownLoadTask> _waitingTask = new List<DownLoadTask>();
    private WData _listData;

    public string StorePath;
    public string Temporarypath;

    /// <summary>
    /// Priority order of the keys in the URL dictionary returned by GetRealUrl. AnalysisUrl picks
    /// the first key in this list that is present.
    /// </summary>
    private List<string> Order = new List<string> { "TDA", "TDB", "SDB", "SDA", "ST", "SD" };

    public static DownLoadManager Instance
    {
        get
        {
            if(_instance == null)
            {
                // Creates a new GameObject on first access and keeps it across scene loads. Init
                // runs before the instance is returned, so StorePath and Temporarypath are already
                // set for every caller. The Instance read on the next line returns the _instance
                // that was just assigned.
                _instance = new GameObject().AddComponent<DownLoadManager>();
                DontDestroyOnLoad(_instance);
                _instance.Init();
                UnityEngine.Debug.Log(Instance.StorePath);
            }
            return _instance;
        }
    }

    /// <summary>
    /// 开始下一个任务
    /// </summary>
    void Update()
    {
        // Starts the next task whenever there is no current task or the current one is in any
        // state other than Downloading (for example paused or complete). At most one task is
        // dequeued per frame.
        if(_currentTask == null || _currentTask._DStatu != DownloadStatu.Downloading)
        {
            if(_waitingTask.Count > 0)
            {
                DownLoadTask task = _waitingTask[0];
                _waitingTask.RemoveAt(0);
                StartTask(task);
            }
        }
    }

    void OnDestroy()
    {
        StoreInfo();
    }

    public void AnalysisUrl(bool Chargeable,string url, Action<string> cb)
    {
        // Within the returned dictionary, the first Order key present wins and only its text
        // before the first '&' is kept. For example "v.mp4&k=1" becomes "v.mp4". If no key
        // matches, the original url is passed back. cb may be null.
        SDKUtil.Instance.GetRealUrl(Chargeable,url, (urls)=>
        {
            string purl = string.Empty;
            for (int i = 0; i < Order.Count; i++)
            {
                string videoType = Order[i];

                if (urls.ContainsKey(videoType))
                {
                    purl = urls[videoType].Split('&')[0];
                    UnityEngine.Debug.Log("realUrl" + purl);
                    break;
                }
            }
            if (purl == string.Empty)
            {
                purl = url;
            }
            if (cb != null)
            {
                cb(purl);
            }
        });
    }
    void OnApplicationQuit()
    {
        StoreInfo();
    }

    public void StoreInfo()
    {
        // Does nothing until the list has been loaded. Otherwise it rewrites the whole stored list
        // on every call, so every entry in _listData is saved.
        if (_listData == null) return;
        JsonData downList = new JsonData();
        for (int i = 0; i < _listData.Count; i++)
        {
            DownloadData temp = _listData[i] as DownloadData;
            downList.Add(temp.GetJsonData());
        }
        PlayerPrefs.SetString("downLoadList", JsonMapper.ToJson(downList));
    }
    public void StartTask(DownLoadTask task , bool needPushCurrent = false)
    {
        // The running task is always paused first. With needPushCurrent it goes back to the end of
        // the queue; otherwise it simply stops being scheduled.
        StopCurrent();
        if (_currentTask != null)
        {
            if (needPushCurrent)
                PushTask(_currentTask);
        }
        _currentTask = task;
        _currentTask.Start();
    }

    public void Init()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(Application.persistentDataPath);
        builder.Append("/");
        builder.Append("store");
        StorePath = builder.ToString();
        builder.Remove(0, builder.Length);
        builder.Append(Application.persistentDataPath);
        builder.Append("/");
        builder.Append("temporarypath");
        Temporarypath = builder.ToString();
        GetDownloadingList();
        // Builds the two folders under persistentDataPath, loads the saved list, then subscribes
        // to network changes. Instance calls this exactly once.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INTERNET_STATUS_CHANGED, ListenNetWorkState);
    }

    public void ListenNetWorkState(object x)
    {
        // Expects a string[] with the connection state at index 1. Any state other than
        // "wifi_router" pauses every queued task and the current one, then clears them all.
        // Nothing restarts them afterwards unless they are pushed again.
        string[] strs = (string[])x;
        if (strs.Length >= 2)
        {
            string state = strs[1];
            if (state != "wifi_router")
            {
                for (int i = 0; i < _waitingTask.Count; i++)
                {
                    DownLoadTask task = _waitingTask[i];
                    if (task != null)
                        task.Pause();
                }
                _waitingTask.Clear();
                StopCurrent();
                _currentTask = null;
            }
        }
    }

    public void PushTask(DownLoadTask task)
    {
        // The Contains check keeps a task from being queued twice, and Waiting is called only when
        // it is actually added.
        if (!_waitingTask.Contains(task))
        {
            task.Waiting();
            _waitingTask.Add(task);
        }
    }
    void StopCurrent()
    {
        if (_currentTask != null)
        {
            _currentTask.Pause();
        }
    }

    /// <summary>
    /// Each item is removed from the list, paused if not Complete, and has its file deleted from
    /// both folders. The list is then saved once at the end.
    /// </summary>
    public WData DeleteListItem(List<DownloadData> arg)
    {
        WData data = GetDownloadingList();

        for (int i = 0; i < arg.Count; i++)
        {
            data.RemoveData(arg[i]);
            if (arg[i].DType != DownloadStatu.Complete)
            {
                arg[i].Pause();
            }
            DeleteFile(StorePath,arg[i].Name);
            DeleteFile(Temporarypath,arg[i].Name);
        }
        StoreInfo();
        return data;
    }

    void DeleteFile(string path ,string name)
    {
        if (File.Exists(path + "//" + name)) File.Delete(path + "//" + name);
    }
    public DownloadData GetDownLoadDataByName(string name)
    {
        WData data = GetDownloadingList();
        for (int i = 0; i < data.Count; i++)
        {
            DownloadData temp = data[i] as DownloadData;
            if (temp.Name == name)
            {
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// Loads from PlayerPrefs only on the first call and caches the result in _listData. A missing
    /// or empty stored string yields an empty WData.
    /// </summary>
    public WData GetDownloadingList(){
        if(_listData == null)
        {
            string DownLoadListInfo = PlayerPrefs.GetString("downLoadList");
            _listData = new WData();
            if (DownLoadListInfo != "")
            {
                JsonData downLoadList = JsonMapper.ToObject(DownLoadListInfo);
                for (int i = 0; i < downLoadList.Count; i++)
                {
                    DownloadData data = new DownloadData();
                    data.ParseJson(downLoadList[i]);
                    _listData.AddWData(data);
                }
            }
        }
        return _listData;
    }

    /// <summary>
    /// Removes the task from scheduling without pausing it. The caller is expected to have stopped
    /// it already.
    /// </summary>
    public void ReleaseDownloadTask(DownLoadTask task)
    {
        if (_waitingTask.Contains(task))
        {
            _waitingTask.Remove(task);
        }
        if (_currentTask == task) _currentTask = null;
        task = null;
    }

    /// <summary>
    /// Unlike StartTask, this clears _currentTask, so Update can begin the next queued task on the
    /// following frame.
    /// </summary>
    public void Pause(DownLoadTask task)
    {
        if (_waitingTask.Contains(task))
        {
            _waitingTask.Remove(task);
        }
        task.Pause();
        if(task == _currentTask)
        {
            _currentTask = null;
        }
    }

    /// <summary>
    /// Entries are unique by Name: a second entry with the same Name is ignored.
    /// </summary>
    void AddFileToLocal(DownloadData data)
    {
        WData list = GetDownloadingList();
        for(int i = 0; i < list.Count;i++)
        {
            DownloadData temp = list[i] as DownloadData;
            if (temp.Name == data.Name)
            {
                return;
            }
        }
        list.AddWData(data);
    }

    private DownloadData ContainsTask(string key)
    {
        WData list = GetDownloadingList();
        for(int i = 0 ;i < list.Count;i++)
        {
            DownloadData temp = list[i] as DownloadData;
            if(temp.Name == key)
                {
                return temp;
            }
        }
        return null;
    }


    /// <summary>
    /// 外部调用此接口
    /// </summary>
    /// <param name="url"></param>
    public DownloadData DownLoad(string url,string fileName,string picUrl,string videoType,string renderType,string code)
    {
        // Entries are keyed by fileName. An existing entry is returned unchanged even if the url
        // or the other arguments differ. A new entry is added to the list, queued and saved, and
        // Update starts it when nothing is downloading.
        DownloadData data = ContainsTask(fileName);
        if(data!= null)
        {
            return data;
        }
        UnityEngine.Debug.Log("downLoadUrl            " + url);
        data = new DownloadData();
        data.PicUrl = picUrl;
        data.DownLoadUrl = url;
        data.Name = fileName;
        data.VideoType = videoType;
        data.RenderType = renderType;
        data.Code = code;
        data.DType = DownloadStatu.Wating;
        DownLoadTask task = data.GetTask();
        AddFileToLocal(data);
        PushTask(task);
        StoreInfo();
        return data;
    }
}
