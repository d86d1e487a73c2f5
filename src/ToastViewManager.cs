/*
 * Manages modal pop-ups built from one prefab: two-button, one-button, auto-hiding and take-off
 * panels. Each Show method calls CreatToastView, which counts the show, places and fades in the
 * panel and disables the main canvas. The Show method then fills one panel's texts and stores its
 * callbacks. Button handlers run the stored callback and normally call Hide, which destroys this
 * object and re-enables the main canvas; the timed panels call Hide from a coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using RallaLia;
using DG.Tweening;
using RallaLia.UI;

public class ToastViewManager : MonoBehaviour
{

    private static ToastViewManager instance = null;
    /// <summary>
    /// 底层光效图片，用于播放提醒页面挂出时，底层光效动画
    /// </summary>
    public MeshRenderer mMaskAnimation
;
    public GameObject TwoButtonItem;
    public GameObject SingleBTnItem;
    public GameObject AutoDisappearItem;
    public GameObject TakeOffItem;

    public Text TwobtnTitle;
    public Text TwoBtnContext;
    public Text singleBtnTitle;
    public Text singleBtnContext;
    public Text AutoBtnContext;
    public Text TwoSurebtnText;
    public Text TwocanclBtnText;
    public Text singleBTntext;

    public static GameObject ToastViewPanel;
    public delegate void FunCanleAndConfirm();
    private FunCanleAndConfirm ConfirmFun;
    private FunCanleAndConfirm CancelFun ;
    /// <summary>
    /// Every CreatToastView call increments this, and ConfirmBtnCallback compares it to detect a
    /// callback that opened another dialog.
    /// </summary>
    private int showCount;

    /// <summary>
    /// Creates the manager from resources when none exists. A destroyed instance compares equal to
    /// null in Unity, so the next call after Hide builds a fresh one.
    /// </summary>
    public static ToastViewManager GetInstence()
    {
        if (instance == null)
        {
            GameObject mChild = UITools.AddChildFromRes(null, AutoResourceDefine.ToastViewManage);
            instance = mChild.GetComponent<ToastViewManager>();
        }

        return instance;
    }


    void Update()
    {

    }
    /// <summary>
    /// 显示双按钮弹窗
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="tips">提示文本内容</param>
    /// <param name="SureText">确定按钮</param>
    /// <param name="canclText">取消按钮</param>
    /// <param name="confirm">确方回调</param>
    /// <param name="cancle">取消回调</param>
    public void ShowTwoBtnDialog(string title,string tips,string SureText,string canclText,FunCanleAndConfirm confirm = null,FunCanleAndConfirm cancle = null)
    {
        CreatToastView();
        TwoButtonItem.SetActive(true);
        TwoBtnContext.text = tips;
        TwoSurebtnText.text = SureText;
        TwocanclBtnText.text = canclText;
        TwobtnTitle.text = title;
        ConfirmFun = confirm;
        // Replaces both callbacks; passing null clears them.
        CancelFun = cancle;
     }

    /// <summary>
    /// 显示单按钮弹窗
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="tips">提示文本内容</param>
    /// <param name="confirmTips">按钮文本</param>
    /// <param name="confirm">回调</param>
    public void ShowSingleBtnDialog(string title, string tips, string confirmTips, FunCanleAndConfirm confirm = null)
    {
        CreatToastView();
        SingleBTnItem.SetActive(true);
        singleBtnTitle.text = title;
        singleBtnContext.text = tips;
        singleBTntext.text = confirmTips;
        ConfirmFun = confirm;
    }


    /// <summary>
    /// 显示自动消失弹窗
    /// </summary>
    /// <param name="tips">提示文本内容</param>
    /// <param name="time">显示时间</param>
    public void ShowAutoDisappearDialog(string tips ,int time)
    {
        CreatToastView();
        AutoDisappearItem.SetActive(true);
        AutoBtnContext.text = tips;
        // time is in seconds. If the dialog is closed earlier, destroying this object stops the
        // pending wait.
        StartCoroutine(AutoDisappear(time));
    }

    public void ShowTakeoffDialog(int time)
    {
        CreatToastView();
        TakeOffItem.SetActive(true);
        StartCoroutine(AutoDisappear(time));
    }
    public void ConfirmBtnCallback()
    {
        int shown = showCount;
        if (ConfirmFun != null)
        {
            // ConfirmFun is cleared before the call, so a callback that opens a new dialog keeps
            // the callback that dialog sets. If showCount changed, the new dialog stays open and
            // Hide is skipped.
            FunCanleAndConfirm fun = ConfirmFun;
            ConfirmFun = null;
            fun();
        }
        if (shown == showCount)
        {
            Hide();
        }
    }

    public void CancelBtnCallBack()
    {
        if (CancelFun != null)
        {
            // Cancel always hides, even when the callback opened another dialog.
            CancelFun();
            CancelFun = null;
        }
        Hide();
    }
    /// <summary>
    /// 定时影藏Toast
    /// </summary>
    /// <param name="wait_time"></param>
    /// <returns></returns>
    IEnumerator AutoDisappear(int wait_time)
    {
        yield return new WaitForSeconds(wait_time);
        Debug.Log("3333333333");
        Hide();
    }


    /// <summary>
    /// 创建弹窗容器
    /// </summary>
    protected void CreatToastView()
    {
        showCount++;
        // Reuses an object named ToastViewManage if one exists in the scene; otherwise it
        // instantiates the resource again.
        ToastViewPanel = GameObject.Find("ToastViewManage");
        if (ToastViewPanel != null)
        {
            ToastViewManager em =ToastViewPanel.GetComponent<ToastViewManager>();
        }
        else
        {
            ToastViewPanel =  UITools.AddChildFromRes( null, AutoResourceDefine.ToastViewManage);
        }
        ToastViewPanel.gameObject.SetActive(true);
        ToastViewPanel.transform.SetAsLastSibling();
        // "01" makes SliderAlpha fade the mask alpha from 0 to 1.
        StartCoroutine("SliderAlpha","01");
        // The panel starts at z 2.6 with scale 0.004, then tweens to z 2.5 over 0.5 s; the main
        // canvas stays disabled until Hide.
        ToastViewPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 2.6f);
        ToastViewPanel.transform.localScale = new Vector3(0.004f, 0.004f, 0.004f);
        ToastViewPanel.GetComponent<RectTransform>().DOLocalMoveZ( 2.5f, 0.5f);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, false);
    }

    public void Hide()
    {
        // Unity's overloaded null check means a Hide on an already destroyed object skips Destroy
        // but still re-enables the main canvas.
        if (null != this)
        {
            ToastViewPanel = null;
            Destroy(this.gameObject);
        }
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, true);


    }
    /// <summary>
    /// 底层光效动画协程
    /// </summary>
    /// <param name="ab"></param>
    /// <returns></returns>
    IEnumerator SliderAlpha(string ab)
    {
        // Each character is one digit: "01" gives a start of 0 and an end of 1.
        float n1 = float.Parse(ab.Substring(0, 1));
        float n2 = float.Parse(ab.Substring(1, 1));
        float n3 = Time.time;
        while (Time.time - n3 < 1)
        {
            // Each step covers a deltaTime*10 share of the remaining gap, about 0.17 at 60 fps.
            // This runs for one second of scaled time, then the alpha is set to the end value.
            n1 = Mathf.Lerp(n1, n2, Time.deltaTime * 10.0f);
            mMaskAnimation.material.SetFloat("_Alpha", n1);
            yield return new WaitForSeconds(0.01f);
        }
        mMaskAnimation.material.SetFloat("_Alpha", n2);
        yield return null;

    }
}
