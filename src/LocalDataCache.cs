/*
 * Keeps a list of local media records in PlayerPrefs under the key listMediaCache, as one JSON
 * object keyed by media id, through a single shared instance. AddCache and DeleteCache turn
 * LocalMediaWData entries into JSON in that object and write the whole object back after every
 * call. A deleted id stays in the object as the string "delete" rather than being removed.
 * GetTotalCache turns every non-string value back into a LocalMediaWData. The stored JSON is read
 * only inside GetTotalCache, so it has to run before the other two, which use m_cacheJsonArr
 * directly.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 最近浏览缓存
/// </summary>
public class LocalDataCache
{
    private static LocalDataCache _instance;
    /// <summary>
    /// In-memory copy of the stored object, mapping id to a record or to the delete marker string.
    /// </summary>
    private JsonData m_cacheJsonArr;

    public int currentHistoryPage = 1;
    public int currentLocalPage = 1;
    /// <summary>
    /// Which tab LocalMediaManager shows; it lives as long as the static instance.
    /// </summary>
    public bool cacheButtonSelect = true;

    public static LocalDataCache GetInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LocalDataCache();
            }
            return _instance;
        }
    }

    public void AddCache(List<WData> data)
    {
        OperationCache(data, 1);
    }

    public void DeleteCache(List<WData> data)
    {
        OperationCache(data, 2);
    }

    /// <summary>
    /// 获取所取消操作之后的本地缓存
    /// </summary>
    public WData GetTotalCache()
    {
        WData cacheData = new WData();
        // Loaded from PlayerPrefs only once; later calls reuse the in-memory object.
        if (m_cacheJsonArr == null)
        {
            string jsonStr = PlayerPrefs.GetString("listMediaCache");
            if (jsonStr == string.Empty)
            {
                cacheData = new WData();
                m_cacheJsonArr = new JsonData();
            }
            else
            {
                m_cacheJsonArr = JsonMapper.ToObject(jsonStr);
            }
        }
        foreach (var key in m_cacheJsonArr.Keys)
        {
            // Values of string type are delete markers and are skipped.
            if (m_cacheJsonArr[key].GetJsonType() == JsonType.String)
            {
                continue;
            }
            var jsonItem = m_cacheJsonArr[key];
            var tgData = new LocalMediaWData();
            tgData.ParseJson(jsonItem);
            cacheData.AddWData(tgData);
        }
        return cacheData;
    }

    /// <summary>
    /// operation为1执行缓存操作，2执行反缓存操作
    /// </summary>
    private void OperationCache(List<WData> data, int operation)
    {
        if (data != null)
        {
            for (int i = 0; i < data.Count; i++)
            {
                // Each entry is cast to LocalMediaWData, so any other WData type throws here.
                var tg = (LocalMediaWData)data[i];
                JsonData jd = new JsonData();
                jd["id"] = tg.Id;
                jd["name"] = tg.Title;
                jd["size"] = tg.Size;
                jd["path"] = tg.LocalPath;
                jd["duration"] = tg.Id;
                jd["picPath"] = tg.ImgUrl;
                if (operation == 1)
                {
                    // Adding keeps an existing record and writes only when the id is absent or
                    // marked deleted, so re-adding a deleted id restores it.
                    if (!m_cacheJsonArr.ContainsKey(tg.Id) || m_cacheJsonArr[tg.Id].GetJsonType() == JsonType.String)
                    {
                        m_cacheJsonArr[tg.Id] = jd;
                    }
                }
                else
                {
                    // The key stays in the object with the marker in place of the record.
                    m_cacheJsonArr[tg.Id] = "delete";
                }
            }
        }
        // The whole object is written back even when data is null.
        PlayerPrefs.SetString("listMediaCache", JsonMapper.ToJson(m_cacheJsonArr, false));
    }
}
