/*
 * Holds one downloadable video's details and state and lazily builds the DownLoadTask that fetches
 * it into DownLoadManager's store folder. GetTask wires the task's progress callback to TotalSize
 * and CurrentDown and its status callback to DType, the DownLoadStaus listener and
 * DownLoadManager.StoreInfo, and hands the task to ReleaseDownloadTask on Complete or Error. Start
 * and Pause act according to DType, and GetJsonData and ParseJson write and read the fields under
 * the same keys for local storage.
 */
using LitJson;
using System;
using UnityEngine;

public class DownloadData : WData
{
    //网络地址
    public string PicUrl = string.Empty;
    public string DownLoadUrl = string.Empty;
    public string Name = string.Empty;
   

    public DownloadStatu DType = DownloadStatu.Stop;
    public string VideoType;
    public string RenderType;
    public string Code;
    public long TotalSize;
    public long CurrentDown;

    DownLoadTask _task;
    public Action<DownloadStatu> DownLoadStaus;
    private string _playUrl = "";
    
    /// <summary>
    /// Built on first read from the store path and Name, then cached, so a later change to Name
    /// does not change it.
    /// </summary>
    public string PlayUrl
    {
        get
        {
            if(_playUrl == "")
            {
                _playUrl = string.Format("{0}/{1}", DownLoadManager.Instance.StorePath, Name);
            }
            return _playUrl;
        }
    }
    /// <summary>
    /// Returns 0 while the size is unknown, 1 only in the Complete state, and otherwise a ratio
    /// capped at 0.99: 995 of 1000 bytes gives 0.99, not 0.995.
    /// </summary>
    public float Process
    {
        get
        {
            float process = 0;

            if (TotalSize == 0)
                return 0f;

            else if (DType == DownloadStatu.Complete)
                return 1f;

            else
            {
                process = (float)CurrentDown / (float)TotalSize;
                process = process > 0.99f ? 0.99f : process;
                return process;
            }
        }
    }


    /// <summary>
    /// 获取任务对象
    /// </summary>
    /// <returns></returns>
    public DownLoadTask GetTask()
    {
        if(_task == null)
        {
            _task = new DownLoadTask();
            
            // The stored TotalSize is passed on, so a size restored from storage lets the task
            // skip its HEAD request.
            _task.InitLoadTask(DownLoadUrl, DownLoadManager.Instance.StorePath
                , DownLoadManager.Instance.Temporarypath, Name, (long total, long download) =>
                {
                    //进度  
                    TotalSize = total;
                    CurrentDown = download;

                }, (DownloadStatu statu) =>
                 {
                     //下载状态更新
                     if(statu == DownloadStatu.Complete)
                     {
                         //下载完成的回调
                         DownLoadManager.Instance.ReleaseDownloadTask(_task);
                     }
                     else if(statu == DownloadStatu.Error)
                     {
                         DownLoadManager.Instance.ReleaseDownloadTask(_task);
                     }

                     // DType is updated before the listener runs and before StoreInfo, so the
                     // saved state includes the new status.
                     DType = statu;
                     Debug.Log(statu);
                     if (DownLoadStaus != null)
                         DownLoadStaus(DType);

                     //下载状态 本地缓存
                     DownLoadManager.Instance.StoreInfo();
                    
                 }, TotalSize);

           

        }

        return _task;
    }

    /// <summary>
    /// 添加下载状态回调方法
    /// </summary>
    /// <param name="listener"></param>
    public void AddStatuListener(Action<DownloadStatu> listener)
    {
        // Replaces any earlier listener; only one is kept.
        DownLoadStaus = listener; 
    }
    public void Start()
    {
        // A finished download just notifies the listener again; a Loading one is left alone.
        if(DType == DownloadStatu.Complete)
        {
            if (DownLoadStaus != null)
                DownLoadStaus(DownloadStatu.Complete);
        }
        else if(DType == DownloadStatu.Stop || DType == DownloadStatu.Wating || DType == DownloadStatu.Error)
        {
            _task = GetTask();
            //设置到队列中下载
            DownLoadManager.Instance.StartTask(_task, true);
        }
    }
   
    public JsonData GetJsonData()
    {
        var data = new JsonData();
        data["downUrl"] = DownLoadUrl;
        data["picUrl"] = PicUrl;
        data["name"] = Name;
        data["totalSize"] = TotalSize;
        data["videoType"] = VideoType;
        data["renderType"] = RenderType;
        data["code"] = Code;
        // Only complete versus not complete is saved, as 3 or 1, so any unfinished download is
        // read back as state value 1.
        data["statu"] = DType != DownloadStatu.Complete? 1:3;
        data["loadedSize"] = CurrentDown;
        return data;
    }



    public override void ParseJson(JsonData jdata)
    {
        DownLoadUrl = jdata.GetValue("downUrl", "");
        PicUrl = jdata.GetValue("picUrl", "");
        Name = jdata.GetValue("name", "");
        // The 0L default selects the long overload, so sizes above the int range are read
        // correctly.
        TotalSize = jdata.GetValue("totalSize", 0L);
        CurrentDown = jdata.GetValue("loadedSize", 0L);
        DType = (DownloadStatu)jdata.GetValue("statu", 1);
        VideoType = jdata.GetValue("videoType", "2D");
        RenderType = jdata.GetValue("renderType", "360_2D");
        // An empty stored render type also falls back to the default, not only a missing key.
        RenderType = RenderType == "" ? "360_2D" : RenderType;
        Code = jdata.GetValue("code", "");
        
    }

    public VideoDetail GetDetail()
    {
        return new VideoDetail()
        {
            Title = Name,
            Id = Code,
            ContainerStype = ShopWindowType.CacheMedia,
        };
    }
    /// <summary>
    /// Only a Loading download is switched to Stop and paused in the manager, but the listener
    /// hears the current DType in every case.
    /// </summary>
    public void Pause()
    {
        if(DType == DownloadStatu.Loading)
        {
            DType = DownloadStatu.Stop;
            DownLoadManager.Instance.Pause(_task);
        }

        if (DownLoadStaus != null)
            DownLoadStaus(DType);
    }
}
