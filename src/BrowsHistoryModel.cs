/*
 * Sends and fetches play-history records for the current user and device through
 * SmurfsHttpInterface, signing every request with an MD5 hex digest of its parameters joined with
 * a private key. Each request method builds its own concatenation, hashes it with Md5 and passes
 * the digest as a device token alongside the raw values. GetPrivateKey picks the debug or release
 * key from ApplicationSetting.Instance.HttpDebug, so the digest changes with that setting. Cache
 * reads user and device from MovieMgr, while the fetch and delete methods read them from
 * PluginDataManager and PluginInterface; results come back through callbacks handed to the HTTP
 * layer.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Mivetix.Seldador;
using RallaLia.Data;

public class BrowsHistoryModel
{
	/// <summary>
	/// Shared instance, created by the Instance getter on first access; the getter takes no lock.
	/// </summary>
	static BrowsHistoryModel _instance;
    string privateDebugKey = "YOUR_PRIVATE_DEBUG_KEY";
    string privateKey = "YOUR_PRIVATE_KEY";
	public static BrowsHistoryModel Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new BrowsHistoryModel();
			}
			return _instance;
		}
	}

    private string GetPrivateKey()
    {
        if (!ApplicationSetting.Instance.HttpDebug)
        {
            return privateKey;
        }
        return privateDebugKey;
    }

    /// <summary>
    /// Only the three listed programType values are sent; any other returns without a request.
    /// Signature order is user id, device id, play time, play status, code, type, "launcher", total
    /// time, key, with no separators: user 42, device "d", time 10, status 1, code "p1", type
    /// "program", total 100 gives "42d101p1programlauncher100" followed by the key.
    /// </summary>
    public void Cache(string programCode, int playStatus,string programType,  int playTime = 0,int totalTime = 0)
    {
        if (programType != "pelmemex" && programType != "program" && programType != "dynamic")
        {
            return;
        }
        long userId = MovieMgr.Instance.userid;
		string deviceId = MovieMgr.Instance.deviceId;
		// A user id of 0 contributes an empty string, so an anonymous signature starts directly
		// with the device id.
		string uId = userId == 0? "": userId.ToString();
		string value = uId + deviceId + playTime + playStatus + programCode + programType  + "launcher"  + totalTime + GetPrivateKey();

        string deviceToken = Md5(value);
        SmurfsHttpInterface.Instance.SendHistoryCache(programCode,playStatus, programType, userId,deviceId, playTime,deviceToken, totalTime);
    }

    public string Md5(string signString)
    {
        // The input is trimmed first, so leading or trailing spaces in the joined values do not
        // affect the digest; BitConverter gives "AB-CD-..." pairs and removing the dashes leaves
        // 32 uppercase hex characters.
        byte[] encryptBytes = System.Text.Encoding.Default.GetBytes(signString.Trim());
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] resultBytes = md5.ComputeHash(encryptBytes);
        string resultMd5 = BitConverter.ToString(resultBytes).Replace("-", "");

        Debug.Log(resultMd5);

        return resultMd5;
    }
    public void GetBrowsHistory(int  page,int pageSize,Action<WData,int> cb = null )
    {
        long uid =  PluginDataManager.GetInstance().userInfo== null? 0 : PluginDataManager.GetInstance().userInfo.mwid;
        string devId = PluginInterface.getDeviceToken().ToString(); 
        string userId = uid == 0? "" : uid.ToString(); 
        // Numbers are appended without separators: user 0, page 1, pageSize 20 gives the device
        // id, then "120", then the key.
        string value = "" + userId + devId + page + pageSize + GetPrivateKey() ;

        string deviceToken = Md5(value);

        SmurfsHttpInterface.Instance.GetHistoryCache(page, pageSize, uid, devId, deviceToken,(JsonData jdata)=> 
        {
            WData wdata = new WData();
            int totalPage = 0;
            // A reply without "data" yields an empty WData and totalPage 0; a missing "totalPages"
            // also gives 0.
            if(jdata.ContainsKey("data"))
            {
                var _jdata = jdata["data"];
                
                if(_jdata.ContainsKey("content"))
                {
                    var contentList = _jdata["content"];
                    for(int i = 0 , count = contentList.Count; i < count ; i++)
                    {
                        BrowsHistoryData data = new BrowsHistoryData();
                        data.ParseJson(contentList[i]);
                        wdata.AddWData(data);
                    }
                }

                totalPage = _jdata.GetValue("totalPages", 0);
            }

            if(cb != null)
             cb(wdata,totalPage);

        });
    }

    public void DeleteCacheByIds(List<string> ids, Action<bool,string> isSuccess)
    {
        string devtoken = PluginInterface.getDeviceToken().ToString();
        string arrayStr = "";
        long uid = PluginDataManager.GetInstance().userInfo == null ? 0 : PluginDataManager.GetInstance().userInfo.mwid;

        string userId = uid == 0 ? "" : uid.ToString();

        StringBuilder sb = new StringBuilder();
        // Joins the ids with commas and no trailing comma: ["a","b","c"] becomes "a,b,c"; an empty
        // list gives "".
        for(int i = 0 ; i < ids.Count ; i++)
        {
            sb.Append(ids[i]);
            if (i != ids.Count - 1)
                sb.Append(",");
        }
        arrayStr = sb.ToString();

        // Here "launcher" comes first, unlike Cache, where it sits between type and total time.
        string value = "launcher" + userId + devtoken + arrayStr + GetPrivateKey();
        string devicetoken2 = Md5(value);
        SmurfsHttpInterface.Instance.DeleteHistoryByIds(devicetoken2, arrayStr, (JsonData data) =>
        {
            // A reply without "code" counts as 200 and so as success; any other code is passed to
            // the callback as a string.
            int code = data.GetValue("code", 200);
            if (code == 200)
            {
                isSuccess(true, "");
            }
            else
            {
                isSuccess(false, code.ToString());
            }
        }, devtoken);
    }

    public void DeleteCache()
    {
        long uid = PluginDataManager.GetInstance().userInfo == null ? 0 : PluginDataManager.GetInstance().userInfo.mwid;
        string devtoken = PluginInterface.getDeviceToken().ToString();
        string userId = uid == 0 ? "" : uid.ToString();

        // Clears the whole history, so only user id, device token and key are signed.
        string value = userId + devtoken + GetPrivateKey();


        string devicetoken = Md5(value);
        SmurfsHttpInterface.Instance.DeleteHistory(devicetoken, (JsonData data) => 
        {
        },uid,devtoken);
    }
}
