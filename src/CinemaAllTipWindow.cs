using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class CinemaAllTipWindow : MonoBehaviour
{
    public GameObject TexttipWindow;
    public Text TextWindowTip;
    public Text TextBtnTip;

    int allTryTime;
    float cinemaPrice = -1;
    int leaveTime = -1;
    string textSendToA;
    public void Awake()
    {
        TexttipWindow.SetActive(false);
        NotificationCenter.GetInstance().AddObsever(UIEvent.TRYSEE_UTIL_PLAYER, HandleTickTime);
        NotificationCenter.GetInstance().AddObsever(UIEvent.SET_IS_SEE, ShowTextTipWindow);
        StartCoroutine(HideMeshCollider());
    }

    IEnumerator HideMeshCollider()
    {
        bool waiting = true;
        while (waiting)
        {
            if (null != TextWindowTip.GetComponent<MeshCollider>() && TextWindowTip.GetComponent<MeshCollider>().enabled)
            {
                TextWindowTip.GetComponent<MeshCollider>().enabled = false;
                waiting = false;
            }
            yield return new WaitForSeconds(0.5f);
        }

    }
    public void HandleTickTime(object msg)
    {
        int leaveT = (int)msg;
        if (SynSingleton<MovieMgr>.Instance.GetIsTrySee())
        {
            leaveTime = allTryTime - GetSecond(leaveT);
            Debug.Log("leaveTime = " + leaveTime);
            if (leaveTime < 0)
            {
                leaveTime = 0;
            }
            SynSingleton< MovieMgr >.Instance.mLivePlayTime = leaveTime;
            if (leaveTime == 0)
            {
                TextWindowTip.text = "试看已结束，请返回竖屏购买观看券观看完整版<color=#ff0000>(￥" + cinemaPrice + ")</color>";
                textSendToA = "试看已结束，请返回竖屏购买观看券观看完整版<font color=#ff0000>(￥" + cinemaPrice+ ")</font>";
            }
            else
            {
                TextWindowTip.text = "试看还剩：<color=#d7bf48>" + leaveTime + "</color>秒，请返回竖屏购买观看券观看完整版<color=#ff0000>(￥" + cinemaPrice + ")</color>";
                textSendToA = "试看还剩：<font color=#d7bf48>" + leaveTime + "</font>秒，请返回竖屏购买观看券观看完整版<font color=#ff0000>(￥" + cinemaPrice + ")</font>";
            }
            APPMessageOperate.getInstace().SendOnToast(textSendToA);
            TextBtnTip.transform.parent.gameObject.SetActive(false);
#if UNITY_ANDROID
            if (leaveTime <= 0)
            {
                Debug.LogError(leaveTime);
            }
#endif
        }

        if (null != TextWindowTip.GetComponent<MeshCollider>() && TextWindowTip.GetComponent<MeshCollider>().enabled)
        {
            TextWindowTip.GetComponent<MeshCollider>().enabled = false;
        }
    }

    int GetSecond(int Timet)
    {
        int s = Timet / 1000;
        return s;
    }

    private void LateUpdate()
    {
        if (Time.frameCount % 10 == 0)
        {
            if (TexttipWindow.activeSelf)
            {
                SynSingleton<RecticleManager>.Instance.AddGameObject(gameObject);
            }
            else
            {
                SynSingleton<RecticleManager>.Instance.DeleteGameObject(gameObject);
            }
        }
    }

    public void ShowTextTipWindow(object msg)
    {
        bool isShow = (bool)msg;
        TexttipWindow.SetActive(isShow);
        if (isShow)
        {

            allTryTime = (int)SynSingleton<MovieMgr>.Instance.SeeTime / 100;
            Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail;
            cinemaPrice = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.VedioPrice / 100f;
            if (leaveTime == -1)
            {
                TextWindowTip.text = "试看还剩<color=#d7bf48>" + allTryTime + "</color>秒，购买观看完整版";
                if (SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail.IsVideoPackage)
                {
                    TextBtnTip.text = "购买合集券 ￥<color=#d7bf48>" + cinemaPrice + "</color>元";
                }
                else
                {
                    TextBtnTip.text = "购买观看券 ￥<color=#d7bf48>" + cinemaPrice + "</color>元";
                }
                
                TextBtnTip.transform.parent.gameObject.SetActive(false);
                APPMessageOperate.getInstace().SendOnToast(TextWindowTip.text);
            }
        }
        else
        {
            APPMessageOperate.getInstace().SendOnClearToast();
        }
    }

    public void ClickImmediatelyBuy()
    {
        
        if (leaveTime <= 0)
        {
            Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_SeeOverBuyType, SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail);
        }
        else
        {
           Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_NormalBuyType);
        }
        TexttipWindow.SetActive(false);

        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PAUSE);
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.TRYSEE_UTIL_PLAYER, HandleTickTime);
        NotificationCenter.GetInstance().RemoveObsever(UIEvent.SET_IS_SEE, ShowTextTipWindow);
    }

}
