/*
 * Serves as the base data node for all the parsed types. It holds an ordered child list and a
 * string-keyed value bag. Subclasses override ParseJson to fill their own fields. Nested results
 * are kept as child WData through AddWData and read back by index and Count.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.Reflection;

public class WData
{

    public bool selected;

    #region FIELD
    private List<WData>          listData = new List<WData>();
    private Dictionary<string, System.Object> _dicData = new Dictionary<string, System.Object>();
    #endregion

    #region PROPERTY

    /// <summary>
    /// Values stored under the key come first; otherwise a public property with that exact name is
    /// read by reflection, and a field or a missing name gives null.
    /// </summary>
    public System.Object this[string key]
    {
        get
        {
            if (this._dicData.ContainsKey(key))
            {
                return this._dicData[key];
            }
            else
                return GetReflection(key);
        }

        set
        {
            // Writes only to the dictionary, so the stored value shadows a property with the same
            // name on later reads.
            this._dicData[key] = value;
        }
    }

    public WData this[int index]
    {
        get
        {
            // An index outside 0..Count-1 throws, as List does.
            return ListData[index];
        }
    }

    public List<WData> ListData
    {
        get { return listData; }
    }

    public int Count
    {
        get { return this.ListData.Count; }
    }

    #endregion

    #region METHOD

    /// <summary>
    /// The base does nothing, so a WData that is not subclassed parses nothing.
    /// </summary>
    public virtual void ParseJson(JsonData jdata)
    {
    }


    //队列所有移除
    public void Remove(List<WData> datas)
    {
        // Empties the caller's list as it goes; each item removes its first matching entry from
        // ListData, and items not present are skipped without error.
        while (datas.Count != 0)
        {
            WData item =  datas[0];
            datas.RemoveAt(0);
            ListData.Remove(item);
        }
    }

    public void AddToIndex(WData data,int index)
    {
        // The index must be in 0..Count; Count appends.
        listData.Insert(index,data);
    }

    public void AddWData(WData data)
    {
        listData.Add(data);
    }

    public void RemoveData(WData data)
    {
        listData.Remove(data);
    }

    /// <summary>
    /// Reads only properties with the exact, case-sensitive name; it returns null when there is
    /// none.
    /// </summary>
    private System.Object GetReflection(string key)
    {
        System.Type type = this.GetType();
        PropertyInfo propertyInfo = type.GetProperty(key);
        if (propertyInfo == null)
            return null;
        System.Object value = propertyInfo.GetValue(this, null);
        return value;
    }
    #endregion
}
