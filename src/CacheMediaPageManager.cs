/*
 * Lists the cached downloads nine to a page, lets the user select and delete them, and shows the
 * remaining storage. Each time the page is shown, GetTotalData copies everything from
 * DownLoadManager into ReciveCacheList. RequestData then cuts the current page into Cachedatalist,
 * and AssignCacheItem writes it onto nine reused item objects. Selection is kept in each
 * DownloadData's selected flag, while DeleteList and SelectNum track what will be removed;
 * SetSelectNum turns these into the label and the delete button state. Each action that changes
 * the selection or the page ends with RequestData, so the visible items are redrawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;


public class CacheMediaPageManager : UITransitionView
{
    /// <summary>
    /// Set lazily by GetInstence, not by Awake.
    /// </summary>
    public static CacheMediaPageManager instance;

    /// <summary>
    /// Current page, counted from 1; GetcacheData draws nothing for values below 1.
    /// </summary>
    protected int PageIndex = 1;    //第几页

    /// <summary>
    /// Number of pages, worked out in GetTotalData; 0 when nothing is cached.
    /// </summary>
    protected int PageSize;         //总页面数

    public const int PerPageNum = 9;    //每页媒体数量

    protected int MediaTotalNum;    //可观看媒体总数

    public Text SelectText;
    public int SelectNum = 0;
    public bool isEdit = false;
    public bool isSelectAll = false;

    public Button EditBtn;      //编辑
    public Button SelectAllBtn; //全选
    public Button DeletBtn;     //删除
    public Button CancleBtn;    //取消

    /// <summary>
    /// The part of ReciveCacheList shown on the current page; every GetcacheData call rebuilds it.
    /// </summary>
    public List<DownloadData> Cachedatalist = new List<DownloadData>(); //缓存列表数据
    public List<DownloadData> ReciveCacheList = new List<DownloadData>();//缓存全部数据

    /// <summary>
    /// Nine item objects, created once by CreatItems and reused for every page.
    /// </summary>
    List<GameObject> Items = new List<GameObject>();   //每页item缓存

    protected float TatalStorage; //机顶盒总存储空间
    protected float LeftStorage;  //机顶盒剩余存储空间
    public Text LeftStorage_text;
    public Slider slider;
    /// <summary>
    /// Items that will be passed to DownLoadManager.DeleteListItem; select-all fills it with every
    /// cached item.
    /// </summary>
    public List<DownloadData> DeleteList = new List<DownloadData>();
    string tips = "确定要删除吗？";
    public GameObject EditObj;
    public GameObject NullTipObj;
    public GameObject CacheItemPrefab;
    public GridLayoutGroup CacheContent;


    /// <summary>
    /// Returns the cached instance and searches the scene with FindObjectOfType only while none is
    /// cached.
    /// </summary>
    public static CacheMediaPageManager GetInstence()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<CacheMediaPageManager>();
        }
        return instance;
    }

    void Awake()
    {
    }

    //重置为第一页
    void OnEnable()
    {
        // Every time the page is shown it restarts at page one with nothing selected and reloads
        // the list from the download manager.
        PageIndex = 1;
        SelectNum = 0;
        DeleteList.Clear();
        GetTotalData();
        // The nine item objects are made on the first show and reused on later ones.
        if (Items.Count == 0) CreatItems();
        RequestData(PageIndex);
        SetStoreSpace();
    }

    //初始化Item实例，
    void CreatItems()
    {
        // Each item starts hidden; AssignCacheItem turns on only as many as the page has data for.
        for (int i = 0; i < PerPageNum; i++)
        {
            GameObject item = UITools.AddChild(CacheContent.gameObject, CacheItemPrefab);
            var itemM = item.GetComponent<CacheMediaItemManager>();
            item.SetActive(false);
            Items.Add(item);
        }
    }
    /// <summary>
    /// Copies the download list into ReciveCacheList, clears every item's selected flag, and
    /// recomputes the total and the page count before refreshing the label and the edit button.
    /// </summary>
    public void GetTotalData()
    {
        ReciveCacheList.Clear();
        MediaTotalNum = DownLoadManager.Instance.GetDownloadingList().Count;
        // Rounds up: 20 items give 20 % 9 = 2, so 20 / 9 + 1 = 3 pages; 18 items give exactly 2
        // pages; no items give 0.
        PageSize = MediaTotalNum % PerPageNum <= 0 ? MediaTotalNum / PerPageNum : MediaTotalNum / PerPageNum + 1;
        Debug.Log(DownLoadManager.Instance.GetDownloadingList().Count + "<=====>" + MediaTotalNum);

        for (int i = 0; i < MediaTotalNum; i++)
        {
            DownloadData data = DownLoadManager.Instance.GetDownloadingList().ListData[i] as DownloadData;
            data.selected = false; ;
            ReciveCacheList.Add(data);
        }
        SetSelectNum();
        // With nothing cached, the edit button can neither be clicked nor catch raycasts.
        if (MediaTotalNum <= 0)
        {
            EditBtn.GetComponent<Button>().interactable = false;
            EditBtn.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            EditBtn.GetComponent<Button>().interactable = true;
            EditBtn.GetComponent<Image>().raycastTarget = true;
        }
    }

    /// <summary>
    /// The page is built inside the GetcacheData coroutine, which is handed to Task here; the Task
    /// object is not kept.
    /// </summary>
    public void RequestData(int index)
    {
        Task dataTask = new Task(GetcacheData(index), false, true);
    }

    IEnumerator GetcacheData(int index)
    {
        Cachedatalist.Clear();
        if (index >= 1)
        {
            if (ReciveCacheList.Count > 0)
            {
                int resNum = 0;   //每页展示数据条数
                // resNum is the number of items on the last page: 5 items give 5, 20 give 20 % 9 =
                // 2, and 18 give a full 9.
                if (MediaTotalNum < PerPageNum)
                {
                    resNum = MediaTotalNum;
                }
                else
                {
                    resNum = MediaTotalNum % PerPageNum <= 0 ? PerPageNum : MediaTotalNum % PerPageNum;
                }

                int page = 0;        //每页展示几条
                // Only the last page takes resNum items; earlier pages take nine. For page 3 of 20
                // items, the loop reads indices 18 and 19.
                if (PageSize == index)
                {
                    page = resNum;
                }
                else
                {
                    page = PerPageNum;
                }

                for (int i = (index - 1) * PerPageNum; i < ((index - 1) * PerPageNum) + page; i++)
                {
                    Cachedatalist.Add(ReciveCacheList[i]);
                }
                NullTipObj.SetActive(false);
            }
            else
            {
                // With an empty list the empty-state tip shows, and AssignCacheItem, given no
                // data, hides all nine items.
                NullTipObj.SetActive(true);
            }

            AssignCacheItem(Cachedatalist);
            yield return null;
        }
    }

    /// <summary>
    /// Fills the first list.Count item objects with data and hides the rest. In edit mode each
    /// shown item also gets its select button, checked according to the data's selected flag.
    /// </summary>
    protected void AssignCacheItem(List<DownloadData> list)
    {
        // The page slider is reset only on page 1, with the page total, the current page and
        // SetPageInfo, which sets PageIndex and reloads that page.
        if (PageIndex == 1)
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(PageSize, PageIndex, SetPageInfo, false));
        for (int i = 0; i < Items.Count; i++)
        {
            if (i < list.Count)
            {
                var item = Items[i].GetComponent<CacheMediaItemManager>();
                item.gameObject.SetActive(true);
                item.UpdateItemData(list[i]);
                Debug.Log("Get 到的list PicUrl==》" + list[i].PicUrl);
                if (isEdit)
                {
                    item.ShowSelectBtn(true);
                    if (list[i].selected)
                    {
                        item.SelectItem(true);
                    }
                    else
                    {
                        item.SelectItem(false);
                    }
                    Debug.Log("+++++++" + list[i].selected);
                }
                else
                {
                    item.ShowSelectBtn(false);
                }
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    //设置当前页码
    public void SetPageInfo(int index)
    {
        PageIndex = index;
        RequestData(PageIndex);
    }

    /// <summary>
    /// Swaps the edit button for the edit panel and redraws the page so the select buttons appear.
    /// </summary>
    public void OnEditBtnFun()
    {
        EditBtn.gameObject.SetActive(false);
        EditObj.SetActive(true);
        isEdit = true;
        RequestData(PageIndex);
    }

    /// <summary>
    /// Leaves edit mode: clears the selected flag on every cached item, the count and DeleteList,
    /// then redraws.
    /// </summary>
    public void OnCanclebtnFun()
    {
        isEdit = false;
        isSelectAll = false;
        EditObj.SetActive(false);
        EditBtn.gameObject.SetActive(true);
        SelectNum = 0;
        SetSelectNum();
        for (int i = 0; i < ReciveCacheList.Count; i++)
        {
            ReciveCacheList[i].selected = false;
        }
        RequestData(PageIndex);
        DeleteList.Clear();
    }

    /// <summary>
    /// Does nothing when nothing is selected; otherwise a two-button confirm dialog runs
    /// OnDeleteCallBack on confirm.
    /// </summary>
    public void OnDeleteBtnFun()
    {
        if (SelectNum > 0)
        {
            ToastViewManager.GetInstence().ShowTwoBtnDialog("删除提示", "确定要删除吗？", "确定", "取消", OnDeleteCallBack, null);
        }
    }

    public void OnDeleteCallBack()
    {
        // Dynamic VOD downloads are paused before the whole list goes to DownLoadManager for
        // deletion.
        for (int i = 0; i < DeleteList.Count; i++)
        {
            if (DeleteList[i].DType == DownloadType.DYNAMICVOD)
            {
                DeleteList[i].Pause();
            }
        }
        DownLoadManager.Instance.DeleteListItem(DeleteList);
        SelectNum = 0;
        isSelectAll = false;
        // Reload after deleting so counts, page total and edit button reflect the shorter list; back
        // on page one, which also gives the page slider the new page count.
        GetTotalData();
        PageIndex = 1;
        RequestData(PageIndex);
        DeleteList.Clear();
        SetStoreSpace();
    }
    /// <summary>
    /// Toggles between two states. Selecting all fills DeleteList with every cached item and sets
    /// SelectNum to the total; deselecting clears all selection. Either way it then refreshes the
    /// label and the current page.
    /// </summary>
    public void OnSelectAllBtnFun()
    {
        isSelectAll = !isSelectAll;
        Debug.Log("isSelectAll==>" + isSelectAll);
        if (isSelectAll)
        {
            SelectNum = MediaTotalNum;
            DeleteList.Clear();
            for (int i = 0; i < ReciveCacheList.Count; i++)
            {
                DeleteList.Add(ReciveCacheList[i]);
                ReciveCacheList[i].selected = true;
            }
        }
        else
        {
            SelectNum = 0;
            DeleteList.Clear();
            for (int i = 0; i < ReciveCacheList.Count; i++)
            {
                ReciveCacheList[i].selected = false;
            }
        }
        SetSelectNum();
        RequestData(PageIndex);
    }

    /// <summary>
    /// Writes "全选 (selected/total)", then derives isSelectAll from the counts. When all are
    /// selected, for example 9 of 9, the label switches to the cancel text and isSelectAll becomes
    /// true; with 0 cached it stays false.
    /// </summary>
    public void SetSelectNum()
    {
        SelectText.text = "全选 (" + SelectNum + "/" + MediaTotalNum + ")";
        Debug.Log(" SelectText.text==" + SelectText.text);
        if (MediaTotalNum != 0)
        {
            if (SelectNum == MediaTotalNum)
            {
                isSelectAll = true;
                SelectText.text = "取消全选";
            }
            else
            {
                isSelectAll = false;
            }
        }
        else
        {
            isSelectAll = false;
        }

        // With zero selected, the delete button is disabled for both clicks and raycasts.
        if (SelectNum == 0)
        {
            DeletBtn.GetComponent<Button>().interactable = false;
            DeletBtn.GetComponent<Image>().raycastTarget = false;
        }
        else
        {
            DeletBtn.GetComponent<Button>().interactable = true;
            DeletBtn.GetComponent<Image>().raycastTarget = true;
        }
    }
    public void SetStoreSpace()
    {
        // Free space in MB divided by 1024 gives GB: 1536 MB shows "1.5G", while 512 MB gives 0.5
        // and falls through to "512M".
        float TSpace = PluginInterface.getSDCardAvailableMBSize() / 1024f;
        if (TSpace >= 1)
        {
            LeftStorage_text.text = "剩余存储空间：" + System.Math.Round(TSpace, 2) + "G";
        }
        else
        {
            LeftStorage_text.text = "剩余存储空间：" + PluginInterface.getSDCardAvailableMBSize() + "M";
        }
        // The slider shows free space as the ratio of available size to total size.
        slider.value = PluginInterface.getSDCardAvailableMBSize() / PluginInterface.getSDCardTotalMBSize();
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Posts true on entry and false on exit, so the local media toggle follows this page.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, false);
    }
}
