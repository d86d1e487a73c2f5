/*
 * Builds pages of local media entries reported by the native plugin and publishes them through an
 * instance-owned NotificationCenter. GetTotalItemList reads every entry from PluginInterface into
 * LocalMediaTotalList. GetList then starts a coroutine task that waits for a nonzero count, works
 * out the page count, copies one page's slice into localMediaList and posts it inside the shared
 * container. GetTotalItemList has to run first, because the slice indexes LocalMediaTotalList
 * directly. PostMessage by default drops every receiver of a message after posting it, so callers
 * subscribe again for each request.
 */
using System.Collections.Generic;
using UnityEngine;
using System;



/// <summary>
/// 本地视频资源
/// </summary>
public class LocalMediaData : DataModel, IVideoRequester, IVideoNotifier
{
    /// <summary>
    /// Static and shared by all instances; -1 until the plugin is first queried, then the last
    /// count it returned.
    /// </summary>
    public static int localMediaNum = -1;
    public const string SUCCESS = "media_success";
    public const string FAILED = "media_failed";
    public const int perPageItemNum = 9;

    /// <summary>
    /// Holds the number of pages, not the items per page; it is also exposed as the container's
    /// PagesCount.
    /// </summary>
    public int pageSize;
    /// <summary>
    /// Item count of the final page, from 1 to perPageItemNum once a non-empty list has been paged.
    /// </summary>
    public static int lastPageItemSize;

    public const string recordMediaPath = "/com.dorvera.vrone/ScreenRecordFolder";
    protected NotificationCenter notifiter = new NotificationCenter();
    protected Task getListTask = null;

    /// <summary>
    /// One container reused for every page load, so LastVideoList and any container already posted
    /// see later pages too.
    /// </summary>
    protected LocalMediaList container = new LocalMediaList();

    protected LocalMediaData localMedia = null;

    /// <summary>
    /// The page currently shown; container.list points at this same list object, so clearing it at
    /// the start of a load also empties the list previously handed out.
    /// </summary>
    public List<VideoBrief> localMediaList = new List<VideoBrief>();
    public List<VideoBrief> LocalMediaTotalList = new List<VideoBrief>();

    protected class LocalMediaList : IVideoListContainer
    {
        public int pageIndex = 0;
        public int pageSize = 0;
        public List<VideoBrief> list = new List<VideoBrief>();

        public int PagesCount
        {
            get { return pageSize; }
        }


        public int PageIndex
        {
            get { return pageIndex; }
        }


        public List<VideoBrief> GetBrieves()
        {
            return this.list;
        }


    }

    protected class LocalMediaDetail : IVideoDetailContainer
    {
        public VideoDetail detail = null;
        public VideoDetail GetDetail()
        {
            return detail;
        }
    }

    public override bool Ready()
    {
        return !(this.localMedia == null);
    }

    protected override void OnInit()
    {

    }

    protected override void OnClear()
    {
        this.localMedia = null;
        this.localMediaList.Clear();
    }

    public NotificationCenter Notifiter
    {
        get { return notifiter; }
    }

    public IVideoListContainer LastVideoList { get; protected set; }

    public void GetRelative(string sid)
    {
        if (container.GetBrieves().Count > 0)
        {
            PostMessage(NotificationDefine.RELATIVE_VIDEOS_SUCCESS, container);
        }
        else
        {
            PostMessage(NotificationDefine.RELATIVE_VIDEOS_FAILED);
        }
    }

    public void GetTypes()
    {

    }

    public void GetList(string typeName, int index)
    {
        typeName = "";
        getListTask = new Task(getLocalMediaData(index), false, true);
    }

    /// <summary>
    /// Index is 1-based; for an index below 1 the coroutine ends without posting anything.
    /// </summary>
    System.Collections.IEnumerator getLocalMediaData(int index)
    {
        if (index >= 1)
        {

            localMediaList.Clear();

            int tryTimes = 0;
            localMediaNum = PluginInterface.GetLocalMediaItemNum();
            // Polls again once per frame, up to eleven more times, while the plugin still reports
            // no items.
            while (localMediaNum <= 0 && tryTimes <= 10)
            {
                tryTimes += 1;
                localMediaNum = PluginInterface.GetLocalMediaItemNum();

                yield return null;
            }
            VRDebug.LogWarning("video num : " + localMediaNum);

            // No items: posts success with a fresh empty container, directly rather than through
            // PostMessage, so receivers stay registered.
            if (localMediaNum < 1)
            {
                Http.HttpWaitting.Hide();
                LocalMediaList d = new LocalMediaList();
                Notifiter.PostNotification(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, d);
            }
            else
            {
                if (localMediaNum < perPageItemNum)
                {
                    pageSize = 1;
                    lastPageItemSize = localMediaNum;
                }
                else
                {
                    // Rounds up: 20 items give 20 / 9 + 1 = 3 pages with 2 on the last; 18 items
                    // give 2 pages with 9 on the last.
                    pageSize = localMediaNum % perPageItemNum <= 0 ? localMediaNum / perPageItemNum : localMediaNum / perPageItemNum + 1;
                    lastPageItemSize = localMediaNum % perPageItemNum <= 0 ? perPageItemNum : localMediaNum % perPageItemNum;
                }


                int count = 0;

                // Only the last page takes the short count; e.g. page 3 of 20 items copies indexes
                // 18 and 19.
                if (pageSize == index)
                {
                    count = lastPageItemSize;
                }
                else
                {
                    count = perPageItemNum;
                }
                for (int i = (index - 1) * perPageItemNum; i < (index - 1) * perPageItemNum + count; i++)
                {
                    localMediaList.Add(LocalMediaTotalList[i]);
                }
                container.list = localMediaList;
                container.pageSize = pageSize;
                container.pageIndex = index;
                Http.HttpWaitting.Hide();
                this.LastVideoList = container;
                Notifiter.PostNotification(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, container);
            }
        }
    }

    public void GetTotalItemList()
    {
        LocalMediaTotalList.Clear();
        localMediaNum = PluginInterface.GetLocalMediaItemNum();
        for (int i = 0; i < localMediaNum; i++)
        {
            string item = PluginInterface.GetLocalMediaItemInfo(i);
            // Each entry is a '^'-separated string whose first four fields are id, local path,
            // title and size, in that order.
            string[] info = item.Split('^');
            VideoBrief brief = new VideoBrief();
            brief.Id = info[0];
            brief.LocalPath = info[1];
            brief.Title = info[2];
            brief.Size = info[3];
            brief.ImgUrl = Singleton<VRResourceManager>.Instance.Load(RallaLia.ResourceDefine.Home_Icon_Default).ToString();
            brief.VideoFrom = VideoFrom.Local;
            LocalMediaTotalList.Add(brief);
        }
    }

    public List<VideoBrief> GetAllLocalMovieList()
    {
        return LocalMediaTotalList;
    }

    /// <summary>
    /// Takes the first entry in LocalMediaTotalList whose Id matches; success depends on the copied
    /// Id being non-empty, so no match, or a match with an empty Id, posts failure.
    /// </summary>
    public void GetDetail(string sid)
    {
        LocalMediaDetail d = new LocalMediaDetail();
        VideoDetail detail = new VideoDetail();
        for (int i = 0; i < LocalMediaTotalList.Count; i++)
        {
            if (LocalMediaTotalList[i].Id == sid)
            {
                VideoBrief brief = LocalMediaTotalList[i];
                detail.Id = brief.Id;
                detail.Title = brief.Title;
                detail.ImgUrl = brief.ImgUrl;
                detail.LocalPath = brief.LocalPath;
                detail.Size = brief.Size;
                detail.VideoFrom = brief.VideoFrom;
                detail.linkValueInContainer = brief.LocalPath;
                d.detail = detail;
                break;
            }
        }
        if (!String.IsNullOrEmpty(detail.Id))
        {
            PostMessage(NotificationDefine.LOCALMEDIA_DETAIL_SUCCESS, d);
        }
        else
        {
            // Failure keeps the receivers registered, unlike success, which clears them.
            PostMessage(NotificationDefine.LOCALMEDIA_DETAIL_FAILED, null, false);
        }
    }

    /// <summary>
    /// With clearReceiver true, setting the dictionary entry to null removes all delegates for msg
    /// after this one post, making subscriptions one-shot.
    /// </summary>
    public void PostMessage(int msg, object param = null, bool clearReceiver = true)
    {
        Notifiter.PostNotification(msg, param);
        if (clearReceiver) Notifiter.notificationDelegateDict[msg] = null;
    }

    public void GetList(int index)
    {
        GetList("", index);
    }
}

[System.Serializable]
public class LocalMediaFile
{
    public long id;
    public string path;
    public string name;
    public Texture pic;
    public long size;
}
