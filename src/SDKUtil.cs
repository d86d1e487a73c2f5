/*
 * Connects the app with a native plugin for playback URLs, local video records, payments, device
 * checks and progress reports, and also holds texture and MD5 helpers. Request methods keep the
 * caller's callback, either in a single field or in _paymentCallbacks under a goods code or a
 * local_N key, and then send a message through PluginInterface. Replies come back through
 * NotificationCenter as string arrays, and their handlers parse them and call the stored callback.
 * The five observers are registered in the constructor, so they exist from the first read of
 * Instance. The purchase check calls the HTTP interface directly with an MD5 signature.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using RallaLia;
using RallaLia.Data;

public class SDKUtil
{
    private static SDKUtil _instance;

    /// <summary>
    /// 上报设备回调
    /// </summary>
    public Action<bool> ReportCallBack;

    /// <summary>
    /// Event Of Change Resolution
    /// </summary>
    public Action<Dictionary<string, string>> UrlCallBack;

    /// <summary>
    /// 查询设备回调
    /// </summary>
    public Action<bool> CheckDeviceCallBack;

    private string _privateKey = "YOUR_DEBUG_SIGN_KEY";
    private string _produceKey = "YOUR_RELEASE_SIGN_KEY";
    /// <summary>
    /// Pending callbacks keyed by goods code for payments or by local_0, local_1 and local_2 for
    /// local video operations; after a reply the entry is called and removed.
    /// </summary>
    private Dictionary<string, Action<WData>> _paymentCallbacks = new Dictionary<string, Action<WData>>();
    public SDKUtil()
    {
        // Each notification name is tied to the handler that parses that plugin reply.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.VIDEO_PAYMENT_CALLBACK, VideoPaymentCallBack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.EVENT_REPORT_DEVICE_CALLBACK, ReportDeviceCallBack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.EVENT_CHECK_DEVICE_CALLBACK, CDeviceCallBack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.EVENT_OPERATION_LOCALVIDEO_CALLBACK, LocalVideoCallBack);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PLAYER_LOAD_MOVIE, OnTranslateURLCallabck);
    }

    /// <summary>
    /// Created on first read, which also registers the plugin observers.
    /// </summary>
    public static SDKUtil Instance
    {
        get
        {
            if (_instance == null)
                _instance = new SDKUtil();

            return _instance;
        }
    }


    public void GetRealUrl(bool Chargeable, string encryptionUrl, Action<Dictionary<string, string>> urlDict)
    {
        // Outside Android and iOS the callback runs at once, with the input URL under the key
        // "TDA" and no plugin call.
        if (Application.platform != RuntimePlatform.Android&& Application.platform != RuntimePlatform.IPhonePlayer)
        {
            urlDict(new Dictionary<string, string>(){{"TDA", encryptionUrl}});
            return;
        }

        // Only one URL request can be pending, because a later call overwrites this field before
        // the reply arrives.
        UrlCallBack = urlDict;
        string useCDeurl = "0" + '^' + encryptionUrl;

        if (Chargeable)
        {
            PluginInterface.ConverMovieWithEncryptedURL_FillPano(useCDeurl);
        }
        else
        {
            PluginInterface.ConvertMovie_FillPano(useCDeurl);
        }

    }

    /// <summary>
    /// The reply array holds a count at index 1 and then groups of three from index 2, with the
    /// path first and the key third. Example: a count of 2 reads paths at 2 and 5 and keys at 4 and
    /// 7. Dictionary.Add throws if two groups share a key.
    /// </summary>
    private void OnTranslateURLCallabck(object s)
    {
        Dictionary<string, string> url = new Dictionary<string, string>();
        if (UrlCallBack!=null && s!=null)
        {
            var tempstring = (string[])s;
            Debug.Log("sendUrl");
            
            // A short reply returns early and leaves UrlCallBack set.
            if (tempstring.Length<2)
            {
                return;
            }

            var capacityString = tempstring[1];


            int count = int.Parse(capacityString);

            int indexLog = 2;
            for (int i = 0; i < count; i++)
            {
                int Index = indexLog + i * 3;
                int UrlIndex = Index + 2;
                string strpath = tempstring[Index];
                string strnamekey = tempstring[UrlIndex];
                url.Add(strnamekey, strpath);
            }

            foreach (var item in url.Values)
            {
                Debug.Log(item);
            }
            if (UrlCallBack != null)
                UrlCallBack(url);
            // Cleared after one use, so a second reply with no new request does nothing.
            UrlCallBack = null;
        }
    }

    public void GoodIsPaymentByMine(string goodsNo, string goodsType, Action<WData> callback)
    {
        // With no user info the user id 0 is sent.
        var userId = PluginDataManager.GetInstance().userInfo == null ? 0 : PluginDataManager.GetInstance().userInfo.mwid;
        GoodIsPayment(userId.ToString(), goodsNo, goodsType, callback);
    }

    void LocalVideoCallBack(object o)
    {
        var objster = (string[])o;
        var capacity = objster[1];
        string jsonString = objster[2];
        Debug.Log("localCallBack"+ jsonString);
        JsonData data = JsonMapper.ToObject(jsonString);
        // The operation number picks the pending local_N callback; a reply without one gives -1.
        int operation = data.GetValue("operation", -1);
        string key = "local_" + operation;
        WData tempData = new WData();
        // Operation 0 returns the list of video records; any other operation returns only a
        // status, which is true when "result" is missing.
        if (operation == 0 && data.ContainsKey("localVideoModelList"))
        {
            JsonData localVideoModelList = data["localVideoModelList"];
            for (int i = 0; i < localVideoModelList.Count; i++)
            {
                LocalMediaWData localMedia = new LocalMediaWData();
                localMedia.ParseJson(localVideoModelList[i]);
                tempData.AddWData(localMedia);
            }
        }
        else
        {
            tempData["status"] = data.GetValue("result", true);
        }
        
        if (_paymentCallbacks.ContainsKey(key))
        {
            _paymentCallbacks[key](tempData);
            _paymentCallbacks.Remove(key);
        }
    }

    /// <summary>
    /// 全盘检测获取全部的内置视频 异步获取
    /// </summary>
    public WData GetLocalNotInputVideo()
    {
        WData tempData = new WData();
        // Runs synchronously and only on Android; other platforms get an empty WData.
        if (Application.platform == RuntimePlatform.Android)
        {
            int count = PluginInterface.GetLocalMediaItemNum();
            for (int i = 0; i < count; i++)
            {
                LocalMediaWData localMedia = new LocalMediaWData();
                var itemInfo = PluginInterface.GetLocalMediaItemInfo(i);
                // Each item is one ^-separated string: id, path, title, size in that order.
                string[] itemArr = itemInfo.Split('^');
                localMedia.Id = itemArr[0];
                localMedia.LocalPath = itemArr[1];
                localMedia.Title = itemArr[2];
                localMedia.Size = long.Parse(itemArr[3]);
                // The cover path is only built here; RetriveMediaThumbnail below asks the plugin
                // for the thumbnails.
                var path = Path.Combine(VRApplication.PersistDataPath, "CoverFolder");
                var imgPath = Path.Combine(path, "LocalMedia" + localMedia.Id + ".png");
                localMedia.ImgUrl = imgPath;
                localMedia.VideoFrom = VideoFrom.Local;
                tempData.AddWData(localMedia);

            }
            PluginInterface.RetriveMediaThumbnail();
        }
        return tempData;
    }

    /// <summary>
    /// 获取已经录入系统的本地影片信息
    /// </summary>        
    public void GetInputVideoInfo(Action<WData> callBack)
    {
        // If a request of the same kind is still pending, the first callback stays registered and
        // the new one is not stored.
        if (!_paymentCallbacks.ContainsKey("local_0"))
            _paymentCallbacks.Add("local_0" , callBack);
        OperationLocalMedia(0,null);
    }

    public void InputVideo(List<WData> data , Action<WData> callBack)
    {
        if (!_paymentCallbacks.ContainsKey("local_1"))
            _paymentCallbacks.Add("local_1", callBack);
        OperationLocalMedia(1 , data);
    }

    public void DeleteVideo(List<WData> data , Action<WData> callBack)
    {
        
        if (!_paymentCallbacks.ContainsKey("local_2"))
            _paymentCallbacks.Add("local_2", callBack);
        OperationLocalMedia(2 , data);
    }
    private void OperationLocalMedia( int operation, List<WData> data)
    {
        JsonData postdata = new JsonData();
        // Cast to long because LitJson stores integer numbers in that form.
        postdata["operation"] = (long)operation;
        if (data!=null)
        {
            JsonData localVideoModelList =new JsonData();
            for (int i = 0; i < data.Count; i++)
            {
                // Every element must be a LocalMediaWData, or the cast throws.
                LocalMediaWData mediaWData = (LocalMediaWData)(data[i]);
                JsonData tempData = new JsonData();
                tempData["id"] = mediaWData.Id;
                tempData["name"] = mediaWData.Title;
                tempData["size"] = mediaWData.Size;
                tempData["path"] = mediaWData.LocalPath;
                tempData["duration"] = mediaWData.Id;
                tempData["picPath"] = mediaWData.ImgUrl;
                localVideoModelList.Add(tempData);
            }
            postdata["localVideoModelList"] = localVideoModelList;
            
        }
        PluginInterface.SendMessageToPlugin("operation_localvideo", "", JsonMapper.ToJson(postdata,false));
    }
    /// <summary>
    /// 是否已经购买
    /// </summary>
    /// <param name="userId"></param>
    /// <param name="goodsNo"></param>
    /// <param name="goodsType"></param>
    /// <param name="callback"></param>
    public void GoodIsPayment(string userId, string goodsNo, string goodsType, Action<WData> callback)
    {
        var mGoodsNo = goodsNo;
        var mCallback = callback;
        // The signed string joins user id, goods code and type with the debug or release key
        // chosen by HttpDebug.
        var sign = userId + mGoodsNo + goodsType + (ApplicationSetting.Instance.HttpDebug ? _privateKey : _produceKey);
        var sigStr = Md5(sign);
        Mivetix.Seldador.SmurfsHttpInterface.Instance.IsVideoPayment(userId, mGoodsNo, goodsType, sigStr, data =>
        {
            IsPaymentData result = new IsPaymentData();
            result.ParseJson(data);
            Debug.LogError("paydata=" + JsonMapper.ToJson(data, false));
            // The goods code is copied into the result so the caller can tell which item the
            // answer belongs to.
            result.VideoCode = goodsNo;
            mCallback(result);
        });
    }

    /// <summary>
    /// 设备上报
    /// </summary>
    public void ReportDevice(Action<bool> callback)
    {
        // A single field, so a second call before the reply replaces the first callback.
        ReportCallBack = callback;
        PluginInterface.SendMessageToPlugin("reportDevice", "", "");
    }

    /// <summary>
    /// 设备查询
    /// </summary>
    public void CheckDevice(Action<bool> callback)
    {
        CheckDeviceCallBack = callback;
        PluginInterface.SendMessageToPlugin("checkDevice", "", "");
    }

    public void SendVideoProcess(string title, string code, int seconds, string source, string quality, string ccode, List<string> parentCode)
    {
        SendAppData sendAppDate = new SendAppData();
        // Interactive-show status and the kick-out flag come from MovieMgr's current state, not
        // from the arguments.
        sendAppDate.isDrama = MovieMgr.Instance.CurrentUserData.CurrentVideoDetail.IsInteractShow;

        sendAppDate.currentQuality = quality;
        sendAppDate.code = code;
        sendAppDate.currentNode = ccode;
        sendAppDate.nodeTrack = parentCode;
        sendAppDate.title = title;
        sendAppDate.movieSource = source;
        sendAppDate.currentPosition = seconds;
        sendAppDate.returnAppType = MovieMgr.Instance.ReturnAppType;
        sendAppDate.isKickOut = MovieMgr.Instance.IsTickOut;
        Debug.Log( " msendAppDate.isKickOut ="+ sendAppDate.isKickOut);

        Debug.Log("MovieMgr.Instance.mLivePlayTime =" + MovieMgr.Instance.mLivePlayTime);
        // Play time is sent only when the live play time is positive.
        if (MovieMgr.Instance.mLivePlayTime>0)
        {
            sendAppDate.playTime = MovieMgr.Instance.mLivePlayTime;
        }

        var strend = JsonMapper.ToJson(sendAppDate, false);
        strend = ActivityLogMgr.Instance.UnicodeToStr(strend);

        PluginInterface.SendMessageToPlugin("reportVideoProgress", "",strend);
        // The kick-out flag is reset after each report, so it goes out with one report only.
        MovieMgr.Instance.IsTickOut = false;
        
        Debug.Log("strend = "+strend);
    }
    // 数组转化成json

    public static string ListToJson<T>(IList<T> list)
    {
        object obj = list[0];
        JsonWriter write = new JsonWriter();
        write.WriteArrayStart();
        for (var i = 0; i < list.Count; i++)
        {
            write.Write(list[i].ToString());
        }
        write.WriteArrayEnd();
        var outstring = write.ToString();
        return outstring;
    }

    public string Md5(string signString)
    {
        // Uses Encoding.Default on the trimmed string, so leading or trailing spaces do not change
        // the digest.
        var byTe = Encoding.Default.GetBytes(signString.Trim());

        var md = new MD5CryptoServiceProvider();

        byTe = md.ComputeHash(byTe);
        // BitConverter gives pairs like "AB-CD"; dropping the dashes leaves 32 uppercase hex
        // characters for the 16-byte hash.
        string signStr = BitConverter.ToString(byTe).Replace("-", "");
        Debug.Log(signStr);
        return signStr;
    }

    /// <summary>
    /// 付费
    /// </summary>
    /// <param name="videoCode"></param>
    /// <param name="goodsType"></param>
    /// <param name="callBack"></param>
    public void Payment(string videoCode, string goodsType, string ipayChannelType, Action<WData> callBack)
    {
        var code = videoCode;
        // Recorded and live goods fetch different details before Pay; any other type does nothing
        // and the callback is never called.
        switch (goodsType)
        {
            case "recorded":
                Mivetix.Seldador.SmurfsHttpInterface.Instance.RequestProgramDetail(code, jdata =>
                {
                    Pay(videoCode, goodsType, ipayChannelType, jdata, callBack);
                });
                break;
            case "live":
                Mivetix.Seldador.SmurfsHttpInterface.Instance.RequestLiveDetail(code, jdata =>
                {
                    Pay(videoCode, goodsType, ipayChannelType, jdata, callBack);
                });
                break;
        }
    }
    /// <summary>
    /// 一次付费(新接口)
    /// </summary>
    /// <param name="code"></param>
    /// <param name="callBack"></param>
    public void PaymentPackage(string code, Action<WData> callBack)
    {
        var tempCode = code;
        Mivetix.Seldador.SmurfsHttpInterface.Instance.GetContentPackage(tempCode, 1000, 0, jdata =>
        {
            JsonData data = jdata["data"];
            // An existing callback for the same code is replaced, so only the latest caller hears
            // the payment reply.
            if (_paymentCallbacks.ContainsKey(tempCode))
            {
                _paymentCallbacks[tempCode] = callBack;
            }
            else
            {
                _paymentCallbacks.Add(tempCode, callBack);
            }
            PluginInterface.SendMessageToPlugin("programSetPayment", "", JsonMapper.ToJson(data, false));
        });
    }


    private void Pay(string buyCode, string goodsType, string ipayChannelType, JsonData jdata, Action<WData> callBack)
    {
        Hashtable hr = new Hashtable();//建立哈希表
        List<JsonData> voucherList = new List<JsonData>();
        JsonData couponDto = new JsonData();
        JsonData tempCouponDto = new JsonData();
        // With no "data" object Pay returns without registering the callback.
        if (!jdata.ContainsKey("data"))
            return;
        JsonData data = jdata["data"];
        string mediaPrice = data.GetValue("price", "0");
        string mediaName = data.GetValue("displayName", "");
        string BuyGoodsType = goodsType;
        string mediaBuyCode = buyCode;

        //这两个参数,主要是免费试看用的
        string disableTime = data.GetValue("disableTime", "");
        hr.Add("disableTime", disableTime);

        string mediaCode = data.GetValue("code", "");
        hr.Add("code", mediaCode);



        //20150611代金卷信息
        #region 优惠券

        #region 内容包优惠券
        if (data.ContainsKey("contentPackageQueryDtos"))
        {
            // Only the first content package's coupon is added.
            JsonData packageList = data["contentPackageQueryDtos"][0];
            if (packageList.ContainsKey("couponDto"))
            {
                JsonData packageCouponDto = packageList["couponDto"];
                tempCouponDto = packageCouponDto;
                voucherList.Add(tempCouponDto);
            }
        }
        #endregion


        if (data.ContainsKey("couponDto"))
        {
            JsonData couponTemp = data["couponDto"];
            couponDto = couponTemp;
            //大数据添加
            string tempId = couponTemp.GetValue("code", "");
            mediaName = couponTemp.GetValue("displayName", "");
            VoucherStruct tempVoucher = new VoucherStruct();
            tempVoucher.voucherId = tempId;
            tempVoucher.voucherName = mediaName;
            // A coupon from the detail is also written to the activity log before it is added to
            // the list.
            tempVoucher.voucherType = Singleton<PayMediaWarningManager>.Instance.getVedioType();
            ActivityLogMgr.Instance.OpenPaymentLog(tempVoucher);
            voucherList.Add(couponDto);
        }
        hr.Add("couponDto", voucherList);

        // The callback is stored under the buy code; VideoPaymentCallBack later looks it up by the
        // Code field of the reply.
        if (_paymentCallbacks.ContainsKey(mediaBuyCode))
        {
            _paymentCallbacks[mediaBuyCode] = callBack;
        }
        else
        {
            _paymentCallbacks.Add(mediaBuyCode, callBack);
        }
        #endregion
        Debug.LogError("新的东西");
        var pramjson = HashtableToJson(hr);

        // The plugin receives the detail's data object as JSON.
        PluginInterface.SendMessageToPlugin("videoPayment", "", JsonMapper.ToJson(data, false));
    }


    /// <summary>
    /// //Hashtable类型转换为Json
    /// </summary>
    /// <param name="hr"></param>
    /// <param name="readcount"></param>
    /// <returns></returns>
    private string HashtableToJson(Hashtable hr, int readcount = 0)
    {
        string result = "{";
        // Nested non-empty Hashtables are written by recursion and empty ones as {}, while every
        // other value is written as its quoted ToString.
        foreach (DictionaryEntry de in hr)
        {
            try
            {
                string jsonkey = "\"" + de.Key + "\":";
                if (de.Value is Hashtable)
                {
                    Hashtable objser = (Hashtable)de.Value;
                    if (objser.Count > 0)
                    {
                        result = result + jsonkey + HashtableToJson(objser, readcount++) + ",";
                    }
                    else
                    {
                        result = result + jsonkey + "{},";
                    }

                }
                else
                {
                    string jsonvalue = "\"" + de.Value.ToString() + "\",";
                    result = result + jsonkey + jsonvalue;
                }
            }
            catch
            {
            }
        }
        result += "}";
        return result;
    }
    public void SendLaunchVideoProcessToManager(float process)
    {
    }

    //Json数据解析
    public void VideoPaymentCallBack(object o)
    {
        var objster = (string[])o;
        var capacity = objster[1];
        string jsonString = objster[2];
        PaymentData payment = new PaymentData();
        payment.ParseJson(JsonMapper.ToObject(jsonString));
        // The reply's code selects the pending payment callback; an unknown code is ignored.
        InvokeFunction(payment.Code, payment);
    }

    void ReportDeviceCallBack(object o)
    {
        var objster = (string[])o;
        var capacity = objster[1];
        string jsonString = objster[2];
        JsonData data = JsonMapper.ToObject(jsonString);
        // A missing "result" counts as true.
        ReportCallBack(data.GetValue("result", true));
    }

    void CDeviceCallBack(object o)
    {
        var objster = (string[])o;
        var capacity = objster[1];
        string jsonString = objster[2];
        JsonData data = JsonMapper.ToObject(jsonString);
        CheckDeviceCallBack(data.GetValue("result", true));
    }

    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        // The result keeps the source format and has no mipmaps.
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        float incX = (1.0f / (float)targetWidth);
        float incY = (1.0f / (float)targetHeight);
        
        for (int i = 0; i < result.height; ++i)
        {
            for (int j = 0; j < result.width; ++j)
            {
                // Bilinear sampling at normalized coordinates; example: a 2x2 target samples the
                // source at 0 and 0.5 on each axis.
                Color newColor = source.GetPixelBilinear((float)j / (float)result.width, (float)i / (float)result.height);
                result.SetPixel(j, i, newColor);
            }
        }
        result.Apply();
        return result;
    }

    public Texture2D CompressPng(Texture2D tex, int width, int height)
    {
        int texWidth = tex.width;
        int texHeight = tex.height;
        Texture2D desTex = new Texture2D(width, height);
        // Integer strides pick the nearest pixel with no filtering; example: 1000x500 into 100x100
        // gives strides of 10 and 5, so target pixel (3,4) copies source pixel (30,20).
        int intWidth = texWidth / width;
        int intHeight = texHeight / height;
        for (int widthtem = width - 1; widthtem >= 0; widthtem -= 1)
        {
            int targetx = widthtem * intWidth;
            for (int heighttem = height - 1; heighttem >= 0; heighttem -= 1)
            {
                Color color = tex.GetPixel(targetx, heighttem * intHeight);
                desTex.SetPixel(widthtem, heighttem, color);
            }
        }
        return desTex;
    }




    #region pravtie Method
    private void InvokeFunction(string key, WData data)
    {

        if (_paymentCallbacks.ContainsKey(key))
        {
            var fun = _paymentCallbacks[key];
            // Only a non-null callback is called and then removed, so each reply reaches it once.
            if (fun != null)
            {
                fun(data);
                _paymentCallbacks.Remove(key);
            }
        }
    }

    #endregion
}
