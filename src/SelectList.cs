/*
 * Shows a WData collection one page at a time through ListDataRendererPelsavo and tracks which
 * items are selected. Only the current page's slice, built by GetDataByPage, goes to the renderer,
 * while selection lives in each item's selected flag, so GetSelectList, SelectAll and
 * ResetSelectList cover every page. Each selection change is reported as (selected, total) through
 * OnSelectValueChange, which is invoked without a null check and so must be subscribed before
 * SetListData or any selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class SelectList : MonoBehaviour
{
    public Action<int,int> OnSelectValueChange;
    public Action<int, int> OnPageValueChange;
    public ListDataRendererPelsavo Renderer;
    public RectTransform View;
    public RectTransform MaskRect;

    public int PageItemCount = 1;
    private WData m_listData;

    private int m_currentPage = 1;

    public WData ListData
    {
        get { return m_listData; }
    }

    private int totalCount;
    private WData m_initData = new WData();

    private void Start()
    {
        Renderer.UIEvent += ListDataEventHandler;
    }

    public int TotalPage
    {
        get
        {
            if (m_listData == null) return 0;
            // Rounds up: 10 items at 4 per page give 3 pages; no data gives 0.
            return Mathf.CeilToInt((float)m_listData.Count / (float)PageItemCount);
        }
    }

    private void ListDataEventHandler (string eventType,ListUEventData eventData)
    {
        if (eventType == UEventType.SELECTED)
        {
            OnSelectValueChange(GetSelectList().Count,m_listData.Count);
        }
    }

    public void SelectAll()
    {
        if (m_listData.Count == 0) return;
        for (int i = 0; i < m_listData.Count;i ++ )
        {
            WData data = m_listData[i];
            data.selected = true;
        }
        Renderer.SelectAll();
        OnSelectValueChange(m_listData.Count,m_listData.Count);
    }

    /// <summary>
    /// An empty list counts as fully selected, since 0 equals 0.
    /// </summary>
    public bool IsSelectAll()
    {
        int selectCount = GetSelectList().Count;
        if (selectCount == m_listData.Count)
        {
            return true;
        }
        return false;
    }

    public List<WData> GetSelectList()
    {
        List<WData> data = new List<WData>();
        for(int i = 0; i < m_listData.Count;i ++)
        {
            WData _tempData = m_listData[i];
            if (_tempData.selected)
            {             
                data.Add(m_listData[i]);
            }
        }
        return data;
    }

    public void ResetSelectList()
    {
        for (int i = 0; i < m_listData.Count; i++)
        {
            WData data = m_listData[i];
            data.selected = false;
        }
        Renderer.UnSelectAll();
        OnSelectValueChange(0,m_listData.Count);
    }

    public void Reset()
    {
        ChangePage(1);
    }

    public void SetListData(WData list)
    {
        // The same list object with an unchanged count is ignored; otherwise the current page is
        // re-rendered from the new data and zero selected is reported.
        if (m_listData == list && m_listData.Count == totalCount) return;
        totalCount = list.Count;
        m_listData = list;
        m_initData = new WData();
        OnSelectValueChange(0,m_listData.Count);  
        Renderer.setData(GetDataByPage());
        ShowItems();
    }
    private WData GetDataByPage ()
    {
        // Page 3 at 4 per page over 10 items: begin 8, end 12 clamped to 10, so 2 items; a page
        // past the data yields an empty slice.
        int begin = (m_currentPage - 1) * PageItemCount;
        int end = m_currentPage* PageItemCount;
        end = end <= m_listData.Count ? end : m_listData.Count;
        int count = end - begin;
        m_initData = new WData(); 
        if(count > 0)m_initData.ListData.AddRange(m_listData.ListData.GetRange(begin,count));
        return m_initData;
    }

    public void ChangePage(int page)
    {
        // Ignores the current page and pages below 1, so Reset on page 1 renders nothing.
        if (m_currentPage == page || page < 1) return;

        m_currentPage = page;
        Renderer.setData(GetDataByPage());
        ShowItems();
    }
    private void ShowItems()
    {
        List<GameObject> list = Renderer.ItemList;
        int begin = (m_currentPage - 1) * PageItemCount;
        int end = m_currentPage * PageItemCount;
        end = end <= totalCount ? end : totalCount;
        for (int i = 0; i < list.Count; i++)
        {
            var item = list[i];
            IListItemShow show = item.GetComponent<IListItemShow>();
            // Every renderer item must carry an IListItemShow component; each is switched to
            // shown.
            show.Show = true;
        }
    }

    private void Update()
    {
    }
}
