/*
 * Pages through the user's coupons four at a time. Awake builds a pool of item objects and
 * requests page 1. The request runs getRedeemData as a Task, which shows a waiting indicator and
 * asks CouponModel for the page. The reply goes through ExchangeRedeemData, which turns each
 * CouponData into a RedeemData, and then UpdateItems, which fills the pooled items. Page changes
 * come back from the shared page slider through SetPageInfo, and the transition callbacks clear or
 * re-initialise that slider as the view is paused or resumed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using RallaLia.UI;
using UnityEngine.EventSystems;
using CustomEvent;

public class RedeemPageManager : UITransitionView, ISlideHandler {
    /// <summary>
    /// Items per page; sets both the pool size and the page size sent to CouponModel.
    /// </summary>
    const int perPageNum = 4;
    int TotaCodeNum =0;
    int pageIndex = 1;
    int pageFirst = 1;
    int pageSize = 1;
    

    public GridLayoutGroup RedeemItem_content;
    public GameObject RedeemItem_Prefab;
    public GameObject NullItemTips;
    protected static int LocalTatalItemNum = 0;

    List<GameObject> Items = new List<GameObject>();
    public List<RedeemData> RedeemCodeList = new List<RedeemData>();
    public List<CouponData> ItemdataList = new List<CouponData>();

    void Awake()
    {
        CreatItems();
        RequestItems(pageIndex);
    }

    
    public void CreatItems()
    {
        // The pool is not rebuilt when the content already holds exactly perPageNum children.
        int ActureItemCount = RedeemItem_content.GetComponent<GridLayoutGroup>().transform.childCount;
        if (ActureItemCount == perPageNum)
        {
            return;//不重新创建
        }
        for (int i = 0; i < perPageNum; i++)
        {
            GameObject ItemObj = UITools.AddChild(RedeemItem_content.gameObject, RedeemItem_Prefab);
            RedeemItemManager itemmanager = ItemObj.GetComponent<RedeemItemManager>();
            ItemObj.SetActive(false);
            Items.Add(ItemObj);
        }
    }
    public void RequestItems(int index)
    {
        Task dotask = new Task(getRedeemData(index), false, true);
    }
    public void ExchangeRedeemData(PageListData listData)
    {
        // Both lists are cleared before use so no entries from the previous page remain; an empty
        // reply only shows the empty-list tip.
        pageSize = listData.TotalPages;
        ItemdataList.Clear();
        RedeemCodeList.Clear();
        if (listData.ListData.Count < 1)
        {
            NullItemTips.SetActive(true);
        }
        else
        {
            for (int a = 0; a < listData.ListData.Count; a++)
            {
                CouponData itemdata = listData.ListData[a] as CouponData;
                ItemdataList.Add(itemdata);
            }

            for (int b = 0; b < ItemdataList.Count; b++)
            {
                RedeemData coderdata = new RedeemData();
                coderdata.CodeName = ItemdataList[b].CouponName;
                coderdata.MediaId = ItemdataList[b].CouponCode;
                coderdata.codeSource = ItemdataList[b].CouponSource;
                coderdata.redeem_code = ItemdataList[b].RedeemCode;
                coderdata.IsLive = ItemdataList[b].IsLive;
                coderdata.LiveStatus = ItemdataList[b].LiveStatus;
                coderdata.buyTime = ItemdataList[b].CreateTime;
                coderdata.CodePrice = ItemdataList[b].Price;
                coderdata.Isused = ItemdataList[b].CouponStatus;
                RedeemCodeList.Add(coderdata);
            }
            UpdateItems(RedeemCodeList);
            NullItemTips.SetActive(false);
        }

    }

    IEnumerator getRedeemData(int index)
    {
        // Indexes below 1 do nothing. The service receives index minus 1, so page 1 is requested
        // as 0 with a size of 4.
        if (index>=1)
        {
            int stamp = GlobalUI.ShowWaiting();
            RedeemCodeList.Clear();
            CouponModel.Instance.GetMyCouponList(index-1, perPageNum,
                listData =>{
                    ExchangeRedeemData(listData);
                    // The stamp returned by ShowWaiting is passed back to HideWaiting once the
                    // reply has been applied.
                    GlobalUI.HideWaiting(stamp);
                });
            Debug.Log("index==>" + index + "----------------perPageNum====>" + perPageNum);
        }
        yield break;
    }
    
    protected void UpdateItems(List<RedeemData> list )
    {
        // The slider is initialised only for page 1 and while the view is in the foreground, with
        // pageSize pages and SetPageInfo as its page callback.
        if (pageIndex == 1)
        {
            Debug.Log("二松调用处pageSize===>" + pageSize);
            if (!InBackground)
            {
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageInfo, false));
            }          
        }
        // Slots beyond the reply's count are hidden, so a last page with 2 entries shows 2 items
        // and hides the other 2.
        for(int i=0;i<Items.Count;i++)
        {
            if (i < list.Count)
            {
                RedeemItemManager item =Items[i].GetComponent<RedeemItemManager>();
                item.gameObject.SetActive(true);
                item.UpdateItemData(list[i]);
            }
            else
            {
                Items[i].gameObject.SetActive(false);

            }
        }
    }

    public void InputRedeemCode()
    {
        // RefreshItem unregisters itself on the first result, so each registration reloads the
        // current page once.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.EXCHANGE_CODE_RESULT, RefreshItem);
        StartCoroutine(WaitSecond());
    }
    void RefreshItem(object x)
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.EXCHANGE_CODE_RESULT, RefreshItem);
        RequestItems(pageIndex);
    }
    IEnumerator WaitSecond()
    {
        // Shows the buy tip for three seconds, then asks the plugin to open redeem code input
        // after the same delay.
        Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Pay_BuyTipType, "", 3);
        yield return new WaitForSeconds(3);
        PluginInterface.SendMessageToPlugin("input_redeem_Code", "", "");

    }

    public void SetPageInfo(int index)
    {
        // Called by the page slider; storing the index first keeps later refreshes on this page.
        pageIndex = index;
        RequestItems(index);       
    }
    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, true);

    }
    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_REDEEMCODE_TOGGLE, false);
    }
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        // While paused, the view resets the slider to zero pages with no callback; OnResume
        // restores it with the current page and total.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0,0,null,false));
    }
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageInfo, false));
    }

    public void OnSlide(AxisEventData eventData)
    {
        // Left and right moves are forwarded to the page slider; other directions are ignored.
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
