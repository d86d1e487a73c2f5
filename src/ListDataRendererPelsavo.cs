/*
 * Builds one child item GameObject per entry of a WData collection and tracks which items are
 * selected. setData clones the itemClass prefab for each entry, handing each clone its entry
 * through IData and its position through IIndex; passing the same WData again only appends items
 * for entries added since. AddItem and DeleteItem change one item and m_data together, so item
 * positions match data positions, while UpdateItem changes only the item. Clicks arrive through
 * EventHandler and go to SetSelectedItem, which applies the selectedType rule to ISelect
 * components and raises UIEvent with the item's index, GameObject and data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListDataRendererPelsavo : MonoBehaviour, IUEventListener
{


    #region UUIListEventHandler

    /// <summary>
    /// Signature of UIEvent; SetSelectedItem passes UEventType.SELECTED or UEventType.ITEM_CLICK,
    /// with the item's index, GameObject and data entry.
    /// </summary>
    public delegate void UUIEvent(string eventType, ListUEventData eventData);

    public event UUIEvent UIEvent;
    #endregion

    /// <summary>
    /// Prefab cloned for every entry; its IData component is assigned without a null check, so the
    /// prefab needs one, while IIndex is optional.
    /// </summary>
    public GameObject itemClass;
    public SelectedType selectedType = SelectedType.None;
    /// <summary>
    /// In Multiple mode, SetSelectedItem ignores a new selection once SelectedIndexs.Count has
    /// reached this value.
    /// </summary>
    public int maxSelected = 99999;
    /// <summary>
    /// Only this event type counts as a selection click in EventHandler; any other type returns
    /// false.
    /// </summary>
    public string SelectedEventType = UEventType.CLICK;

    private List<GameObject> _itemList;

    public List<GameObject> ItemList
    {
        get
        {
            // Created on first read; RemoveAllChild sets the field to null, so the next read
            // starts an empty list.
            if (_itemList == null)_itemList = new List<GameObject>();
            return _itemList;
        }
    }

    private RectTransform ParentRect;

    public void SelectAll()
    {
        // Only Multiple mode selects all; clearing first means each position from 0 to Count-1 is
        // listed once, even for items without ISelect.
        if (selectedType != SelectedType.Multiple) return;
        SelectedIndexs.Clear();
        for (int i = 0; i < ItemList.Count; i++)
        {
            var go = ItemList[i];
            var iselect = go.GetComponent<ISelect>();
            if (iselect != null)
            {
                iselect.selected = true;
            }
            SelectedIndexs.Add(i);
        }
    }


    private List<int> _selectedIndexList;

    public List<int> SelectedIndexs
    {
        get
        {
            if (_selectedIndexList == null)
            {
                // Built lazily on first read from the ISelect components on this GameObject
                // itself, recording the positions of those already selected.
                var sls = transform.GetComponents<ISelect>();
                _selectedIndexList = new List<int>();
                for (int i = 0; i < sls.Length; i++)
                {
                    if (sls[i].selected)
                    {
                        _selectedIndexList.Add(i);
                    }
                }
            }
            return _selectedIndexList;
        }
    }

    void Awake()
    {
        ParentRect = GetComponent<RectTransform>();
    }

    private WData m_data;

    public void setData(WData data)
    {
        // Same reference: existing items are not rebuilt; only entries appended to the shared
        // WData since the last call get items. For example, 5 items and m_data.Count now 8 creates
        // items 5, 6 and 7.
        if (m_data == data)
        {
            if (m_data.Count > ItemList.Count)
            {
                InitOthers();
            }
            return;
        }
        // A different WData replaces the old one and ItemInit rebuilds every child.
        m_data = data;
        ItemInit();
    }

    void InitOthers()
    {
        var allCount = ItemList.Count;
        var needCount = m_data.Count;
        // Starting at the current item count creates only the missing tail entries, each with its
        // own data position as index.
        for (int i = allCount; i < needCount; i++)
        {
            var go = (GameObject)Instantiate(itemClass);
            var iData = go.GetComponent<IData>();
            var iIndex = go.GetComponent<IIndex>();
            if (iIndex != null) iIndex.index = i;
            iData.data = m_data[i];
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            go.transform.SetParent(this.gameObject.transform, false);
            ItemList.Add(go);
        }
    }

    public object getData()
    {
        return m_data;
    }

    public GameObject GetItem(int index)
    {
        if (index >= 0 && index < ItemList.Count)
        {
            return ItemList[index];
        }
        return null;
    }

    public void AddItem(WData data, int index = -1)
    {
        // Created on demand so AddItem works before any setData call.
        if (m_data == null) m_data = new WData();
        GameObject go = (GameObject)Instantiate(itemClass);
        var iData = go.GetComponent<IData>();
        iData.data = data;
        if (isActiveAndEnabled)
        {
            ItemList.Add(go);
        }
        else
        {
            // While inactive the item is parented and tracked like any other item.
            ItemList.Add(go);
        }
        go.transform.SetParent(this.gameObject.transform, false);
        // Minus one appends to both lists; otherwise the item just appended is moved to index in
        // ItemList and in sibling order. For example, index 2 with 5 items: go is added at
        // position 5, removed, inserted at 2 and made sibling 2.
        if (index == -1)
        {
            m_data.AddWData(data);
        }
        else
        {
            m_data.AddToIndex(data, index);
            ItemList.RemoveAt(ItemList.Count - 1);
            ItemList.Insert(index, go);
            go.transform.SetSiblingIndex(index);
        }
    }

    /// <summary>
    /// The item and its m_data entry are removed together, and the selected indexes after it move
    /// down by one, so data, item and selection indexes stay in step.
    /// </summary>
    public void DeleteItem(int Index)
    {
        GameObject curGo = GetItem(Index);
        if (curGo == null) return;

        ItemList.RemoveAt(Index);
        m_data.ListData.RemoveAt(Index);
        // Remove takes out the value Index from the selection, not the entry at that position.
        SelectedIndexs.Remove(Index);
        // Example: deleting index 2 with selection [1, 2, 4] leaves [1, 3].
        for (int i = 0; i < SelectedIndexs.Count; i++)
        {
            if (SelectedIndexs[i] > Index) SelectedIndexs[i]--;
        }
        // Detaching first takes the item out of the child list at once, because Destroy only runs
        // at the end of the frame.
        curGo.transform.SetParent(null);
        UnityEngine.Object.Destroy(curGo);
    }

    public void UpdateItem(int Index, WData data)
    {
        GameObject curGo = GetItem(Index);

        if (curGo == null) return;
        // Only the item's IData changes; m_data keeps its previous entry at this position.
        curGo.GetComponent<IData>().data = data;
    }

    public bool EventHandler(string eventType, UEventData eventData, GameObject eventGameObject)
    {
        if (eventType == SelectedEventType)
        {
            // Returning true marks the event as handled.
            SetSelectedItem(eventGameObject);
            return true;
        }
        return false;
    }

    public void UnSelectAll()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            ItemList[i].GetComponent<ISelect>().selected = false;
        }
        SelectedIndexs.Clear();
    }

    /// <summary>
    /// 设置选中项
    /// </summary>
    public void SetSelectedItem(GameObject go)
    {
        var iselect = go.GetComponent<ISelect>();
        if (iselect == null)
        {
            return;
        }
        else if (selectedType == SelectedType.One)
        {
            // In One mode, a click on the already selected item does nothing, so it cannot be
            // unselected here.
            if (iselect.selected == false)
            {
                // An earlier selection is swapped in place: the old item is cleared and slot 0
                // takes the new position, so at most one index is kept.
                if (SelectedIndexs.Count > 0)
                {
                    int oldindex = SelectedIndexs[0];
                    ItemList[oldindex].GetComponent<ISelect>().selected = false;
                    SelectedIndexs[0] = ItemList.IndexOf(go);
                    if (UIEvent != null)
                    {
                        var index = SelectedIndexs[0];
                        var item = GetItem(index);
                        var data = m_data[index];
                        UIEvent(UEventType.SELECTED, new ListUEventData(null, index, item, data));
                    }
                }
                else
                {
                    int index = ItemList.IndexOf(go);
                    SelectedIndexs.Add(index);
                    if (UIEvent != null)
                    {
                        var data = m_data[index];
                        UIEvent(UEventType.SELECTED, new ListUEventData(null, index, go, data));
                    }
                }
                // Flagged after the event is raised, so handlers see the old item already cleared
                // but the new one not yet set.
                iselect.selected = true;
            }
        }
        else if (selectedType == SelectedType.Multiple)
        {
            // Multiple mode toggles; unselecting raises the same SELECTED type as selecting, and
            // the two differ only in SelectedIndexs and the item's ISelect state.
            if (iselect.selected == true)
            {
                iselect.selected = false;
                int index = ItemList.IndexOf(go);
                SelectedIndexs.Remove(index);
                if (UIEvent != null)
                {
                    var data = m_data[index];
                    UIEvent(UEventType.SELECTED, new ListUEventData(null, index, go, data));
                }
            }
            else
            {
                // At the limit the click is dropped with no event, for example a fourth click when
                // maxSelected is 3 and 3 items are selected.
                if (SelectedIndexs.Count < maxSelected)
                {
                    iselect.selected = true;
                    int index = ItemList.IndexOf(go);
                    SelectedIndexs.Add(index);
                    if (UIEvent != null)
                    {
                        var data = m_data[index];
                        UIEvent(UEventType.SELECTED, new ListUEventData(null, index, go, data));

                    }
                }
            }
        }
        else if (selectedType == SelectedType.None)
        {
            // None mode keeps no selection state and only reports the click as ITEM_CLICK.
            if (UIEvent != null)
            {
                var index = ItemList.IndexOf(go);
                var item = go;
                var data = m_data[index];
                UIEvent(UEventType.ITEM_CLICK, new ListUEventData(null, index, go, data));
            }
        }
    }

    private void ItemInit()
    {
        // Clears the old children and sets both lists to null first, so items and selection start
        // fresh.
        RemoveAllChild();
        // Without a prefab or data the list stays empty.
        if (itemClass != null && m_data != null)
        {
            for (int i = 0; i < m_data.Count; i++)
            {
                var go = (GameObject)Instantiate(itemClass);
                var iData = go.GetComponent<IData>();
                var iIndex = go.GetComponent<IIndex>();
                if (iIndex != null) iIndex.index = i;
                iData.data = m_data[i];
                go.transform.SetParent(this.gameObject.transform, false);
                ItemList.Add(go);
            }
        }
    }

    public void RemoveAllChild()
    {
        Transform parent = this.gameObject.transform;
        // Child 0 is taken each time; SetParent(null) lowers childCount at once, which is what
        // ends the loop, since Destroy alone is deferred.
        while (parent.childCount > 0)
        {
            Transform va = parent.GetChild(0);
            va.SetParent(null);
            Destroy(va.gameObject);
        }
        // Setting these to null rather than clearing them lets the lazy getters rebuild them on
        // the next read.
        _itemList = null;
        _selectedIndexList = null;
    }
}
