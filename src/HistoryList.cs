/*
 * Shows a list of search-history strings as cloned item objects under this transform and pages
 * through them with two buttons. SetData stores the strings and rebuilds the items: old items are
 * removed first, then one clone of classItem is made for each string and given that string and the
 * current m_SearchAction. The up and down buttons move a page index held in nowSliderPos and tween
 * m_ScrollRect's vertical position to match. Update shows the buttons only while m_SrollRect
 * reports that vertical scrolling is needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HistoryList : MonoBehaviour
{
    /// <summary>
    /// Decides what RefreshList does after building items; only SingleToggle changes anything, by
    /// putting every item that has a Toggle into one ToggleGroup.
    /// </summary>
    public enum SelectionType
    {
        None,
        SingleToggle,
        MultiselectToggle,
        Button
    }

    public GameObject classItem;
    private ToggleGroup toggleGroup;
    private int specialIndex = -1;

    /// <summary>
    /// SetData stores the caller's list itself, not a copy, so later changes to that list show up
    /// on the next rebuild.
    /// </summary>
    private List<string> m_HistoryData = new List<string>();

    public Button PrePageBtn = null;
    public Button NextPageBtn = null;
    public VRScrollRect m_ScrollRect = null;

    public SelectionType sType = SelectionType.None;
    private List<GameObject> listItems = new List<GameObject>();
    public int ItemCount
    {
        get
        {
            return listItems != null ? listItems.Count : 0;
        }
    }

    /// <summary>
    /// Copied into each item's onTrigger when the list is rebuilt, so assigning a new action
    /// afterwards does not reach items that already exist.
    /// </summary>
    public Action<string> m_SearchAction = null;

    public VRScrollRect m_SrollRect=null;

    /// <summary>
    /// Page index in steps of one item, where 0 is the first position; the setter drops negative
    /// values, so the stored index never goes below 0.
    /// </summary>
    private int mNowSliderPos = 0;
    private int nowSliderPos
    {
        get
        {
            return mNowSliderPos;
        }
        set
        {
            if (listItems != null)
            {
                if (value >= 0)
                {
                    mNowSliderPos = value;
                }
            }
        }
    }

    /// <summary>
    /// Checked every frame, so the buttons appear as soon as the content outgrows the view and
    /// disappear when it fits again.
    /// </summary>
    void Update()
    {
        if (m_SrollRect.vScrollingNeeded )
        {
            PrePageBtn.gameObject.SetActive(true);
            NextPageBtn.gameObject.SetActive(true);
        }
        else
        {
            PrePageBtn.gameObject.SetActive(false);
            NextPageBtn.gameObject.SetActive(false);
        }
    }

    void Awake()
    {
        PrePageBtn.onClick.AddListener(UpItem);
        NextPageBtn.onClick.AddListener(DownItem);
    }

    /// <summary>
    /// 设置搜索的记录数据
    /// </summary>
    /// <param name="_data"></param>
    public void SetData(List<string> _data)
    {
        // A null list is ignored and the current items stay on screen.
        if (_data != null)
        {
            m_HistoryData = _data;
            RefreshList();
        }
    }

    private void RefreshList()
    {
        // Old items go first so that repeated calls do not stack clones.
        DestroyAll();
        if (m_HistoryData != null)
        {
            if (classItem != null)
            {
                for (int i = 0, max = m_HistoryData.Count; i < max; i++)
                {
                    // Passing false keeps the prefab's local position and scale under this
                    // transform instead of its world placement.
                    GameObject tempObj = Instantiate(classItem, transform, false) as GameObject;
                    tempObj.SetActive(true);
                    if (tempObj != null)
                    {
                        SearchHistoryItem tempItem = tempObj.GetComponent<SearchHistoryItem>();
                        tempItem.mData = m_HistoryData[i];
                        tempItem.onTrigger = m_SearchAction;
                    }
                    listItems.Add(tempObj);
                }
            }
            switch (sType)
            {
                case SelectionType.SingleToggle:
                    // An existing ToggleGroup on this object is reused, and one is added only when
                    // none is present.
                    toggleGroup = GetComponent<ToggleGroup>();
                    if (toggleGroup == null)
                    {
                        toggleGroup = gameObject.AddComponent<ToggleGroup>();
                    }
                    for (int k = 0; k < listItems.Count; k++)
                    {
                        if (listItems[k].GetComponent<Toggle>() != null)
                            listItems[k].GetComponent<Toggle>().group = toggleGroup;
                    }
                    break;
                case SelectionType.MultiselectToggle:
                    break;
                case SelectionType.Button:
                    break;
                default:
                    break;
            }
        }
    }



    public GameObject GetItemByIndex(int index)
    {
        // An index at or past the item count gives null instead of an exception.
        if (listItems.Count <= index)
            return null;
        return listItems[index];
    }

    private void DestroyAll()
    {
        // With a prefab the items belong to this list and are destroyed; without one the objects
        // are kept and only their IData data is cleared.
        if (classItem != null)
        {
            for (int i = 0, max = listItems.Count; i < max; i++)
            {
                if(listItems[i] != null)
                listItems[i].transform.SetParent(null);
                Destroy(listItems[i]);
            }
            listItems.Clear();
        }
        else
        {
            for (int i = 0, max = listItems.Count; i < max; i++)
            {
                if (listItems[i] != null)
                    listItems[i].GetComponent<IData>().data = null;
            }
        }
    }

    public void DownItem()
    {
        // Paging runs only with more than five items, and the highest index is Count minus 5.
        int toLong = 5;
        if (listItems.Count > toLong)
        {
            // Example with 8 items: the range is 3, so from index 0 the new index is min(1, 3) = 1
            // and the target is 1 - 1/3 ≈ 0.667; from index 3 it stays at 3 and the target is 0.
            int tempSliderPos = Mathf.Min(nowSliderPos + 1, listItems.Count - toLong);

            if (  0< tempSliderPos && tempSliderPos <=listItems.Count - toLong)
            {
                // Tweens the scroll position to the target over 0.3 seconds instead of jumping.
                DOTween.To(() => m_ScrollRect.verticalNormalizedPosition, x => m_ScrollRect.verticalNormalizedPosition = x, (1f - 1f * tempSliderPos / (listItems.Count - toLong)), 0.3f);
            }
            else {
                m_ScrollRect.verticalNormalizedPosition = (1f - 1f * tempSliderPos / (listItems.Count - toLong));
            }
            nowSliderPos = tempSliderPos;
        }
    }

    public void UpItem()
    {
        int toLong = 5;
        if (listItems.Count > toLong)
        {
            // Example with 8 items at index 2: the new index is 1 and the tween target is 1 - 1/3
            // ≈ 0.667.
            int tempSliderPos = nowSliderPos - 1;
            if ( tempSliderPos >= 0  && tempSliderPos <listItems.Count-toLong)
                DOTween.To(() => m_ScrollRect.verticalNormalizedPosition, x => m_ScrollRect.verticalNormalizedPosition = x, (1f - 1f * tempSliderPos / (listItems.Count - toLong)), 0.3f);
                else
                m_ScrollRect.verticalNormalizedPosition = (1f - 1f * tempSliderPos / (listItems.Count - toLong));

            // The setter rejects -1, so at the top the stored index stays at 0.
            nowSliderPos = tempSliderPos;
        }
    }
}
