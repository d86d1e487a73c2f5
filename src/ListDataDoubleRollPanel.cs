/*
 * Pages list data like its base, but animates page changes with two renderers: the visible one and
 * a hidden clone. The clone is filled with the requested page and rolled in while the visible one
 * rolls out. The two are then swapped so dataRender always names the renderer on screen.
 */
using UnityEngine;

/// <summary>
/// 使用双缓冲队列滚动效果的模板视图，完全继承双缓冲效果
/// </summary>
public class ListDataDoubleRollPanel : ListDataBasePanel {
    protected ListDataRenderer tempDataRender;
    public override void Open(int pageNum, bool justRefresh = false)
    {
        if (pagesCount>1&&tempDataRender==null)//如果分页数>1，则实例化一个预设备用，第一次调用时实例化出来
        {
            // The clone shares the original's parent; with a single page only the first-load
            // branch of OpenPage can run, so no clone is needed.
            GameObject tempSwapObj = GameObject.Instantiate(dataRender.gameObject, dataRender.transform.parent, false);
            tempDataRender = tempSwapObj.GetComponent<ListDataRenderer>();
            tempSwapObj.SetActive(false);
        }
        base.Open(pageNum, justRefresh);
    }
    protected override void OpenPage(int idx)
    {
        if (idx >= 1 && idx <= pagesCount && idx != currentPageIndex)
        {
            ShopWindowData pageData = new ShopWindowData();
            for (int i = (idx - 1) * maxItemCount; i < idx * maxItemCount && i < panelData.Count; i++)
            {
                pageData.AddWData(panelData[i]);
            }
            if (idx>currentPageIndex&&currentPageIndex==0)              //当idx大于currentpage且之前的currentpage数据为空的情况，比如第一次进去
            {
                dataRender.SetListData(pageData);
            }
            else if (idx > currentPageIndex)                           //向右翻页
            {
                // Moving forward, the new page enters rolling right while the old one leaves
                // rolling left; the backward branch below mirrors both directions.
                ListDataRenderer temp = tempDataRender;
                temp.SetListData(pageData);
                tempDataRender.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollRight);
                dataRender.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollLeft);
                // Swap so the next page change fills the renderer that just rolled out.
                tempDataRender = dataRender;
                dataRender = temp;
            }
            else                      //向左翻页
            {
                ListDataRenderer temp = tempDataRender;
                temp.SetListData(pageData);
                tempDataRender.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollLeft);
                dataRender.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollRight);
                tempDataRender = dataRender;
                dataRender = temp;
            }

            // Updated last because the branch choice above compares idx with the previous page.
            currentPageIndex = idx;
        }
    }
}
