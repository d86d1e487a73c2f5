/*
 * Fills a UI object's children from a WData list, either by instantiating a prefab per element or
 * by reusing item children already under it. SetListData stores the list and calls RefreshList,
 * which first runs DestroyAll and then binds each element to an item's IData component, with an
 * optional index using specialItem instead of classItem. In SingleToggle mode the items' Toggles
 * join one ToggleGroup. listItems records the current items and is what the lookup, toggle and
 * event helpers work on afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


[ExecuteInEditMode]
/// <summary>
/// 列表渲染器 问题
/// </summary>
public class ListDataRenderer : MonoBehaviour
{
    //列表选择 样式
    public enum SelectionType
    {
        None = 0,
        SingleToggle,
        MultiselectToggle,
        Button,
    }

    public GameObject classItem;//列表项实例
    public GameObject specialItem; //特殊项预制体
    /// <summary>
    /// Only SingleToggle changes behaviour; the other values leave the items' toggles as they are.
    /// </summary>
    public SelectionType sType = SelectionType.None;
    /// <summary>
    /// -1 means no special item.
    /// </summary>
    private int specialIndex = -1; //特殊项角标

    WData listData;


    ToggleGroup toggleGroup;

    List<GameObject> listItems = new List<GameObject>();
    public int ItemCount
    {
        get
        {
            if (listItems != null)
            {
                return listItems.Count;
            }
            return 0;
        }
    }

    /// <summary>
    /// The check compares references, so passing the same WData object again, even after its
    /// contents changed, does nothing; this overload also clears any special index.
    /// </summary>
    public void SetListData(WData data)
    {
        if (listData == data)
            return;
        listData = data;
        specialIndex = -1;
        RefreshList();
    }
    /// <summary>
    /// With spIdx 2 and five elements, the third item comes from specialItem and the rest from
    /// classItem.
    /// </summary>
    public void SetListData(WData data, int spIdx)
    {
        if (listData == data)
            return;
        listData = data;
        specialIndex = spIdx;
        RefreshList();
    }
    

    void RefreshList()
    {
        
        DestroyAll();

        if (listData != null)
        {
            //item的数据 由物体自身管理
            if(classItem != null)
            {
                //先销毁 再创建
                for (int i = 0, count = listData.Count; i < count; i++)
                {
                    GameObject itemGo;
                    // specialItem must be set whenever the special index falls inside the list.
                    if(specialIndex >= 0 && specialIndex == i)
                    {
                        itemGo = Instantiate(specialItem, transform, false);
                    }
                    else
                    {
                        itemGo = Instantiate(classItem, transform, false);
                    }
                   
                    // An item without an IData component is still added but receives no data.
                    IData item = itemGo.GetComponent<IData>();
                    if (item !=  null)
                        item.data = listData[i];
                    listItems.Add(itemGo);

                }
            }
            else
            {
                // Reuse mode gathers the existing children once, inactive ones included, and keeps
                // that list for later refreshes.
                if (listItems.Count == 0)
                {
                    //修改 查询item
                    BaseDataItem[] items = GetComponentsInChildren<BaseDataItem>(true);
                    for(int i  = 0; i < items.Length ; i++)
                    {
                        if (items[i] != null)
                        {
                            listItems.Add(items[i].gameObject);
                        }
                    }

                   
                }

                for (int i = 0 ; i < listItems.Count ; i++)
                {
                    if (listItems[i] != null)
                        {
                            // Extra items are hidden with null data; extra elements get no item:
                            // with four children, three elements hide the fourth item, while six
                            // elements leave the last two unshown.
                            if(i < listData.Count)
                            {
                                listItems[i].GetComponent<IData>().data = listData[i];
                                listItems[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                listItems[i].GetComponent<IData>().data = null;
                                listItems[i].gameObject.SetActive(false);
                            }
                        }
                }
            }

           
           
            switch (sType)
            {
                case SelectionType.SingleToggle:
                    //获取或添加toggle group
                    toggleGroup = GetComponent<ToggleGroup>();
                    if(toggleGroup == null)
                    {
                        toggleGroup = gameObject.AddComponent<ToggleGroup>();
                    }
                    //配置toggle group
                    for (int i = 0; i < listItems.Count; i++)
                    {
                        if (listItems[i].GetComponent<Toggle>() != null)
                        {
                            listItems[i].GetComponent<Toggle>().group = toggleGroup;
                        }
                    }
                    break;

                case SelectionType.MultiselectToggle:
                    
                    break;

                case SelectionType.Button:
                   
                    break;
            }

        }
    }


    /// <summary>
    /// 根据角标获取列表项
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public GameObject GetItemByIndex(int index)
    {
        // An index at or beyond the item count returns null.
        if (listItems.Count <= index)
            return null;
        return listItems[index];
    }

    /// <summary>
    /// 设置toggle item的状态为点击
    /// </summary>
    /// <param name="data"></param>
    public void SetItemToggleOn(WData data)
    {
        if (sType != SelectionType.SingleToggle)
            return;
        for (int i = 0; i < listItems.Count; i++)
        {
            // Matches by reference on the item's data and turns on only the first match; the
            // ToggleGroup then switches the others off.
            if (listItems[i].GetComponent<BaseDataItem>().data == data)
            {
                listItems[i].GetComponent<Toggle>().isOn = true;
                break;
            }
        }
    }
    /// <summary>
    /// 为每一个 item 添加事件
    /// </summary>
    /// <param name="callback"></param>
    public void SetItemEvent(UnityAction<GameObject> callback)
    {
        // Runs once per current item; in prefab mode a rebuild creates new objects, so call this
        // again after SetListData.
        for (int i = 0; i < listItems.Count; i++)
        {
            callback(listItems[i]);
        }
    }

    /// <summary>
    /// 获取 WData 在 WList 中的索引
    /// </summary>
    /// <param name="d"></param>
    /// <returns></returns>
    public int GetIndexOfData(WData d)
    {
        // Position of d in the backing list, or -1 when it is not there.
        return listData.ListData.IndexOf(d);
    }

    void DestroyAll()
    {
        //判断 是那种类型 然后销毁item或者停用
        if (classItem != null)
        {
            // Items are detached before Destroy because Destroy takes effect only at the end of
            // the frame; detaching removes them from this object's children at once.
            for (int i = 0 , count = listItems.Count; i < count; i++)
            {
                if(listItems[i] != null)
                listItems[i].transform.SetParent(null);
                Destroy(listItems[i]);
            }
            listItems.Clear();
        }
        else
        {
            // Reuse mode keeps the objects and only clears their data, so RefreshList can bind
            // them again.
            for (int i = 0, count = listItems.Count; i < count; i++)
            {
                if (listItems[i] != null)
                    listItems[i].GetComponent<IData>().data = null;
            }
        }
    }
}
