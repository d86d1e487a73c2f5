/*
 * Keeps an in-memory JSON array of redeem-code entries, each pairing a key built from the user's
 * mwid, "&&" and a video id with its redeem code. The table is replaced by JSON passed to
 * ReadExchangeCodeFromManager, extended by AddValidExchangeCode, which also sends the new entry to
 * the plugin, and searched by GetExchageCodeBySid. Lookups and additions both require
 * PluginDataManager's userInfo to be set.
 */
using LitJson;
using UnityEngine;


/// <summary>
/// 持久化数据管理类 记录用户兑换码信息
/// </summary>
public class PersistentDataManager
{
    public static readonly PersistentDataManager Instance = new PersistentDataManager();

    /// <summary>
    /// Starts as an empty JsonData and is replaced wholesale by ReadExchangeCodeFromManager.
    /// </summary>
    private JsonData                    exchangeCodeTable = new JsonData();             // 兑换码表
    /// <summary>
    /// Within this class only ClearExchangeCode uses it; adding or reading entries does not touch
    /// it.
    /// </summary>
    private PlayerPref                  exchangeCodePref = new PlayerPref("ExchangeCodeTable");

    protected PersistentDataManager() { }

    /// <summary>
    /// 添加兑换码数据
    /// 存储到manager中
    /// </summary>
    /// <param name="sid">影片id</param>
    /// <param name="valideCode">兑换码</param>
    /// <returns></returns>
    public bool AddValidExchangeCode(string sid, string valideCode)
    {
        // Returns true even when the entry is rejected for a missing user or empty arguments.
        SendAddRedeemCode(sid, valideCode);
        return true;
    }


    /// <summary>
    /// 获取兑换码
    /// </summary>
    /// <param name="sid">影片ID</param>
    /// <returns>兑换码</returns>
    public string GetExchageCodeBySid(string sid)
    {
        // Stays empty when no entry matches; becomes null only when there is no user.
        string code = string.Empty;
        // An exception anywhere in the lookup is swallowed, so the caller gets whatever code held
        // at that point, usually an empty string.
        try
        {
            if (RallaLia.Data.PluginDataManager.GetInstance().userInfo != null)
            {
                // Example: mwid u1 and sid 42 give the key u1&&42, which must equal an entry's
                // code field exactly.
                string tempCode = RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid + "&&" + sid;
                Debug.Log("查询兑换码 == 》 tempCode = " + tempCode);
                if (exchangeCodeTable != null)
                {
                    //只有当用户非空的时候进行查询
                    for (int i = 0; i < exchangeCodeTable.Count; i++)
                    {
                        Debug.Log(" === >  exchangeCodeTable[i][code] = " + exchangeCodeTable[i]["code"].ToString());
                        if (tempCode.Equals(exchangeCodeTable[i]["code"].ToString()))
                        {
                            code = exchangeCodeTable[i]["redeemCode"].ToString();
                            Debug.Log("查找到兑换码");
                            break;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("用户Userinfo == null ， 无法查询兑换码");
                code = null;
            }

        }
        catch (System.Exception)
        {
        }

        return code;
    }

    /// <summary>
    /// 清除兑换码表数据
    /// </summary>
    public void ClearExchangeCode()
    {
        // Empties the in-memory table, deletes the stored preference and then calls Save on it.
        exchangeCodeTable.Clear();
        exchangeCodePref.DeleteAll();
        exchangeCodePref.Save();
    }

    /// <summary>
    /// 保存兑换码数据
    /// </summary>
    public bool StoreExchangeCode()
    {
		return true;
    }

    /// <summary>
    /// 读取兑换码数据
    /// </summary>
    public bool ReadExchangeCode()
    {
        return true;
    }

    /// <summary>
    /// 通过从Manager的通知读取兑换码数据
    /// </summary>
    /// <param name="json"></param>
    public bool ReadExchangeCodeFromManager(string json)
    {
        Debug.Log("ReadExchangeCodeFromManager");
        // A null or empty string leaves the current table unchanged.
        if (!string.IsNullOrEmpty(json))
        {
            JsonData tempJsonData = JsonMapper.ToObject<JsonData>(json);
            // Replaces rather than merges, so entries added locally before this call are lost
            // unless the incoming redeemInfoList contains them.
            exchangeCodeTable = tempJsonData["redeemInfoList"];
        }
        return true;
    }

    /// <summary>
    /// 调用插件 添加兑换码数据
    /// </summary>
    /// <param name="vedioid"></param>
    /// <param name="vediocode"></param>
    private void SendAddRedeemCode(string vedioid, string vediocode)
    {
        if (RallaLia.Data.PluginDataManager.GetInstance().userInfo != null)
        {
            //只有当用户非空的时候进行添加兑换码
            if (!string.IsNullOrEmpty(vedioid) && !string.IsNullOrEmpty(vediocode))
            {
                Debug.Log("插入用户兑换码数据 vedioid = " + vedioid);
                string code = RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid + "&&" + vedioid;
                JsonData tempData = new JsonData ();
                tempData["code"] = code;
                tempData["redeemCode"] = vediocode;
                // The entry is added locally before the plugin call, so lookups see it at once;
                // duplicates are not checked.
                exchangeCodeTable.Add(tempData);
                // Sends the same code and redeemCode object as JSON under the addRedeemCode
                // message.
                PluginInterface.SendMessageToPlugin("addRedeemCode", "", tempData.ToJson());
            }
            else
            {
                Debug.Log("插入用户兑换码数据不合法，vedioid = " + vedioid);
            }
        }
        else
        {
            Debug.Log("用户数据不存在，userInfo为空!");
        }

    }
}
