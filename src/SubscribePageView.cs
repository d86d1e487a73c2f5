/*
 * Shows one publisher's header and a paged grid of its items, six per page, drawn from a single
 * list request. RequestAllData fills the header, copies the reply into ReceiveDataList and shows
 * page 1. GetPageData slices a page into SubscribeList, and AssignSubscribeItem pushes it into a
 * pool of six prefab instances made in Start. On page 1 a page slider is set up through a
 * notification with SetPageInfo as its callback, so later page changes come back through
 * SetPageInfo into GetPageData. OnEnter and OnResume ask TitleToggleBarManager to rebuild the
 * publisher toggles, whose first toggle calls RequestAllData; OnExit and OnPause send an empty
 * slider setup.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RallaLia.UI;
using RallaLia.Data;
using RallaLia;

public class SubscribePageView : UITransitionView, CustomEvent.ISlideHandler
{

    private static SubscribePageView _instance;

    /// <summary>
    /// Finds the scene's SubscribePageView on first use and caches it; this returns null while none
    /// exists.
    /// </summary>
    public static SubscribePageView Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SubscribePageView>();
            }
            return _instance;
        }
    }

    private void Start()
    {
        CreatItems();
    }

    /// <summary>
    /// Shared by the pool size in CreatItems and by all page arithmetic.
    /// </summary>
    private static int Perpagesize = 6;
    /// <summary>
    /// The current page is 1-based: RequestAllData resets it to 1 and SetPageInfo sets it from the
    /// slider.
    /// </summary>
    private int pageIndex = 1;
    /// <summary>
    /// pageSize is the page count, and TotalItemNum is the number of items in the last list reply.
    /// </summary>
    private int pageSize, TotalItemNum;

    public Text Publish_name;
    public Text Publish_fansCount;
    public Text Publish_describe;
    public RawImage Publish_icon;
    public Button CancleBook_btn;
    public Text cancleBook_text;
    public GameObject TimeLineBtn;       //时间线按钮
    public GameObject PlayLineBtn;       //热门按钮
    public GameObject Haspublisher_obj;  //存在发布者
    public GameObject None_obj;          //订阅栏目没有发布者

    public GridLayoutGroup SubscprbeItem_content;
    public GameObject Item_prefab;
    /// <summary>
    /// Sort column sent with the list request; TitleToggleItem sets it back to "publishTime" before
    /// every selection.
    /// </summary>
    public string Sortcol = "publishTime";
    public Texture DefaultSprite;
    public SubscribeData _data;

    public List<SubscribeItemData> ReceiveDataList = new List<SubscribeItemData>();
    public List<SubscribeItemData> SubscribeList = new List<SubscribeItemData>();
    private List<GameObject> Items = new List<GameObject>();

    /// <summary>
    /// Re-requests the current publisher, so any change to Sortcol takes effect.
    /// </summary>
    public void GetOrderTypeFun()         
    {
        RequestAllData(_data);
    }

    #region//请求数据，并显示
    /// <summary>
    /// 请求监听事件
    /// </summary>
    /// <param name="cpdata">cp数据</param>
    public void RequestAllData(SubscribeData cpdata)
    {
        this._data = cpdata;
        // The page is reset before the request, so the reply shows page 1 and AssignSubscribeItem
        // sets up the slider again.
        pageIndex = 1;
        // The default icon stays until LoadItemTexture succeeds, so a failed load does not leave
        // the previous publisher's image.
        Publish_icon.texture = DefaultSprite;
        ShowTotalUI(cpdata);

        if (cpdata != null)
        {
            // With null cpdata only the icon and the page index change. Otherwise the callback
            // replaces ReceiveDataList with the whole reply.
            SubscribeHttpManager.Instance.GetSubscribeItemList(cpdata.code, Sortcol, 50, 0,(Listdata) =>
            {
                ReceiveDataList.Clear();
                TotalItemNum = Listdata.Count;
                // Ceiling division: 13 items give 13/6 + 1 = 3 pages, 12 items give 2, and 0 items
                // give 0.
                pageSize = TotalItemNum % Perpagesize <= 0 ? TotalItemNum / Perpagesize : TotalItemNum / Perpagesize + 1;
                for (int i = 0; i < TotalItemNum; i++)
                {
                    SubscribeItemData d = Listdata[i];
                    ReceiveDataList.Add(d);
                }
                if (ReceiveDataList.Count == Listdata.Count)        //保证请求和赋值相等
                {
                    GetPageData(pageIndex);    //获取指定页数据
                }
            });
        }
    }
    #endregion

    /// <summary>
    /// 获取某一页数据
    /// </summary>
    /// <param name="index"></param>
    private void GetPageData(int index)
    {
        // Cleared first. An index below 1 returns before AssignSubscribeItem, so the visible items
        // stay as they were.
        SubscribeList.Clear();
        if (index < 1) { return; }
        // An empty ReceiveDataList skips the slice, and the empty SubscribeList then hides all six
        // pooled items.
        if (ReceiveDataList.Count > 0)
        {
            int count;
            if (TotalItemNum < Perpagesize)
            {
                count = TotalItemNum;
            }
            else
            {
                // count is the size of the last page: 13 items give 1, 12 give 6, and fewer than
                // six (say 4) give 4.
                count = TotalItemNum % Perpagesize <= 0 ? Perpagesize : TotalItemNum % Perpagesize;
            }
            int Loopnum = 0;
            // Only the last page uses count; with 13 items, page 3 loops i from 12 to 12.
            if (pageSize == index)//最后一页
            {
                Loopnum = count;
            }
            else
            {
                Loopnum = Perpagesize;
            }
            for (int i = (index - 1) * Perpagesize; i < (index - 1) * Perpagesize + Loopnum; i++)
            {
                //判断是否已购买
                SubscribeItemData item = ReceiveDataList[i];
                // The lambda captures item, a fresh local on each iteration, so each payment reply
                // marks its own entry. Goodspayed is true only when the user is logged in and the
                // reply reports payment.
                SDKUtil.Instance.GoodIsPaymentByMine(ReceiveDataList[i].code, "recorded", (PayData) =>
                {
                    IsPaymentData s = PayData as IsPaymentData;
                    item.Goodspayed = PluginDataManager.GetInstance().isLogin() && s.IsPayment;
                });
                SubscribeList.Add(ReceiveDataList[i]);
            }
        }
        else
        {
            Debug.Log("没有东西");
        }
        AssignSubscribeItem(SubscribeList);
    }

    /// <summary>
    /// 赋值
    /// </summary>
    /// <param name="list"></param>
    private void AssignSubscribeItem(List<SubscribeItemData> list)
    {
        // Only page 1 sends the slider setup with SetPageInfo as its callback; pages chosen on the
        // slider skip this step.
        if (pageIndex == 1)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageInfo));
        }
        // Items holds six objects and a page never has more than six, so the slots past the page's
        // length are hidden; a last page of 1 hides five.
        for (int i = 0; i < Items.Count; i++)
        {
            if (i < list.Count)
            {
                SubscribeItemManager itemManager = Items[i].GetComponent<SubscribeItemManager>();
                itemManager.gameObject.SetActive(true);
                itemManager.UpdateItemData(list[i]);
            }
            else
            {
                Items[i].gameObject.SetActive(false);
            }
        }
    }

    private void CreatItems()
    {
        // Builds the fixed pool once, and every page reuses these objects.
        for (int i = 0; i < Perpagesize; i++)
        {
            GameObject child = UITools.AddChild(SubscprbeItem_content.gameObject, Item_prefab);
            SubscribeItemManager sb = child.GetComponent<SubscribeItemManager>();
            child.SetActive(false);
            Items.Add(child);
        }
    }

    /// <summary>
    /// p赋值
    /// </summary>
    /// <param name="cpdata"></param>
    private void ShowTotalUI(SubscribeData cpdata)
    {
        // With null data the previous name, fan count and description stay on screen.
        if (cpdata != null)
        {
            StartCoroutine(LoadItemTexture(cpdata.headPic)); 
            Publish_name.text = cpdata.name;
            Publish_fansCount.text = cpdata.fansCount + "粉丝";
            Publish_describe.text = "简介： " + cpdata.info;
            // _data was set to cpdata at the start of RequestAllData, so this reads the same
            // object; values other than 0 or 1 keep the current label.
            if (_data.isFavorite == 1)
            {
                cancleBook_text.text = "取消订阅";
            }
            else if (_data.isFavorite == 0)
            {
                cancleBook_text.text = "订 阅";
            }
        }
    }

    public IEnumerator LoadItemTexture(string url)
    {
        // Requests a 256x256 texture. On error the icon keeps the default set in RequestAllData,
        // and only an empty url is logged.
        TexureResult result = TextureManager.LoadAsync(url, 256, 256);
        yield return result;       
        if (string.IsNullOrEmpty(result.error))
            Publish_icon.texture = result.texture;
        else
        {
            if (url == "")
            {
                Debug.Log("下载地址为空");
            }
        }
    }

    bool isContent = false;
    public void OnCancleBookBtn()
    {
        // isFavorite 1 sends 0 to unsubscribe, and any other value sends 1. The label and the
        // local fan count change only when the reply reports success.
        if (_data.isFavorite == 1)
        {
            SubscribeHttpManager.Instance.IsSubscribe(_data.code, 0, (isattent) =>
            {
                if (isattent)
                {
                    cancleBook_text.text = "订 阅";
                    isContent = false;
                    _data.isFavorite = 0;
                    _data.fansCount--;
                    Publish_fansCount.text = _data.fansCount + "粉丝";
                    Debug.Log("取消关注成功");

                }
            });
        }
        else
        {
            SubscribeHttpManager.Instance.IsSubscribe(_data.code, 1, (isattent) =>
            {
                if (isattent)
                {
                    cancleBook_text.text = "取消订阅";
                    isContent = true;
                    _data.isFavorite = 1;
                    _data.fansCount++;
                    Publish_fansCount.text = _data.fansCount + "粉丝";
                    Debug.Log("关注成功");
                }

                //埋点代码
                PagePerStruct mPagePerStruct = new PagePerStruct();
                // This logging runs after every subscribe reply, whether it succeeded or not, and
                // is not sent when unsubscribing.
                mPagePerStruct.topicPageId = _data.code;
                mPagePerStruct.topicName = _data.name;
                SynSingleton<ActivityLogMgr>.Instance.SubScribeClickLog(mPagePerStruct);
            });            
        }
    }

    public void OnRecommendBtn()
    {
        // Opens the recommend page through the shared ContextManager.
        Singleton<ContextManager>.Instance.Show(ContextDefine.page_Recommend);
    }

    /// <summary>
    /// 返回页数信息
    /// </summary>
    /// <param name="index"></param>
    public void SetPageInfo(int index)
    {
        // Slider callback: stores the page and rebuilds it. Because pageIndex is then no longer 1,
        // the slider is not set up again.
        this.pageIndex = index;
        GetPageData(index);
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // Enables the subscribe toggle and rebuilds the publisher toggles; selecting the first
        // toggle then triggers RequestAllData.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, true);
        TitleToggleBarManager.Instance.RequestToggle();
        Debug.Log("OnResume==Listdata.Count==>Reusume  调用start");
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_SUBSCRIBE_TOGGLE, false);
        // Sends a slider setup with zero pages and a null callback in place of the one posted from
        // AssignSubscribeItem.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0,0,null, false));
    }

    #region//滑动
    /// <summary>
    /// Only left and right moves go to the slider; up, down and none are ignored.
    /// </summary>
    public void OnSlide(AxisEventData eventData)
    {
        //得到最终的移动方向
        if (eventData.moveDir == MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT, null);

        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
        }

    }
    #endregion

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0, null,false));
        // Sends the same empty slider setup as OnExit, then hides the page until OnResume shows it
        // again.
        this.gameObject.SetActive(false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        // Rebuilding the toggle bar selects the first publisher again and reloads its list.
        TitleToggleBarManager.Instance.RequestToggle();
        Debug.Log("OnResume==Listdata.Count==>Reusume  调用start");

        this.gameObject.SetActive(true);
    }
}
