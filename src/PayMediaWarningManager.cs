/*
 * Shows a modal tip and payment window in a VR scene and runs the payment flow behind it. A
 * singleton manager keeps a table of tip settings per showType, the selected type, one-shot
 * confirm and cancel callbacks, and the video being paid for. The MonoBehaviour view is found or
 * instantiated on demand and shows the child panel mapped to the manager's current type. Callers
 * set the type and text on the manager, which then calls the static ShowTipPanel; the view reads
 * that state back in InitOnEnable. View buttons call back into the manager, and hiding destroys
 * the view so the next show rebuilds it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Mivetix;
using RallaLia.UI;
using FunCanleAndConfirm = ToastViewManager.FunCanleAndConfirm;

/// <summary>
/// Shared through Singleton, so the static view methods and every caller read and write the same
/// current type, callbacks and video.
/// </summary>
public class PayMediaWarningManager : Singleton<PayMediaWarningManager>
{
    /// <summary>
    /// Chooses both the m_PayData entry that setters edit and the panel the view activates, so it
    /// must be set before the panel is shown.
    /// </summary>
    private showType _currentType;
    /// <summary>
    /// Passed to SDKUtil.Payment as the buy type; ShowPayCheckUI writes this same value back before
    /// each payment.
    /// </summary>
    private string mBuyType = "12";
    /// <summary>
    /// Exposed through PayMediaOpen; the view sets it to false when it is destroyed.
    /// </summary>
    private bool PayMediaIsOpen = false;
    /// <summary>
    /// One entry per showType; every lookup stops at the first match, so a duplicate type would
    /// never be reached.
    /// </summary>
    private List<PayData> m_PayData = new List<PayData>();
    /// <summary>
    /// The video that payment, trial play and playback act on; ShowSomeTipWindow replaces it only
    /// when given a non-null video.
    /// </summary>
    private VideoDetail mCurrentVd;

    /// <summary>
    /// Confirm callback that runs once: it is cleared after running and also when cancel is
    /// pressed.
    /// </summary>
    private FunCanleAndConfirm ConfirmFun;
    private FunCanleAndConfirm CancelFun;
    /// <summary>
    /// The table is built here so lookups work before any window has been shown.
    /// </summary>
    public PayMediaWarningManager()
    {
        InitPayData();
    }

    public showType mCurrentType
    {
        get { return this._currentType; }
        set { this._currentType = value; }
    }


    /// <summary>
    /// Appends to the list, so a second call adds duplicate entries that lookups never reach.
    /// Entries without a tip string keep a null text until SetCommonTipText writes one.
    /// </summary>
    public void InitPayData()
    {
        PayData mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_NormalBuyType;
        mSaveData.m_tipString = "是否跳转App竖屏模式进行登录/购买，观看完整节目";
        mSaveData.m_FanhuiIsShow = true;
        mSaveData.m_CloseIsShow = false;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_SeeOverBuyType;
        mSaveData.m_tipString = "试看已结束，是否跳转App竖屏模式进行登录/购买，观看完整节目";
        mSaveData.m_FanhuiIsShow = true;
        mSaveData.m_CloseIsShow = false;
        m_PayData.Add(mSaveData);


        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_PageBuyType;
        mSaveData.m_tipString = "是否跳转App竖屏模式进行登录/购买，观看完整节目";
        mSaveData.m_FanhuiIsShow = true;
        mSaveData.m_CloseIsShow = false;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_PageLiveSeeOverBuyType;
        mSaveData.m_tipString = "试看已结束，请跳转App竖屏模式进行登录/购买，观看完整节目";
        mSaveData.m_FanhuiIsShow = true;
        mSaveData.m_CloseIsShow = false;
        m_PayData.Add(mSaveData);


        // Its two flags are the reverse of the four pay-prompt entries above.
        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_LiveSeeOverBuyType;
        mSaveData.m_tipString = "试看已结束，请跳转App竖屏模式进行登录/购买，观看完整节目";
        mSaveData.m_FanhuiIsShow = false;
        mSaveData.m_CloseIsShow = true;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_BuySuccessType;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_BuyTipType;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_ThreeNoPayTip;
        mSaveData.m_tipString = " 十分抱歉，当前版本暂时不支持观看付费节目";
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_ThreeLiveSeeOverTip;
        mSaveData.m_tipString = "十分抱歉、试看已结束，当期版本暂时不支持付费观看";
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_ThreeSeeOverTip;
        mSaveData.m_tipString = "试看已结束，请返回主页";
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Pay_CommondTip;
        mSaveData.m_tipString = "账号在其它地方登录.";
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Nor_ConfirmAndCancleWindow;
        m_PayData.Add(mSaveData);

        // This default of 3 is replaced by the time argument whenever CheckPaycallBack shows this
        // type.
        mSaveData = new PayData();
        mSaveData.m_type = showType.Nor_ThreeTipDisappearWindow;
        mSaveData.m_RemainTime = 3;
        m_PayData.Add(mSaveData);

        mSaveData = new PayData();
        mSaveData.m_type = showType.Nor_ConfirmWindow;
        m_PayData.Add(mSaveData);    
    }

    /// <summary>
    /// Linear search on mCurrentType that returns null when no entry matches; InitOnEnable reads
    /// m_tipString from the result, so every type that is shown needs an entry.
    /// </summary>
    public PayData GetCurrentPayDate()
    {
        PayData mTempP = null;
        for (int i = 0; i < m_PayData.Count; i++)
        {
            if (m_PayData[i] != null && m_PayData[i].m_type == mCurrentType)
            {
                mTempP = m_PayData[i];
                break;
            }
        }
        return mTempP;
    }


    /// <summary>
    /// 展示确认窗口
    /// </summary>
    /// <param name="type"></param>
    /// <param name="tip"></param>
    public void ConfirmWindow(showType type, string tip, FunCanleAndConfirm confirm = null)
    {
        // Only the confirm callback is replaced here; CancelFun keeps whatever was stored before.
        ConfirmFun = confirm;
        // The type is set before SetCommonTipText because that method writes to the entry for
        // mCurrentType.
        mCurrentType = type;
        SetCommonTipText(tip);
        PayMeidaWarningView.ShowTipPanel();
    }

    /// <summary>
    ///  展示取消确认窗口
    /// </summary>
    /// <param name="type"></param>
    /// <param name="tip"></param>
    /// <param name="confirm"></param>
    /// <param name="cancel"></param>
    public void ConfirmAndCancleShow(showType type, string tip, FunCanleAndConfirm confirm = null, FunCanleAndConfirm cancel = null)
    {
        // Recenters the VR view only while the movie scene is active, so the dialog opens in front
        // of the user.
        Recenter();
        ConfirmFun = confirm;
        CancelFun = cancel;
        mCurrentType = type;
        SetCommonTipText(tip);
        PayMeidaWarningView.ShowTipPanel();
    }

    void Recenter()
    {
        if (Singleton<RallaLia.UI.ContextManager>.Instance.ActiveScene == ContextDefine.scene_movie)
        {
            RallaLia.VrInterface.Recenter();
        }
    }


    /// <summary>
    /// 点击确认按钮，如果回调不为空就执行一次回调
    /// </summary>
    /// <returns></returns>
    public bool ConfirmBtnCallback()
    {
        // Returns whether a callback ran. It is cleared after the call, so a second click does
        // nothing, and a confirm callback stored while ConfirmFun runs is cleared too.
        bool mIsCallBack = false;
        if (ConfirmFun != null)
        {
            mIsCallBack = true;
            ConfirmFun();
            ConfirmFun = null;
        }
        return mIsCallBack;
    }


    public void CancelBtnCallBack()
    {
        // Cancelling drops any pending confirm callback as well, so a later confirm click cannot
        // fire it.
        ConfirmFun = null;
        if (CancelFun != null)
        {
            CancelFun();
            CancelFun = null;
        }
    }

    /// <summary>
    /// 检测付款情况
    /// </summary>
    public void CheckPaycallBack(showType type, string tip = "", int time = 3)
    {
        // Unlike ConfirmWindow, this path stores no callbacks; it only sets the type, the text
        // and, for the auto-disappear type, the remaining time.
        Recenter();
        mCurrentType = type;
        SetCommonTipText(tip);
        PayMeidaWarningView.ShowTipPanel();

        // The time is written after ShowTipPanel, so the view's InitOnEnable has already run by
        // the time this value is stored.
        if (mCurrentType == showType.Nor_ThreeTipDisappearWindow)
        {
            SetRemainTime(time);
        }
    }

    /// <summary>
    /// Updates the first table entry of the current type; nothing is written when no entry matches.
    /// </summary>
    private void SetRemainTime(int time)
    {
        for (int i = 0; i < m_PayData.Count; i++)
        {
            if (m_PayData[i].m_type == mCurrentType)
            {
                m_PayData[i].m_RemainTime = time;
                break;
            }
        }
    }

    /// <summary>
    /// Overwrites the stored text permanently. For example, ConfirmWindow(Nor_ConfirmWindow, "x")
    /// leaves "x" in that entry, and any default text from InitPayData is lost after the first call
    /// for a type.
    /// </summary>
    private void SetCommonTipText(string tip)
    {
        for (int i = 0; i < m_PayData.Count; i++)
        {
            if (m_PayData[i].m_type == mCurrentType)
            {
                m_PayData[i].m_tipString = tip;
                break;
            }
        }
    }

    /// <summary>
    /// 其他脚本需要显示界面的时候调用
    /// </summary>
    public void ShowSomeTipWindow(showType mst, VideoDetail  mCuVedio = null)
    {
        // Unlike the other show methods, this one leaves the stored text alone, so the view shows
        // the last text written for this type.
        Debug.LogError("mst = "+mst +" mCuVedio = "+ mCuVedio);
        Recenter();
        // A null argument keeps the previous video, so the success panel and the buy prompt can
        // still act on it.
        if (mCuVedio != null)
        {
            PayMentVedioDetail = mCuVedio;
        }
        mCurrentType = mst;
        PayMeidaWarningView.ShowTipPanel();
    }

    /// <summary>
    /// 隐藏窗体
    /// </summary>
    public void HideWindow()
    {
        // Needs the view to exist, because HideTipPanel uses the static handle directly.
        PayMeidaWarningView.HideTipPanel();
    }

    public bool PayMediaOpen
    {
        get { return PayMediaIsOpen; }
        set { PayMediaIsOpen = value; }
    }


    /// <summary>
    /// 展示付款场景
    /// </summary>
    public void ShowPayCheckUI()
    {
        // The logged value is the one before the reset, and the payment always uses the reset
        // value.
        Debug.LogError("BuyType = " + BuyType);
        BuyType = "12";
        BuyConfirm(BuyType);
    }

    public string BuyType
    {
        get { return mBuyType; }
        set { mBuyType = value; }
    }
    public VideoDetail PayMentVedioDetail
    {
        get { return mCurrentVd; }
        set { mCurrentVd = value; }
    }
    /// <summary>
    /// Needs mCurrentVd to be non-null. Live maps to "live", the two listed sources map to
    /// "recorded", and every other source maps to the package string. The initial value is replaced
    /// in every branch.
    /// </summary>
    public string getVedioType()
    {
        string video_type = "live";

        switch (mCurrentVd.VideoFrom)
        {
            case VideoFrom.Live:
                video_type = "live";
                break;
            case VideoFrom.Wasu:
            case VideoFrom.Lewo:
                video_type = "recorded";
                break;
            default:
                video_type = "content_packge"; // 这个是合集
                break;
        }

        return video_type;
    }

    /// <summary>
    /// 支付回调
    /// </summary>
    /// <param name="Buytype"></param>
    public void BuyConfirm(string Buytype)
    {
        // With no current video, nothing is requested and no window changes.
        if (mCurrentVd != null)
        {
            string video_type = getVedioType();
            // Packages go through PaymentPackage, which takes no video type or buy type. Only this
            // path writes an activity log entry.
            if (video_type.Equals("content_packge"))
            {
                // The callback runs when the SDK replies. On success, the "isPayed" marker in
                // ErrorMsg goes straight to playback, and any other success shows the success
                // panel.
                SDKUtil.Instance.PaymentPackage(mCurrentVd.Id, (WData dataP) =>
                {
                    PaymentData payData = dataP as PaymentData;
                    Debug.LogError("payData0 = " + payData.Result + " payData1 = " + (payData).ErrorMsg);
                    if (payData.Result)
                    {
                        if (payData.ErrorMsg.Equals("isPayed"))
                        {
                            PayToPlayVedio();
                        }
                        else//详情页面的自动跳转功能
                        {
                            ShowSomeTipWindow(showType.Pay_BuySuccessType);
                        }
                        // Posted after either success branch, once the window change has been
                        // requested.
                        NotificationCenter.GetInstance().PostNotification(UIEvent.SET_IS_SEE, false);
                    }
                    else
                    {
                        Debug.LogError("失败" + payData.ErrorMsg + "  payData.Code" + payData.ErrorCode);
                        // On failure in the movie scene, a see-over type reopens the see-over
                        // prompt for the movie's current video; any other type, or any other
                        // scene, reopens the page prompt for mCurrentVd. Passing a video also
                        // replaces mCurrentVd.
                        if (Singleton<RallaLia.UI.ContextManager>.Instance.ActiveScene == ContextDefine.scene_movie)
                        {//如果在电影场景的话，不给目录项之前，会弹出第二张付款展示界面
                            if (Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_SeeOverBuyType || Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_LiveSeeOverBuyType)
                            {
                                Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_SeeOverBuyType, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail);
                            }
                            else
                            {
                                Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, mCurrentVd);
                            }
                        }
                        else
                        {
                            Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, mCurrentVd);
                        }
                    }
                });
                // The log is written as soon as the request is sent, before the payment result is
                // known.
                VoucherStruct voucher = new VoucherStruct();
                voucher.voucherId = mCurrentVd.Id;
                voucher.voucherName = mCurrentVd.Title;
                voucher.voucherType = video_type;
                ActivityLogMgr.Instance.OpenPaymentLog(voucher);
            }
            else
            {
                // Non-package videos pass both the derived video type and the buy type. The result
                // handling mirrors the package branch.
                SDKUtil.Instance.Payment(mCurrentVd.Id, video_type, Buytype, (WData dataP2) =>
                {
                    PaymentData payData = dataP2 as PaymentData;
                    Debug.LogError("payData00 = " + payData.Result + " paydata11 = " + (payData).ErrorMsg);
                    if (payData.Result)
                    {
                        if (payData.ErrorMsg.Equals("isPayed"))
                        {
                            PayToPlayVedio();
                        }
                        else//详情页面的自动跳转功能
                        {
                            ShowSomeTipWindow(showType.Pay_BuySuccessType);
                        }
                        NotificationCenter.GetInstance().PostNotification(UIEvent.SET_IS_SEE, false);
                    }
                    else
                    {
                        Debug.LogError("失败" + payData.ErrorMsg + "  payData.Code" + payData.ErrorCode);
                        if (Singleton<RallaLia.UI.ContextManager>.Instance.ActiveScene == ContextDefine.scene_movie)
                        {//如果在电影场景的话，不给目录项之前，会弹出第二张付款展示界面
                            if (Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_SeeOverBuyType || Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_LiveSeeOverBuyType)
                            {
                                Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_SeeOverBuyType, MovieMgr.Instance.CurrentUserData.CurrentVideoDetail);
                            }
                            else
                            {
                                Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, mCurrentVd);
                            }
                        }
                        else
                        {
                            Singleton<PayMediaWarningManager>.Instance.ShowSomeTipWindow(showType.Pay_PageBuyType, mCurrentVd);
                        }
                    }
                });
            }
        }
    }

    public void PayToPlayVedio()
    {
        // In the movie scene, playback is resumed through the play request after the preview flag
        // is cleared, not by starting the video again.
        if (Singleton<RallaLia.UI.ContextManager>.Instance.ActiveScene == ContextDefine.scene_movie)//电影场景的付款回调用的是电影场景的付款回调事件  免得在全局显示
        {
            MovieMgr.Instance.SetIsTrySee(false);
            NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY, null);
        }
        else
        {
            // Outside the movie scene, a package refreshes the level panels instead of playing,
            // and any other type plays the stored video. Nothing happens when no video is stored.
            if (Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail != null)
            {
                string video_type = getVedioType();
                if (video_type.Equals("content_packge"))
                {
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS, null);
                }
                else
                {
                    MovieMgr.Instance.PlayVideo(Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail);
                }
            }
        }
    }
}

/// <summary>
/// A single instance exists at a time, reached through the static handle. Each showType picks one
/// of seven child panels, and the view destroys itself when hidden.
/// </summary>
public class PayMeidaWarningView : MonoBehaviour
{
    public Text showText;
    public Text Media_price; //媒资价格

    /// <summary>
    /// Static handle used by ShowTipPanel, HideTipPanel and PositionControl; HideImmidiate clears
    /// it so the next show finds or creates the view again.
    /// </summary>
    private static GameObject paymediawarning = null;

    public MeshRenderer mMaskAnimation;  //设置蒙版的动画效果

    public Text Version_text;  //展示当前SDK版本的是加密的还是非加密的

    public GameObject PayMentTipWindow;//普通窗口显示

    public GameObject PayMentSuccessWindow;//购买成功

    public GameObject TakeOffPhoneTip;//摘下手机返回

    public GameObject ThreeBuyTip;//支持购买三种不同的提示

    public GameObject CommonTipWindow;//三种提示文字

    public GameObject ConfirmAndCancleWindow;//确认取消窗口

    public GameObject ThreeTipDisappearWindow;//大约x秒自动消失窗口

    public Text ThreeBuyTipText;//提示文字

    public GameObject rootGo;
    private GameObject head;

    private UnityAction preCustomBackEvent;

    /// <summary>
    /// Several types share one panel. Dictionary.Add throws on a duplicate key, so this must be
    /// filled only once, which Awake does.
    /// </summary>
    private Dictionary<showType, GameObject> m_TypeGame = new Dictionary<showType, GameObject>();

    public bool follow = true;

    private void InitPayData()
    {
        m_TypeGame.Add(showType.Pay_NormalBuyType, PayMentTipWindow);
        m_TypeGame.Add(showType.Pay_SeeOverBuyType, PayMentTipWindow);
        m_TypeGame.Add(showType.Pay_PageBuyType, PayMentTipWindow);
        m_TypeGame.Add(showType.Pay_PageLiveSeeOverBuyType, PayMentTipWindow);
        m_TypeGame.Add(showType.Pay_LiveSeeOverBuyType, PayMentTipWindow);

        m_TypeGame.Add(showType.Pay_BuySuccessType, PayMentSuccessWindow);
        m_TypeGame.Add(showType.Pay_BuyTipType, TakeOffPhoneTip);//摘下手机返回

        m_TypeGame.Add(showType.Pay_ThreeNoPayTip, ThreeBuyTip);
        m_TypeGame.Add(showType.Pay_ThreeLiveSeeOverTip, ThreeBuyTip);
        m_TypeGame.Add(showType.Pay_ThreeSeeOverTip, ThreeBuyTip);

        m_TypeGame.Add(showType.Pay_CommondTip, CommonTipWindow); //应该是登录的时候占了位置或其他的原因导致不能继续播放，是用于提示的

        m_TypeGame.Add(showType.Nor_ConfirmAndCancleWindow, ConfirmAndCancleWindow);
        m_TypeGame.Add(showType.Nor_ThreeTipDisappearWindow, ThreeTipDisappearWindow);
        m_TypeGame.Add(showType.Nor_ConfirmWindow, CommonTipWindow);
    }

    void Awake()
    {
        // Registered in Awake and removed in OnDestroy with the same id and handler, so a
        // notification can hide the window.
        NotificationCenter.GetInstance().AddObsever(49, Hide);
        InitPayData();
    }

    void Start()
    {
        // Turns off main canvas events while the dialog is up; Hide turns them back on.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, false);
    }

    public void Update()
    {
        // Only for the auto-disappear type, and on even frames, the window turns toward the head
        // rotation while keeping its own z angle. At 60 fps, t = 0.0167 * 100 ≈ 1.67, which
        // Quaternion.Lerp clamps to 1, so it snaps to the head.
        if (Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Nor_ThreeTipDisappearWindow)
        {
            if (Time.frameCount % 2 == 0)
            {
                Vector3 rotatitionCamera = head.transform.rotation.eulerAngles;
                rotatitionCamera.z = transform.eulerAngles.z;
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotatitionCamera), Time.deltaTime * 100f);
            }
        }
    }
    /// <summary>
    /// Reuses a scene object with this name if one exists; otherwise it instantiates the prefab
    /// from resources.
    /// </summary>
    static void InitWindow()
    {
        if (paymediawarning == null)
        {
            paymediawarning = GameObject.Find("PayMediaWarningView");
            if (paymediawarning != null)
            {
                paymediawarning.GetComponent<PayMeidaWarningView>();
            }
            else
            {
                paymediawarning = RallaLia.UI.UITools.AddChildFromRes(null, RallaLia.AutoResourceDefine.PayMediaWarningView);
            }
        }
    }
    /// <summary>
    /// SetActive runs OnEnable, which caches the head, before InitOnEnable reads the manager's
    /// current type.
    /// </summary>
    public static void ShowTipPanel()
    {
        InitWindow();
        paymediawarning.SetActive(true);
        paymediawarning.GetComponent<PayMeidaWarningView>().InitOnEnable();
    }
    /// <summary>
    /// Goes through Hide, so a call within the one-second click lock is ignored.
    /// </summary>
    public static void HideTipPanel()
    {
        paymediawarning.GetComponent<PayMeidaWarningView>().Hide();
    }
    public static void PositionControl(Vector3 mvet)
    {
        paymediawarning.transform.localPosition = mvet;
    }

    /// <summary>
    /// Fades the panel image from transparent to opaque over 0.6 s with DOTween. The root starts at
    /// z 5.5 at scale 0.007 and slides to z 5 over 0.5 s.
    /// </summary>
    void MoveWindowAlpha(GameObject gm)
    {

        if (null != gm.transform.GetComponent<Image>())
        {
            gm.transform.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);
            Color32 color = new Color32(255, 255, 255, 255);
            gm.transform.GetComponent<Image>().DOColor(color, 0.6f);
        }

        rootGo.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0.1f, 5.5f);
        rootGo.transform.localScale = new Vector3(0.007f, 0.007f, 0.007f);
        rootGo.GetComponent<RectTransform>().DOLocalMoveZ(5f, 0.5f);
        rootGo.GetComponent<CanvasGroup>().alpha = 1f;
    }



    /// <summary>
    /// The order matters: fade the mask in, unlock clicks, turn every panel off, then turn on only
    /// the mapped panel and animate its first child.
    /// </summary>
    private void InitOnEnable()
    {
        // "01" is read as start 0 and end 1 by SliderAlpha.
        StartCoroutine("SliderAlpha", "01");
        IsCanClick = true;
        DisappearWindow();
        showType mST = Singleton<PayMediaWarningManager>.Instance.mCurrentType;
        if (m_TypeGame.ContainsKey(mST))
        {
            m_TypeGame[mST].SetActive(true);
            Debug.LogWarning("进入开启ww" + m_TypeGame[mST]);

            Transform mTsm = m_TypeGame[mST].transform.GetChild(0);//显示的窗口
            if (null != mTsm)
            {
                MoveWindowAlpha(mTsm.gameObject);
                Debug.LogWarning("进入开启ww" + mTsm.gameObject);
            }
        }

        PayData mGetM = Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate();
        // Sends the current type's stored text to the app toast; OnDestroy clears it.
        APPMessageOperate.getInstace().SendOnToast(mGetM.m_tipString, "#ffffff", false);
    }
    void OnEnable()
    {
        // Registers with the reticle manager and caches the head transform that Update needs.
        SynSingleton<RecticleManager>.Instance.AddGameObject(gameObject);
        head = RallaLia.VrInterface.GetHead();
    }
    void OnDisable()
    {
        SynSingleton<RecticleManager>.Instance.DeleteGameObject(gameObject);
    }

    /// <summary>
    /// Turns every panel off, so only the one panel chosen afterwards is visible.
    /// </summary>
    private void DisappearWindow()
    {
        PayMentTipWindow.SetActive(false);
        PayMentSuccessWindow.SetActive(false);
        TakeOffPhoneTip.SetActive(false);
        ThreeBuyTip.SetActive(false);
        CommonTipWindow.SetActive(false);
        ConfirmAndCancleWindow.SetActive(false);
        ThreeTipDisappearWindow.SetActive(false);
    }

    /// <summary>
    /// The first and second characters are parsed as the start and end values. Each step moves 10 *
    /// deltaTime of the remaining gap; for example, with deltaTime 0.01 the value goes from 0 to
    /// 0.1, then 0.19. After one second the end value is set exactly.
    /// </summary>
    IEnumerator SliderAlpha(string ab)
    {
        var mStart = float.Parse(ab.Substring(0, 1));
        var mEnd = float.Parse(ab.Substring(1, 1));
        float mFlag = Time.time;
        while (Time.time - mFlag < 1f)
        {
            mStart = Mathf.Lerp(mStart, mEnd, Time.deltaTime * 10);
            mMaskAnimation.material.SetFloat("_Alpha", mStart);
            yield return new WaitForSeconds(0.01f);
        }
        mMaskAnimation.material.SetFloat("_Alpha", mEnd);
        yield return null;
    }

    /// <summary>
    /// 点击试看按钮
    /// </summary>
    public void OnTryToSeeFun()
    {
        // A priced video starts trial play with SeeTime set to VedioTryTime * 100, so a try time
        // of 30 gives 3000. A zero or lower price shows a tip instead. With no video stored, the
        // window just hides.
        if (Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail != null)
        {
            if (Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail.VedioPrice > 0)
            {
                MovieMgr.Instance.SetIsTrySee(true);
                MovieMgr.Instance.PlayVideo(Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail);
                MovieMgr.Instance.SeeTime = Singleton<PayMediaWarningManager>.Instance.PayMentVedioDetail.VedioTryTime * 100;
            }
            else
            {
                Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Pay_CommondTip, "该视频暂未设置价格");
                return;
            }
        }
        // Hide is skipped after CheckPaycallBack so the reopened tip window stays up.
        Hide();
    }


    /// <summary>
    /// 支持购买
    /// </summary>
    public void OnBuyMediaFun()
    {
        // Shows only the take-off-phone panel, then starts the delayed payment.
        DisappearWindow();
        TakeOffPhoneTip.SetActive(true);
        StartCoroutine(WaitAnimation());//开启延时返回事件
    }

    IEnumerator WaitAnimation()
    {
        // Hide destroys the object, but Destroy takes effect at the end of the frame, so
        // ShowPayCheckUI still runs in this same step.
        yield return new WaitForSeconds(3);
        Hide();
        Singleton<PayMediaWarningManager>.Instance.ShowPayCheckUI();
    }

    /// <summary>
    /// 点击确认按钮
    /// </summary>
    public void ClickConfirmBtn()
    {
        // Hides before running the callback. If the click lock makes Hide return early, the
        // callback still runs while the window stays open.
        Hide();
        Singleton<PayMediaWarningManager>.Instance.ConfirmBtnCallback();
    }

    /// <summary>
    /// 点击取消按钮
    /// </summary>
    public void ClickCancelBtn()
    {
        // Here the callback runs before hiding, the reverse of the confirm order.
        Singleton<PayMediaWarningManager>.Instance.CancelBtnCallBack();
        Hide();
    }

    /// <summary>
    /// 购买成功继续播放
    /// </summary>
    public void BuySuccessToContinuePlay()
    {
        // Starts playback or refreshes panels for the paid video, then closes the window.
        Singleton<PayMediaWarningManager>.Instance.PayToPlayVedio();
        Hide();
    }

    /// <summary>
    /// 各种提示，相当于直接消失
    /// </summary>
    public void OnEnsureFun()
    {
        // The returned flag is ignored, so this acts as confirm when a callback is stored and as a
        // plain close otherwise.
        Hide();
        if (!Singleton<PayMediaWarningManager>.Instance.ConfirmBtnCallback())
        {
        }
    }
    /// <summary>
    /// 取消
    /// </summary>
    public void OnCancle()
    {
        Hide();
        // Posted for every type before the check on see-over types that follows.
        NotificationCenter.GetInstance().PostNotification(UIEvent.SET_IS_SEE, true);
        // See-over types leave playback to the listeners of SET_IS_SEE; all other types also
        // post the play request.
        if (Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_SeeOverBuyType || Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Pay_LiveSeeOverBuyType)
        {
        }
        else
        {
            NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PLAY, null);
        }
    }

    private static WaitForSeconds wait = new WaitForSeconds(3);
    /// <summary>
    /// Locks Hide for one second; InitOnEnable unlocks it again when the window is next shown.
    /// </summary>
    IEnumerator WaitForThreeSecond()
    {
        IsCanClick = false;
        yield return new WaitForSeconds(1);
        IsCanClick = true;
    }

    private bool IsCanClick = true;
    /// <summary>
    /// The object parameter lets this method be the notification handler registered in Awake. The
    /// first call starts the lock and hides, and calls within the next second return without doing
    /// anything.
    /// </summary>
    public void Hide(object msg = null)
    {
        Debug.Log("进入Hide");
        if (IsCanClick)//如果不等大约1秒的话，如果点击过多连续消失的时候，会报控制问题
            StartCoroutine(WaitForThreeSecond());
        else
            return;
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_MAINCANVAS_EVENT, true);
        HideImmidiate();
    }

    IEnumerator HideWindowAnim(string ab)
    {
        var mStart = float.Parse(ab.Substring(0, 1));
        var mEnd = float.Parse(ab.Substring(1, 1));
        float mFlag = Time.time;
        while (Time.time - mFlag < 0.3f)
        {
            mStart = Mathf.Lerp(mStart, mEnd, Time.deltaTime * 20);
            rootGo.GetComponent<CanvasGroup>().alpha = mStart;
            yield return new WaitForSeconds(0.01f);
        }
        HideImmidiate();
    }
    void MoveWindowAlphaHide(GameObject gm)
    {
        if (null != gm.transform.GetComponent<Image>())
        {
            gm.transform.GetComponent<Image>().color = new Color(255f, 255f, 255f, 204f);
            Color32 color = new Color32(255, 255, 255, 0);
            gm.transform.GetComponent<Image>().DOColor(color, 0.6f);
        }
    }
    /// <summary>
    /// "null != this" uses Unity's overloaded equality, which is false once the object is
    /// destroyed. Clearing the static handle makes the next ShowTipPanel look the view up again.
    /// </summary>
    public void HideImmidiate()
    {
        if (null != this)
        {
            paymediawarning = null;
            Destroy(this.gameObject);
        }
        Debug.Log("进入隐藏");
        Singleton<PayMediaWarningManager>.Instance.PayMediaOpen = false;
    }
    void OnDestroy()
    {
        // Clears the toast sent in InitOnEnable and removes the observer added in Awake.
        APPMessageOperate.getInstace().SendOnClearToast();
        NotificationCenter.GetInstance().RemoveObsever(49, Hide);
    }
}
