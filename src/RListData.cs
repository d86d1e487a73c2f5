/*
 * Wraps a WData collection for JList. Count and the indexer pass straight through to the wrapped
 * object. onDataListener is the event JList subscribes to, and it carries an event type string and
 * an item index.
 */
using UnityEngine;
using UnityEngine.Events;

public class ListRendererEvent : UnityEvent<string, int> { }
public class RListDataRenderer
{
    /// <summary>
    /// JList's handler reacts only to events whose type is this value.
    /// </summary>
    public const string UPDATA_ITEM = "update_item";

    WData m_listData;
    public RListDataRenderer(WData list)
    {
        m_listData = list;
    }

    ListRendererEvent _listener = new ListRendererEvent();

    public ListRendererEvent onDataListener
    {
        get { return _listener; }
        set { _listener = value; }
    }




    public int Count {
        get { return m_listData.Count; }
    }

    public WData this[int index] {
        get {
            return m_listData[index];
        }
    }


    public int IndexOf(WData item)
    {
        return -1;
    }


    public void UpdateItem(int index) 
    {
      
    }

    public WData GetRange(int start, int end)
    {
        return null;
    }
    public WData GetItemByIndex(int index)
    {
        return null;
    }
}
