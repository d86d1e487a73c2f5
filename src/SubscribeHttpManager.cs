/*
 * Wraps the SmurfsHttpInterface subscription calls. Each method sends a request with the user's
 * mwid where needed, turns the JSON reply into SubscribeData or SubscribeItemData lists, or a
 * bool, and passes the result to the caller's callback. GetCpcodeList also switches
 * SubscribePageView's publisher and empty-state objects depending on whether the reply holds data.
 * IsAttend is the only shared state, and each subscribe reply overwrites it.
 */
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using Mivetix.Seldador;
using RallaLia.Data;

public class SubscribeHttpManager : MonoBehaviour
{

    private static SubscribeHttpManager _instance;

    /// <summary>
    /// Created on first access and reused after that.
    /// </summary>
    public static SubscribeHttpManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SubscribeHttpManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 更新接口 订阅发布者View
    /// </summary>
    /// <param name="cb"></param>
    public void GetCpcodeList(int pageindex, int pageSize, Action<List<SubscribeData>> cb)
    {
        SmurfsHttpInterface.Instance.GetSubscribeListData(PluginDataManager.GetInstance().userInfo.mwid, pageindex, pageSize,
          (JsonData jd) =>
          {
              JsonData resultdata = jd["data"];
              // Empty data shows the empty-state object and returns without calling cb, so the
              // caller gets no callback at all.
              if (resultdata.Count == 0)
              {
                  SubscribePageView.Instance.Haspublisher_obj.SetActive(false);
                  SubscribePageView.Instance.None_obj.SetActive(true);
              }
              else
              {
                  SubscribePageView.Instance.Haspublisher_obj.SetActive(true);
                  SubscribePageView.Instance.None_obj.SetActive(false);

                  Debug.Log("订阅发布者列表json==》" + LitJson.JsonMapper.ToJson(jd));
                  JsonData Listdata = jd["data"]["cpList"];
                  List<SubscribeData> Datalist = new List<SubscribeData>();
                  for (int i = 0; i < Listdata.Count; i++)
                  {
                      SubscribeData ListInfo = new SubscribeData();
                      ListInfo.id = Listdata[i].GetValue("id", 0);
                      ListInfo.code = Listdata[i].GetValue("code", "");
                      ListInfo.name = Listdata[i].GetValue("name", "");
                      ListInfo.available = Listdata[i].GetValue("available", 0);
                      ListInfo.headPic = Listdata[i].GetValue("headPic", "");
                      ListInfo.backgroundPic = Listdata[i].GetValue("backgroundPic", "");
                      ListInfo.info = Listdata[i].GetValue("info", "");
                      ListInfo.fansCount = Listdata[i].GetValue("fansCount", 0);
                      // Integer division by 1000, so a value of 1500 is stored as 1.
                      ListInfo.createTime = Listdata[i].GetValue("createTime", (long)0) / 1000;
                      ListInfo.updateTime = Listdata[i].GetValue("updateTime", (long)0)/1000;
                      // Set to 1 for every entry here instead of being read from the response.
                      ListInfo.isFavorite = 1;
                      Datalist.Add(ListInfo);
                  }
                  cb(Datalist);
              }
          });
    }


    //订阅节目
    /// <summary>
    /// 节目列表界面获取接口
    /// </summary>
    /// <param name="cpCode">cpcode</param>
    /// <param name="sortcol">排序值</param>
    /// <param name="pagesize">每页显示数量</param>
    /// <param name="PageIndex">页数</param>
    /// <param name="cb"></param>
    public void GetSubscribeItemList(string cpCode, string sortcol, int pagesize, int PageIndex, Action<List<SubscribeItemData>> cb)
    {
        Mivetix.Seldador.SmurfsHttpInterface.Instance.GetSubscribeItemList(cpCode, sortcol, pagesize, PageIndex,
            (JsonData jd) =>
            {
                Debug.Log("订阅节目列表json==》" + LitJson.JsonMapper.ToJson(jd));
                // Each program parses itself through SubscribeItemData.ParseJson; an empty array
                // still reaches cb as an empty list.
                JsonData datalist = jd["data"]["programs"];
                List<SubscribeItemData> list = new List<SubscribeItemData>();
                for (int i = 0; i < datalist.Count; i++)
                {
                    SubscribeItemData itemdata = new SubscribeItemData();
                    itemdata.ParseJson(datalist[i]);
                    list.Add(itemdata);
                }
                cb(list);
            });
    }

    /// <summary>
    /// 获取推荐订阅
    /// </summary>
    /// <param name="code"></param>
    /// <param name="cb"></param>
    public void GetRecommendSubscribeList(string code, Action<List<SubscribeData>> cb)
    {
        SmurfsHttpInterface.Instance.GetRecommendSubScribeList(PluginDataManager.GetInstance().userInfo.mwid, code,
             (JsonData jd) =>
             {
                 Debug.Log("推荐列表====》" + jd.ToJson());
                 List<SubscribeData> list = new List<SubscribeData>();
                 // Flattens two levels, areas and then their elements, into one list that keeps
                 // area order.
                 JsonData recommendAreas = jd["data"]["recommendAreas"];
                 for (int i = 0; i < recommendAreas.Count; i++)
                 { //第一级
                     JsonData recommendElements = recommendAreas[i]["recommendElements"];
                     for (int j = 0; j < recommendElements.Count; j++)
                     { //第二级  cpinfo
                         SubscribeData data = new SubscribeData();
                         // Tests for cpInfo with a substring search over the element's serialized
                         // JSON; elements without it are logged and left out.
                         if (recommendElements[j].ToJson().Contains("cpInfo"))
                         {
                             JsonData ListInfo = recommendElements[j]["cpInfo"];
                             data.id = ListInfo.GetValue("id", 0);
                             data.code = ListInfo.GetValue("code", "");
                             data.name = ListInfo.GetValue("name", "");
                             data.available = ListInfo.GetValue("available", 0);
                             data.headPic = ListInfo.GetValue("headPic", "");
                             data.backgroundPic = ListInfo.GetValue("backgroundPic", "");
                             data.info = ListInfo.GetValue("info", "");
                             data.fansCount = ListInfo.GetValue("fansCount", 0);
                             data.createTime = ListInfo.GetValue("createTime", (long)0) / 1000;
                             data.updateTime = ListInfo.GetValue("updateTime", (long)0) / 1000;
                             // The follow flag comes from the element itself, not from cpInfo, and
                             // defaults to 0.
                             data.isFavorite = recommendElements[j].GetValue("cpFollow", 0);
                             list.Add(data);
                         }
                         else {
                             Debug.Log("推荐位缺失cpInfo");
                         }
                     }
                 }
                 cb(list);
             });
    }

    /// <summary>
    /// Result of the most recent subscribe or unsubscribe reply.
    /// </summary>
    private bool IsAttend = false;
    /// <summary>
    /// 订阅 取消订阅
    /// </summary>
    /// <param name="cpCode"></param>
    /// <param name="status"></param> 1代表添加 0 代表取消
    public void IsSubscribe(string cpCode, int status, Action<bool> cb, Action<JsonData> error = null)
    {
        SmurfsHttpInterface.Instance.GetIsSubscribe(PluginDataManager.GetInstance().userInfo.mwid, cpCode, status,
            (JsonData jd) =>
            {
                Debug.Log(JsonMapper.ToJson(jd));
                string msg = jd.GetValue("msg", "");
                // Only an exact "success" msg gives true; any other or missing msg gives false.
                if (msg == "success")
                {
                    IsAttend = true;
                }
                else {
                    IsAttend = false;
                }
                cb(IsAttend);
            });
    }

}
