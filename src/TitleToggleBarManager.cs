/*
 * Builds a vertical list of publisher toggles from the publisher list request and scrolls it one
 * item at a time with up and down buttons. RequestToggle fetches the list and shows the buttons
 * only when there are more than five publishers. ShowToggle then creates one TitleToggleItem per
 * publisher and selects the first, which loads that publisher into SubscribePageView. UpItem and
 * DownItem tween the content's local y by 210, kept within fixed bounds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RallaLia.UI;

public class TitleToggleBarManager : MonoBehaviour {

    private static TitleToggleBarManager _instance;

    public static TitleToggleBarManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<TitleToggleBarManager>();
            }
            return _instance;
        }
    }

    public GameObject upBtn;
    public GameObject downBtn;
    public GridLayoutGroup TitleToggle_content;
    public GameObject ToggleItem_prefab;
    public static int allow_pageNum = 5;
    private static int len = 210;   //每个Item的高度

    public List<SubscribeData> receviveData = new List<SubscribeData>();

    public void Start()
    {

    }

    public void OnDisable()
    {

    }

    public void RequestToggle()
    {
        // An empty reply changes nothing, so the previous toggles and buttons stay as they were.
        SubscribeHttpManager.Instance.GetCpcodeList(0, 20, (Listdata) =>
        {
            receviveData.Clear();
            Debug.Log("Listdata.Count==>" + Listdata.Count);
            if (Listdata.Count > 0)
            {
                for (int i = 0; i < Listdata.Count; i++)
                {
                    SubscribeData d = Listdata[i];
                    receviveData.Add(d);
                }
                
                // Exactly five publishers still hides the buttons, matching the five-per-view
                // count in GetMovelenth.
                if (Listdata.Count <= allow_pageNum)        //小于5个的数据就不显示上下按钮
                {
                    if (upBtn != null)
                    {
                        upBtn.gameObject.SetActive(false);
                    }
                    if (downBtn != null)
                    {
                        downBtn.gameObject.SetActive(false);
                    }
                }
                else
                {
                    upBtn.gameObject.SetActive(true);
                    downBtn.gameObject.SetActive(true);
                }
                if (receviveData.Count == Listdata.Count)       //保证请求和赋值相等
                {
                    ShowToggle(receviveData);
                }
            }
        });
    }

    private void ShowToggle(List<SubscribeData> list)
    {
        // Adds new children without removing older ones. Earlier toggles go away only because
        // TitleToggleItem destroys itself when disabled.
        for (int i = 0; i < list.Count; i++)
        {
            GameObject child = UITools.AddChild(TitleToggle_content.gameObject, ToggleItem_prefab);
            TitleToggleItem titleItem = child.GetComponent<TitleToggleItem>();
            titleItem.UpdateItemData(list[i]);
            if (i == 0)
            {
                // Selecting the first toggle calls RequestAllData for it directly, so the page
                // opens on the first publisher.
                titleItem.OnToggleClick(true);
                titleItem.toggle_Btn.graphic.gameObject.SetActive(true);
            }
        }
    }

    public void UpItem()
    {
        float movey = TitleToggle_content.transform.localPosition.y;
        // Reads and tweens the local y, so the step is exactly one item.
        float LocalPositionY = movey - len;
        // The lower bound of 115 keeps the first item in view: from y 535 one step goes to 325,
        // and from y 200 it clamps to 115. A click during the 1-second tween reads the mid-tween
        // y.
        if (LocalPositionY <= 115f)
        {
            LocalPositionY = 115;//保证从第一个Item开始显示
        }
        TitleToggle_content.transform.DOLocalMoveY(LocalPositionY, 1f);
    }

    public void DownItem()
    {
         float  movey = TitleToggle_content.transform.localPosition.y;
        float LocalPositionY = movey + len;
        float moveallLen = GetMovelenth();
        // The upper bound comes from GetMovelenth; 12 items allow y up to 420.
        if (LocalPositionY >= (moveallLen))
        {
            LocalPositionY = moveallLen;
        }
        TitleToggle_content.transform.DOLocalMoveY(LocalPositionY, 1f);
    }

    private int GetMovelenth()
    {
        int totaly;
        int itemCount = TitleToggle_content.transform.childCount;
        // Five items per view: 12 items give remainder 2 and quotient 2, so 420; 10 items give
        // remainder 0, so 2 - 1 = 1 step, which is 210; 3 items give 0.
        int yushu = itemCount % 5;
        int count = itemCount / 5;
        totaly = yushu <= 0 ? count - 1 : count;//余数保证数据有剩余，商会减少1，为0则不用
        int Retur_len = 210 * totaly;

        return Retur_len;
    }
}
