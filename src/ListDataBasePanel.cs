/*
 * Splits the panel's data into fixed-size pages and shows one page at a time through a child list
 * renderer. InitData must run first: it finds the renderer, stores the data and counts the pages.
 * Open then fills the requested page and posts the page count and OpenPage as a callback through a
 * notification, so a page slider elsewhere can call back into OpenPage.
 */
using UnityEngine;

public class ListDataBasePanel : BasePanel {
    protected ListDataRenderer dataRender;
    public int maxItemCount = 6;
    protected int pagesCount = 1;

    public override BasePanel InitData(WData d)
    {
        // Reset to 0 so the first OpenPage call, whose idx is at least 1, always passes the idx !=
        // currentPageIndex check.
        currentPageIndex = 0;
        dataRender = GetComponentInChildren<ListDataRenderer>();
        if (dataRender!=null)
        {
            dataRender.SetListData(null);
            panelData = d;
            // E.g. 13 items at 6 per page give ceil(2.17) = 3 pages; empty data gives 0, which the
            // next line raises to 1.
            pagesCount = Mathf.CeilToInt(panelData.Count * 1f / maxItemCount);
            pagesCount = pagesCount == 0 ? 1 : pagesCount;
        }
        else
        {
            Debug.LogError("ListDataPanel下没有ListDataRender！");
        }
        return this;
    }

    public override void Open(int pageNum = 1, bool justRefresh = false)
    {
        OpenPage(pageNum);
        if (!justRefresh)
        {
            SetPageSlider(pageNum);
        }
    }

    protected override void Reset()
    {
    }

    public virtual void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 对所有List类型显示的Panel，都设置pageSlider并监听设置PageSlider的回调
    /// </summary>
    /// <param name="pageNum">当前打开的panel的页码数</param>
    private void SetPageSlider(int pageNum)
    {
        if (this.gameObject.activeInHierarchy)
        {            
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pagesCount, pageNum, OpenPage));
        }
    }

    /// <summary>
    /// 重定向页面时，隐藏当前的pageslider，但是不改变panel本身的情况
    /// </summary>
    public void PauseToHidePageSlider()
    {
        // Posts zero pages and no callback; pagesCount and currentPageIndex keep their values so
        // RecoverPageSlider can post them again.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0, null));
    }

    /// <summary>
    /// 重定向页面时，重新返回当panel页面，恢复原先有pageslider的状态
    /// </summary>
    public void RecoverPageSlider()
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pagesCount, CurrentPageNum, OpenPage));
    }
    /// <summary>
    /// 页面数据的分页算法，其中会要用到当前显示数据类型对应的DataRender（FilmDataRender、TvDataRender等等继承dataRender的实现）来实现重构建。
    /// </summary>
    /// <param name="idx">当前用户打开的页面的页码</param>
    protected virtual void OpenPage(int idx)
    {
        if (idx >= 1 && idx <= pagesCount && idx != currentPageIndex)
        {
            currentPageIndex = idx;
            ShopWindowData pageData = new ShopWindowData();
            // Copies the slice from (idx-1)*maxItemCount up to idx*maxItemCount, clipped to the
            // data length; e.g. page 3 of 13 items at 6 per page copies only index 12.
            for (int i = (idx - 1) * maxItemCount; i < idx * maxItemCount && i < panelData.Count; i++)
            {
                pageData.AddWData(panelData[i]);
            }
            dataRender.SetListData(pageData);
            if (dataRender.GetComponent<UnityEngine.UI.LayoutGroup>())
                dataRender.GetComponent<UnityEngine.UI.LayoutGroup>().enabled = true;
        }
    }
}
