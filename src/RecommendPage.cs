/*
 * Shows the recommended subscription entries as a grid with six entries per page. On Awake it
 * first builds a pool of six hidden item objects. It then asks SubscribeHttpManager once for the
 * whole recommended list, caches it, works out the page count and renders the current page. Later
 * page changes arrive through SetPageInfo, which is handed to the page slider inside the slider
 * init notification. Each page change slices the cached list, with no new request, and fills the
 * pooled items, hiding any unused ones.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;
using UnityEngine.EventSystems;
using CustomEvent;
using DG.Tweening;

public class RecommendPage : UITransitionView,ISlideHandler
{
    /// <summary>
    /// 1-based index of the page being shown; SetPageInfo replaces it.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// Holds the number of pages, not items per page; it stays 0 until the first response arrives.
    /// </summary>
    private int pageSize = 0;
    /// <summary>
    /// Entries of the current page only; GetcacheData clears and refills it on every page change.
    /// </summary>
    public List<SubscribeData> Redatalist = new List<SubscribeData>();
    /// <summary>
    /// Fixed pool of PerPageNum item objects, created once and reused for every page.
    /// </summary>
    private List<GameObject> Items = new List<GameObject>();
    /// <summary>
    /// Full recommended list from the latest response, which every page is sliced from.
    /// </summary>
    public List<SubscribeData> ReciveRecommendList = new List<SubscribeData>();
    protected int RecommendTotalNum;
    static private int PerPageNum = 6;//每页显示6个

    private static RecommendPage _instance;

    /// <summary>
    /// Looks up the scene's RecommendPage the first time it is read and caches it; it stays null if
    /// there is none.
    /// </summary>
    public static RecommendPage Instance {
        get { if (_instance == null)
            {
                _instance = FindObjectOfType<RecommendPage>();
            }
            return _instance; }
    }
    

    public GameObject RecommendItemPrefab;
    
    public GridLayoutGroup RecommendContent;
    
    private void Awake()
    {
        // The pool must exist before the response arrives, because AssignRecommendItem walks Items
        // to show the page.
        CreatItems();
        GetTotalData();
    }

    //创建预制体并且放入相同数量的列表里面
    void CreatItems() {
        for (int i = 0; i < PerPageNum; i++)
        {
            GameObject newObj = UITools.AddChild(RecommendContent.gameObject, RecommendItemPrefab);
            RecommendItemManager info = newObj.GetComponent<RecommendItemManager>();
            newObj.SetActive(false);
            Items.Add(newObj);
        }
    }

    //获取总数的请求
    public void GetTotalData() {
        // Emptied before each request so the response's copy loop starts from an empty cache.
        ReciveRecommendList.Clear();
        SubscribeHttpManager.Instance.GetRecommendSubscribeList("tuijian_guanzhu", 
            (List<SubscribeData> Listdata)=>
            {
                RecommendTotalNum = Listdata.Count;
                // Ceiling division: 14 items gives 14/6 + 1 = 3 pages, 12 items gives exactly 2,
                // and 0 items gives 0 pages.
                pageSize = RecommendTotalNum % PerPageNum <= 0 ? RecommendTotalNum / PerPageNum : RecommendTotalNum / PerPageNum + 1;//获取页数
                for (int i = 0; i < RecommendTotalNum; i++)
                {
                    SubscribeData recommendItemData = Listdata[i];
                    ReciveRecommendList.Add(recommendItemData);

                }
                if (ReciveRecommendList.Count == Listdata.Count)//确保每次请求的数量是相同
                {
                    // Renders whatever pageIndex currently holds; it is not reset to 1 when the
                    // data is reloaded.
                    RequestData(pageIndex);
                }
            });
    }

    public void RequestData(int index)
    {
        Task task = new Task(GetcacheData(index), false, true);
    }
    IEnumerator GetcacheData(int index)
    {
        Debug.Log("index==>" + index);
        // Cleared before the index check, so an index below 1 leaves it empty and skips rendering
        // altogether.
        Redatalist.Clear();

        if (index >= 1)
        {
            // Waits one frame before slicing the cache.
            yield return 0;
            if (ReciveRecommendList.Count > 0)
            {
                int itemCount;
                if (RecommendTotalNum < PerPageNum)
                {
                    itemCount = RecommendTotalNum;//总数
                }
                else
                {
                    // Size of the last page: 14 items leaves 2, while 12 items leaves a full page
                    // of 6.
                    itemCount = RecommendTotalNum % PerPageNum <= 0 ? PerPageNum : RecommendTotalNum % PerPageNum;//获取余数
                }
                int num;
                // Only the last page uses the remainder size; every earlier page takes a full 6,
                // so page 3 of 14 items reads indices 12 and 13.
                if (pageSize == index) //当页数相等时候显示全部             
                {
                    num = itemCount;
                }
                else
                {
                    num = PerPageNum;
                }

                for (int i = (index - 1) * (PerPageNum); i < (index - 1) * (PerPageNum) + num; i++)
                {
                    Redatalist.Add(ReciveRecommendList[i]);
                }
            }
            else
            {
                Debug.Log("没有东西");
            }
            AssignRecommendItem(Redatalist);
        }
    }

    protected void AssignRecommendItem(List<SubscribeData> list)
    {
        // The slider is initialised only while on page 1, with SetPageInfo as its page-change
        // callback.
        if (pageIndex == 1)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageInfo));
        }
        for (int i = 0; i < Items.Count; i++)
        {
            // Pool slots beyond this page's count are hidden, so a 2-item page leaves slots 2 to 5
            // inactive.
            if (i < list.Count)
            {
                RecommendItemManager itemMgr = Items[i].GetComponent<RecommendItemManager>();
                itemMgr.gameObject.SetActive(true);
                itemMgr.UpdateItemData(list[i]);
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    //设置页数
    public void SetPageInfo(int index)
    {
        // Stores the chosen page, then re-slices the cached list without a new HTTP request.
        pageIndex = index;
        RequestData(pageIndex);
    }
    public override void OnEnter(BaseContext context)//进入事件
    {
        base.OnEnter(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, true);
    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, false);
        // A slider init with zeros resets the slider on exit and pause; OnResume sends the real
        // counts and callback again.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0));
    }
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0));
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageInfo));
    }
    public void OnSlide(AxisEventData eventData)
    {
        // Only left and right slides are forwarded; up and down are ignored.
        if (eventData.moveDir == MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT, null);
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
        }
    }
}
