/*
 * Wraps the VR content service routes with one method per call. Each method builds its parameters,
 * as a JSONObject for GET calls or a WWWForm for POST calls, and passes the route, the data and
 * the callbacks to SmurfsHttpRequest. Login-aware calls get "uid" from GetJsonDataIfisLogin or
 * GetFormIfisLogin, which read PluginDataManager. Signed calls either compute an MD5 sign here,
 * from user data and a key chosen by ApplicationSetting.HttpDebug, or take a ready sign from the
 * caller. RequestSecondLevelShopWindow chains two requests, feeding a linkId from the first
 * response into the second.
 */
using System;

namespace Mivetix.Seldador
{
    using UnityEngine;
    using LitJson;
    using RallaLia.Data;

    public class SmurfsHttpInterface
    {
        private static SmurfsHttpInterface _instance;

        //启动器版本(智能家版本号)
        private string
            _launchVersion;

        // 体验券秘钥环境key
        private string _voucherPrivateKey;

        // 体验券生产key
        private string _voucherProduceKey;

        #region 视频会场

        /// <summary>
        /// 获取推荐树
        /// </summary>
        public readonly string FindTreeNodeCode = "/newVR-service/appservice/arrangeTree/findTreeNodeCode/{0}";

        /// <summary>
        ///  获取节目详情
        /// </summary>
        public readonly string VideoDetail = "/newVR-service/appservice/program/findByCode";

        /// <summary>
        /// 获取直播信息
        /// </summary>
        public readonly string LiveDetail = "/newVR-service/appservice/liveProgram/findByCode";

        /// <summary>
        /// 查看节点下（如果是目录的话），最后一层节点的所有节目（可以找到二级目录）
        /// </summary>
        public readonly string ArrangeProgram = "/newVR-service/appservice/arrangeTree/elements";

        /// <summary>
        /// 获取订阅直播体验券列表
        /// </summary>
        public readonly string CouponList = "/newVR-report-service/userCoupon/couponList";

        /// <summary>
        /// 获取直播是否包月和体验信息
        /// </summary>
        public readonly string FreeViewCheck = "/newVR-service/appservice/liveProgram/freeViewCheck";

        /// <summary>
        /// 体验券详情
        /// </summary>
        public readonly string CouponDetail = "/newVR-service/appservice/coupon/findByCode";

        /// <summary>
        /// 体验券兑换
        /// </summary>
        public readonly string UserDoRedeem = "/newVR-report-service/redeemCode/userDoRedeem";


        /// <summary>
        /// 获取子包视频链接
        /// </summary>
        private string ContenPackageUrl = "/newVR-service/appservice/pack/findByCode";

        #endregion
        #region 观看历史

        /// <summary>
        /// 清空历史
        /// </summary>
        public string DeletBrowseHistory = "/newVR-service/appservice/userHistory/del";

        /// <summary>
        /// 根据ID删除历史
        /// </summary>
        public string DeleteBrowseHistoryById = "/newVR-service/appservice/userHistory/delByIds";

        /// <summary>
        /// 观看历史大厅
        /// </summary>
        public string GetBrowseHistory = "/newVR-service/appservice/userHistory/pageSearch";

        /// <summary>
        /// 记录上报
        /// </summary>
        public string SetBrowseHistory = "/newVR-service/appservice/userHistory/add";

        /// <summary>
        /// 订单下单状态
        /// </summary>
        public string IsPayment = "/newVR-report-service/order/goodsPayed";

        #endregion


        /// <summary>
        /// The launcher version is read only once, so routes built from _launchVersion keep
        /// whatever value AppVersionName had when Instance was first used. Later changes to the
        /// setting are not seen.
        /// </summary>
        public SmurfsHttpInterface()
        {
            // 获取版本，非Android平台类似
            _launchVersion = Singleton<ApplicationSetting>.Instance.AppVersionName;

            // Methods that sign here pick _voucherPrivateKey when HttpDebug is true and
            // _voucherProduceKey otherwise, checking the flag on each call.
            _voucherPrivateKey = "<VOUCHER_PRIVATE_KEY>";
            _voucherProduceKey = "<VOUCHER_PRODUCE_KEY>";

        }

        /// <summary>
        /// 智慧家
        /// </summary>
        public static SmurfsHttpInterface Instance
        {
            get {

                if (_instance == null) {
                    // First access runs the constructor, so ApplicationSetting must already be
                    // usable by then.
                    _instance = new SmurfsHttpInterface();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 根据平台获取推荐列表请求
        /// </summary>
        /// <returns></returns>
        private string GetRecommandUrlByPlatform()
        {
            // The template has {0} for the recommendation code and {1} for the launcher version.
            // For example, code "home" with version "2.1" gives
            // ".../findPageByCode/home/launcher/2.1".
            return "/newVR-service/appservice/recommendPage/findPageByCode/{0}/launcher/{1}";
        }

        /// <summary>
        /// 获取顶部url
        /// </summary>
        /// <returns></returns>
        private string GetTopReqeustUrlByPlatform()
        {
            // The version is appended directly, so an empty or null _launchVersion leaves the
            // route ending in "launcher/".
            return "/newVR-service/appservice/arrangeTree/findAll/newlaunch/launcher/" + _launchVersion;
        }

       
     
        /// <summary>
        /// 获取订阅用户的列表数据
        /// </summary>
        public void GetSubscribeListData(long uid, int pageindex, int pagesize, Action<LitJson.JsonData> cb,Action<LitJson.JsonData> error = null )
        {
            JSONObject data = new JSONObject();
       
            // Unlike the login-aware calls, the user id comes from the caller under "userId" and
            // no login check is made. page and size are sent as numbers, exactly as passed.
            data.AddField("userId", uid.ToString());
            data.AddField("page",pageindex);
            data.AddField("size", pagesize);
           

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetSubscribeUrl,
                data,
                cb, error
            );
        }

        /// <summary>
        /// 查询是否订阅该cp
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="cpCode"></param>
        /// <param name="status"></param>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void GetIsSubscribe(long uid,string cpCode,int status,Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null )
        {
            // This starts from the login form, so a logged-in user sends "uid" as well as the
            // explicit "userId" added below.
            var data = GetFormIfisLogin();
           
            data.AddField("userId", uid.ToString());
           
            data.AddField("cpCode", cpCode);
            data.AddField("status", status);


            SmurfsHttpRequest.Instance.RequestOnPost(
                GetIsSubscribeUrl,
                data,
                cb, error
            );
        }
        /// <summary>
        /// 查询节点列表
        /// </summary>
        /// <param name="cpCode"></param>
        /// <param name="sortcol"></param>
        /// <param name="pagesize"></param>
        /// <param name="PageIndex"></param>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void GetSubscribeItemList(string cpCode, string sortcol, int pagesize, int PageIndex, Action<LitJson.JsonData> cb ,Action<LitJson.JsonData> error = null)
        {
            JSONObject data = new JSONObject();

            data.AddField("cpCode", cpCode);
            data.AddField("sortCol", sortcol);
            data.AddField("size", pagesize);
            data.AddField("page", PageIndex);

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetSubscribeItemListURl,
                data,
                cb, error
            );
        }
        /// <summary>
        /// 请求推荐列表
        /// </summary>
        /// <param name="cb"></param>
        public void GetRecommendSubScribeList(long uid, string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = new JSONObject();

            // uid is taken from the argument rather than from login state, and v is fixed at 1.
            data.AddField("uid", uid.ToString());
            data.AddField("v", 1);
            // The inner Format turns _launchVersion into a string, empty when null, before it
            // fills {1}. For example, code "c1" with version "3.0" gives
            // ".../findPageByCode/c1/launcher/3.0".
            string rout = string.Format(GetRecommandUrlByPlatform(), code,
                string.Format("{0}{1}", "", _launchVersion)); 

            SmurfsHttpRequest.Instance.RequestOnGet(
                rout,
                data,
                cb ,error
           );
        }

        /// <summary>
        /// 获取订阅详情
        /// </summary>
        /// <param name="cpCode"></param>
        /// <param name="cb"></param>
        public void GetSubscribeInfo(string cpCode, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = new JSONObject();

            // Unlike the login helpers, this reads userInfo without checking isLogin, so userInfo
            // must already be set when this is called.
            data.AddField("userId", PluginDataManager.GetInstance().userInfo.mwid);
            data.AddField("code", cpCode);
            

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetSubscribeInfoUrl,
                data,
                cb, error
                );
        }

        /// <summary>
        /// 获取列表数据
        /// </summary>
        public void GetSceneListDetailData(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = new JSONObject();
            // The code goes under the key "configPointCode", not "code" as in most other calls
            // here.
            data.AddField("configPointCode", code);

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetSingleSceneList,
                data,
                cb, error
            );

        }

        /// <summary>
        /// 获取所有的场景
        /// </summary>
        /// <param name="cb"></param>
        public void GetAllSceneListData(Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error=null)
        {
            JSONObject data = new JSONObject();

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetAllSceneList,
                data,cb,error
            );

        }


        /// <summary>
        ///  请求界面过来的时候通过uid和推荐编码获取新列表
        /// </summary>
        public void GetInteractSceneData(long uid,string code, Action<LitJson.JsonData> cb)
        {
            JSONObject data = new JSONObject();
            data.AddField("uid", uid.ToString());
            data.AddField("code", code);

            // No error callback can be supplied here; null is always handed on.
            SmurfsHttpRequest.Instance.RequestOnGet(
                GetListInteractUrl,
                data,
                cb, null
            );
           
        }


        /// <summary>
        /// 获取当前servername
        /// </summary>
        public void GetDownLoadUrlHead(Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = new JSONObject();

            SmurfsHttpRequest.Instance.RequestOnGet(
               GetSceneDownLoadUrl,
                data, cb, error
           );
        }


        /// <summary>
        /// 获取用户余额
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void GetRentevioCoin(string user_id, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
			error = onFailedToConnect;
            JSONObject data = new JSONObject();
			data.AddField("uid",user_id);

            // The sign input is user_id followed directly by the chosen key, with no separator,
            // and it is hashed with KUitl.Md5. user_id is also sent as "uid".
            string key = Singleton<ApplicationSetting>.Instance.HttpDebug? _voucherPrivateKey : _voucherProduceKey;
            string _sign = KUitl.Instance.Md5(user_id + key);
            data.AddField("sign", _sign);
            SmurfsHttpRequest.Instance.RequestOnGet(
                GetRentevioCoinUrl,
                data,
                cb, error
            );
        }


        /// <summary>
        ///  将用户打款失败的信息传给管理员
        /// </summary>
        /// <param name="nickname"></param>
        /// <param name="mobileNum"></param>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void sendMivetixCoinFeedURLmsg(string nickname, string mobileNum, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
			error = onFailedToConnect;
            WWWForm data = new WWWForm();
            data.AddField("nickName", nickname);
            data.AddField("mobileNum", mobileNum);

            string key = Singleton<ApplicationSetting>.Instance.HttpDebug ? _voucherPrivateKey : _voucherProduceKey;
            // The sign input order is mobileNum, then nickname, then key, which differs from the
            // order of the form fields. It is hashed with Md5_mq rather than Md5.
            string _sign = KUitl.Instance.Md5_mq(mobileNum + nickname + key);
           
            data.AddField("sign", _sign);
         
            SmurfsHttpRequest.Instance.RequestOnPost(
                sendUserPayMsg,
                data,
                cb, error
            );
        }

        /// <summary>
        /// 购买支付
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="goodsNo"></param>
        /// <param name="goodsType"></param>
        /// <param name="md5"></param>
        public void IsVideoPayment(string userId,string goodsNo,string goodsType, string md5, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            WWWForm data = new WWWForm();
            data.AddField("uid", userId);
            data.AddField("goodsNo", goodsNo);
            data.AddField("goodsType", goodsType);
            // The sign here comes from the caller unchanged; this method does not compute one.
            data.AddField("sign", md5);

            SmurfsHttpRequest.Instance.RequestOnPost(
                IsPayment,
                data,
                cb, error
            );
        }


        /// <summary>
        /// 去找2级推荐树的推荐列表
        /// </summary>
		public void RequestSecondLevelShopWindow(string code, Action<LitJson.JsonData , string> cb, Action<LitJson.JsonData> error = null)
        {
            // First fetches the node's elements. If the first element has a non-empty linkId, it
            // then fetches that recommendation tree and passes both the result and the linkId to
            // cb. If content is null or empty, or linkId is "", the chain stops and neither cb nor
            // error is called.
            GetTreeNodeRecommend(
                code,
                (jd) => {

                    // The first response is expected to contain data.content. Only its first
                    // element is read.
                    LitJson.JsonData content = jd["data"]["content"];
                    if (content!= null && content.Count > 0) {

                        LitJson.JsonData data = content[0];

                        string linkId = JsonDataExt.GetValue(data,"linkId","");
                        if (linkId != "") {
                            // The same error callback is given to both requests, so a failure in
                            // either step reaches one handler.
                            RequestRecommendTreeData(
                                linkId,(jda)=>{

							
									cb(jda, linkId);  
							 
								}
                                , error
                            );
                        }
                    }
                }, error
            );

        }
        private void GetTreeNodeRecommend(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {

            // TreeNodeRecommend holds the same route as ArrangeProgram, so this is the same call
            // as RequestArrangeProgram, except that it never adds uid.
            JSONObject data = new JSONObject();
            data.AddField("code", code);
           
            SmurfsHttpRequest.Instance.RequestOnGet(
                TreeNodeRecommend,
                data,
                cb,error
            );

        }

        /// <summary>
        /// 获取树节点推荐
        /// </summary>
        public static readonly string TreeNodeRecommend = "/newVR-service/appservice/arrangeTree/elements";


        /// <summary>
        /// 上报观看历史(观看记录)
        /// </summary>
		public void SendHistoryCache(string programCode, int playStatus, string programType, long userId = -1L, string deviceId = "", int playTime = 0, string sign = "",int totalTime = 0, Action<LitJson.JsonData> cb = null, Action<LitJson.JsonData> error = null)
        {
            WWWForm data = GetFormIfisLogin();
            // The device id goes under the key "devideId", and only when it is non-empty. An empty
            // string sends no device field at all.
            if (deviceId != "")
                data.AddField("devideId", deviceId);
            // playTime and totalTime default to 0 and are sent even when left at that value.
            // dataSource is always "launcher".
            data.AddField("playTime", playTime);
            data.AddField("playStatus", playStatus);
            data.AddField("programCode", programCode);
            data.AddField("programType", programType);
            data.AddField("dataSource", "launcher");
			data.AddField ("totalPlayTime", totalTime);
            data.AddField("sign", sign);
			Debug.Log ("devideId" + deviceId + "  " + playStatus);
            SmurfsHttpRequest.Instance.RequestOnPost(
                SetBrowseHistory,
                data, 
                cb, error
            );
            
        }

        /// <summary>
        /// 拿观看历史(观看记录)
        /// </summary>
        /// <param name="uid"></param>
        public void GetHistoryCache(int page,int pageSize, long uid = -1L, string deviceId = "", string sign = "", Action<LitJson.JsonData> cb = null, Action<LitJson.JsonData> error = null)
        {
            // The form follows the same rules as SendHistoryCache: uid only when logged in, and
            // the device id only when non-empty. page and size are sent as numbers.
            WWWForm data = GetFormIfisLogin();
            if (deviceId != "")
                data.AddField("devideId", deviceId);
            data.AddField("page", page);
            data.AddField("size", pageSize);
            data.AddField("sign", sign);
            SmurfsHttpRequest.Instance.RequestOnPost(
                GetBrowseHistory,
                    data, 
                cb, error
            );
        }

        /// <summary>
        /// 删除全部历史(观看记录)
        /// </summary>
        public void DeleteHistory(string sign, Action<LitJson.JsonData> cb, long uid = -1L, string deviceId = "", Action<LitJson.JsonData> error = null)
        {
            // With no login and no deviceId, the form holds only the caller's sign.
            WWWForm data = GetFormIfisLogin();
            if (deviceId != "")
                data.AddField("devideId", deviceId);

            data.AddField("sign", sign);
            SmurfsHttpRequest.Instance.RequestOnPost(
                DeletBrowseHistory,
                data, 
                cb, error
            );
        }

        /// <summary>
        /// 删除部分历史(观看记录)
        /// </summary>
        public void DeleteHistoryByIds(string sign, string delIds,Action<LitJson.JsonData> cb, string deviceId = "", Action<LitJson.JsonData> error = null)
        {
            WWWForm data = GetFormIfisLogin();
            if (deviceId != "")
                data.AddField("devideId", deviceId);
            data.AddField("sign", sign);
            // delIds is passed on as one string, so any joining of several ids is left to the
            // caller.
            data.AddField("delIds", delIds);
            data.AddField("dataSource", "launcher");
            SmurfsHttpRequest.Instance.RequestOnPost(
                DeleteBrowseHistoryById,
                data, 
                cb, error 
            );
        }



        /// <summary>
        /// 获取子包视频
        /// </summary>
        /// <param name="code"></param>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void GetContentPackage(string code, int size, int page, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            string rout = ContenPackageUrl;
            // The query gets uid only when logged in. code, size and page are added after it in
            // that order.
            var data = GetJsonDataIfisLogin();

            data.AddField("code", code);
            data.AddField("size", size);
            data.AddField("page", page);

            SmurfsHttpRequest.Instance.RequestOnGet(
               rout,
               data,
               cb, error
           );
        }


        /// <summary>
        /// 获取顶部栏目列表
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="error"></param>
        public void RequestTopData(Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            // No parameters are added: the route alone, built from _launchVersion, selects the
            // data.
            JSONObject data = new JSONObject();
            SmurfsHttpRequest.Instance.RequestOnGet(
                GetTopReqeustUrlByPlatform(),
                data, 
                cb, error);
        }

        /// <summary>
        /// Reports the realtime program.
        /// </summary>
        /// <param name="contentType">视频contentType</param>
        /// <param name="code">视频code</param>
        /// <param name="type">0开始播放1结束播放2体验开始播放3体验结束播放4开始收看正片5结束收看正片6体验结束跳转正片开始播放</param>
        /// <param name="deviceNo">当前视频播放器号</param>
       
        public  void ReportRealtimeProgram(string contentType, string code, int type, string deviceNo, Action<LitJson.JsonData> cb,Action<LitJson.JsonData> error = null)
        {
            // No uid is added here, even when the user is logged in.
            WWWForm data = new WWWForm();
            data.AddField("contentType", contentType);
            data.AddField("code", code);
            data.AddField("type", type);
            data.AddField("deviceNo", deviceNo);

            SmurfsHttpRequest.Instance.RequestOnPost(
                "/newVR-report-service/report/statDataUpload",
                data, 
                cb, error);
        }

        /// <summary>
        /// Uses the same route as GetRecommendSubScribeList, but uid comes from the login state
        /// instead of an argument, and it is left out when logged out.
        /// </summary>
        public void RequestRecommendTreeData(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = GetJsonDataIfisLogin();

            data.AddField("v", 1);
           
           
            string rout = string.Format(GetRecommandUrlByPlatform(), code,
                string.Format("{0}{1}", "", _launchVersion)); 
            SmurfsHttpRequest.Instance.RequestOnGet(
                rout, 
                data, 
                cb , error
           );
        }

        public void RequestFindTreeNodeCode(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject data = GetJsonDataIfisLogin();
            data.AddField("v", 1);

            // {0} in FindTreeNodeCode is replaced by code, so the code travels in the path, while
            // uid and v go in the parameters.
            string rout = string.Format(FindTreeNodeCode,code);
            SmurfsHttpRequest.Instance.RequestOnGet(
                rout,
                data,
                cb, error
           );

        }

        /// <summary>
        /// 根据节目编码获取节目详情
        /// </summary>
        public void RequestProgramDetail(string code,Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {

			string rout = VideoDetail;
            var data = GetJsonDataIfisLogin();

            data.AddField("code", code);
            SmurfsHttpRequest.Instance.RequestOnGet(
                rout,
                data, 
                cb, error
            );
        }


        /// <summary>
        /// 根据节目编码获取直播详情
        /// </summary>
        /// <param name="code"></param>
        /// <param name="cb"></param>
        /// <param name="error"></param>

        public void RequestLiveDetail(string code, Action<LitJson.JsonData> cb,
            Action<LitJson.JsonData> error = null)
        {
			string rout = LiveDetail;
            var data = GetJsonDataIfisLogin();
            data.AddField("code", code);
            SmurfsHttpRequest.Instance.RequestOnGet(
                rout,
                data, 
                cb, error
            );
        }
            

        public void RequestArrangeProgram(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
			// RequestProgramDetail, RequestLiveDetail and RequestArrangeProgram differ only in
			// route. Each sends code plus uid when logged in.
			string rout = ArrangeProgram;
            var data = GetJsonDataIfisLogin() ;

            data.AddField("code", code);
            SmurfsHttpRequest.Instance.RequestOnGet(
                rout,
                data, 
                cb, error
            );
        }

        /// <summary>
        /// Every login-aware GET starts here. When isLogin is true, uid is the user's mwid as text;
        /// otherwise the object is empty.
        /// </summary>
        private JSONObject GetJsonDataIfisLogin()
        {
            JSONObject data = new JSONObject();
            if (PluginDataManager.GetInstance().isLogin())
            {
                data.AddField("uid", PluginDataManager.GetInstance().userInfo.mwid.ToString());
            }
            return data;
        }

        /// <summary>
        /// This is the form counterpart of GetJsonDataIfisLogin and is used by the POST calls, with
        /// the same uid rule.
        /// </summary>
        private WWWForm GetFormIfisLogin()
        {
            WWWForm data = new WWWForm();
            if (PluginDataManager.GetInstance().isLogin())
            {
                data.AddField("uid", PluginDataManager.GetInstance().userInfo.mwid.ToString());
            }
            return data;
        }
      



        public void RequestUserDoRedeem(string redeemCode, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            // With no userInfo the id falls back to 111, so uid and the sign input are never
            // empty. This path checks userInfo rather than isLogin.
            long id = RallaLia.Data.PluginDataManager.GetInstance().userInfo == null
                ? 111
                : RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid;

            WWWForm data = new WWWForm();

            string key = Singleton<ApplicationSetting>.Instance.HttpDebug ? _voucherPrivateKey : _voucherProduceKey;
            // The sign input is id, redeemCode and key joined with no separator. For example, id
            // 42 and code "AB" give "42AB" followed by the key.
            string _privateKey = string.Format("{0}{1}{2}",id,redeemCode,key);
            string _sign = KUitl.Instance.Md5(_privateKey);
            data.AddField("uid", "" + id);
            data.AddField("redeemCode", redeemCode);
            data.AddField("sign", _sign);
            SmurfsHttpRequest.Instance.RequestOnPost(
                UserDoRedeem,
                data, 
                cb, error
            );
        }
      
        /// <summary>
        /// 获取直播节目是否可以试看
        /// </summary>
        public void GetLiveCanTryAndSee(string code, string deviceId, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject jd = new JSONObject();
            jd.AddField("code", code);
            // The device id goes under the lowercase key "deviceno", and no uid or sign is added.
            jd.AddField("deviceno", deviceId);

            SmurfsHttpRequest.Instance.RequestOnGet(
				FreeViewCheck,
                jd, cb, error
            );
        }

        /// <summary>
        /// 根据编码获取体验券详情
        /// </summary>
        public void GetCouponDetail(string code, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject jd = new JSONObject();
            jd.AddField("code", code);

            SmurfsHttpRequest.Instance.RequestOnGet(
				CouponDetail,
                jd, cb, error 
            );
        }

        /// <summary>
        /// 获取2 - 分页获取体验券列表
        /// </summary>
        public void GetVideoVoucher(int page, int pageSize, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            //由于加了sign验证  userId 不能为空
            long id = RallaLia.Data.PluginDataManager.GetInstance().userInfo == null
                ? 111 
                : RallaLia.Data.PluginDataManager.GetInstance().userInfo.mwid;     

            WWWForm data = new WWWForm();
           
            string key = Singleton<ApplicationSetting>.Instance.HttpDebug ? _voucherPrivateKey : _voucherProduceKey;
            // Example: id 42, page 1 and size 20 give "42120" followed by the key before hashing.
            // The same values are then sent as uid, page and size.
            string _pehaleyCoin = string.Format("{0}{1}{2}{3}",id,page,pageSize, key);

            string _sign = KUitl.Instance.Md5(_pehaleyCoin);

            data.AddField("uid", "" + id);
            data.AddField("page", page);
            data.AddField("size", pageSize);
            data.AddField("sign", _sign);
            SmurfsHttpRequest.Instance.RequestOnPost(
				CouponList,
                data, 
                cb, error
            );

        }

        public void GetSearchInfo(string keyword, Action<LitJson.JsonData> cb, Action<LitJson.JsonData> error = null)
        {
            JSONObject jd = new JSONObject();
            jd.AddField("keyWord", keyword);
            // type is sent as an empty string and v as the string "2", while other calls here send
            // v as the number 1.
            jd.AddField("type", "");
            jd.AddField("v", "2");

            SmurfsHttpRequest.Instance.RequestOnGet(
                GetSearchInfoUrl, 
                jd, cb, error
            );
        }



        /// <summary>
        /// 直播和影片列表的请求路径
        /// </summary>
        public static readonly string GetListInteractUrl = "/newVR-service/dynaprogram/findByCode";

        /// <summary>
        /// 单个影片的场景列表
        /// </summary>
        public static readonly string GetSingleSceneList = "/newVR-service/appservice/scene/listByConfigPointCode";

        /// <summary>
        /// 获取全部的场景下载列表
        /// </summary>
        public static readonly string GetAllSceneList = "/newVR-service/appservice/scene/listAllDeail";

        /// <summary>
        /// 获取下载的
        /// </summary>
        public static readonly string GetSceneDownLoadUrl = "/newVR-service/appservice/scene/getDownloadUrlPrefix";

        /// <summary>
        /// 获取微传币
        /// </summary>
        public static readonly string GetRentevioCoinUrl = "/newVR-report-service/mivetixCurrency/userAmount";

        /// <summary>
        /// 请求订阅列表
        /// </summary>
        public static readonly string GetSubscribeUrl = "/newVR-service/appservice/cprel/myfollow";

        /// <summary>
        /// 是否订阅活动
        /// </summary>
        public static readonly string GetIsSubscribeUrl = "/newVR-service/appservice/cprel/follow";

        /// <summary>
        /// 获取cp下的节目单
        /// </summary>
        public static readonly string GetSubscribeItemListURl = "/newVR-service/appservice/program/findByCpCode";

        /// <summary>
        /// 获取用户订阅信息
        /// </summary>
        public static readonly string GetSubscribeInfoUrl = "/newVR-service/appservice/cp/findByCode";

        public static readonly string GetSearchInfoUrl = "/newVR-service/appservice/search/bytitle";


        public static readonly string sendUserPayMsg = "/newVR-report-service/mivetixCurrency/sendUserPayMsg";
        /// <summary>
        /// This is the shared failure handler: it shows a network warning and logs the payload only
        /// when the payload is not null.
        /// </summary>
        private Action<LitJson.JsonData> onFailedToConnect = (js) =>
        {
            Warn.UIWarnning.Show("网络连接失败，检查网络连接后<color=red>重试</color>?", null, 3);
            if (js != null) Debug.Log(js.ToJson());
        };
    }
}
