/*
 * Runs the home page view: on entry it creates the right-hand panel, wires the search button and
 * subscribes its handlers to NotificationCenter events. It then either restores the navigation
 * bar, tag bar and panels from a MainViewRecoverData bundle on page_Home, or opens the navigation
 * bar fresh. On exit it saves navigation bar, tag bar and PanelManager state into a new
 * MainViewRecoverData on the exiting context and removes every handler it added. Pause and resume
 * switch which controls are visible. The notification handlers dim, blur or re-enable the left and
 * right areas, drive the PageSlider and pass panel requests to PanelManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

public class MainView : UIView
{
    public TopTagBar topTagBar;
    public PageSlider pageSlider;
    public GameObject returnBtn;

    public GameObject exitBtn;

    public PanelManager panelsManager;
    public GameObject bottomBtns;
    public ViewTitle viewTitle;

    public Button m_SearchBtn = null;

    /// <summary>
    /// The bar is created lazily, so the first read from anywhere (OnEnter, OnExit, OnPause or a
    /// handler) instantiates the NavigationBarCanvas prefab. The getter also sets the bar's
    /// mainView back-reference, which NavigationBar.Open needs to reach recoverData and viewTitle.
    /// </summary>
    private NavigationBar m_navigaionBar;
    public NavigationBar navigationBar
    {
        get
        {
            if (m_navigaionBar == null)
            {
                GameObject navBar = Instantiate<GameObject>((GameObject)VRResourceManager.Instance.Load(AutoResourceDefine.NavigationBarCanvas));
                m_navigaionBar = navBar.GetComponentInChildren<NavigationBar>();
                m_navigaionBar.mainView = this;
            }
            return m_navigaionBar;
        }
    }

    private BaseContext mContext;
    /// <summary>
    /// Holds the first child of the instantiated HomePageRightView prefab, not the prefab root, so
    /// the HomePageRightView lookups in the handlers search downward from that child.
    /// </summary>
    private GameObject pageRightView;

    /// <summary>
    /// Reads the bundle from page_Home on each access. The result is null when no bundle exists or
    /// it is not a MainViewRecoverData. It only holds data between the ExistBundle check and the
    /// PopBundle call in OnEnter.
    /// </summary>
    public MainViewRecoverData recoverData
    {
        get
        {
            return ContextDefine.page_Home.GetBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA) as MainViewRecoverData;
        }
    }

    private void InstantiateRightPanel()
    {
        if (pageRightView != null)
        {
            // Destroys the parent because pageRightView points at the prefab root's child;
            // destroying only the child would leave the old root behind.
            Destroy(pageRightView.transform.parent.gameObject);
        }
        pageRightView = Instantiate<GameObject>((GameObject)VRResourceManager.Instance.Load(AutoResourceDefine.HomePageRightView));
        pageRightView = pageRightView.transform.GetChild(0).gameObject;
    }

    private void InitSearchBtn()
    {
        // Adds a listener on every OnEnter, removing the earlier one first, so each click makes
        // one OpenSearchView call.
        m_SearchBtn.onClick.RemoveListener(OpenSearchView);
        m_SearchBtn.onClick.AddListener(OpenSearchView);
    }

    private void OpenSearchView()
    {
        //打开搜索面板
        ActivityLogMgr.Instance.SingleClickLog("SearchClick");
        ContextManager.Instance.Show(ContextDefine.panel_search);
    }

    public override void OnEnter(BaseContext context)
    {
        bottomBtns.SetActive(true);
        // The right panel is instantiated anew on every entry, replacing the previous copy, and
        // pageRightView points only at the newest copy.
        InstantiateRightPanel();
        InitSearchBtn();

        mContext = context;
        // Kept so that OnClickReturnBtn can tell whether this view's context is the active one.
        base.OnEnter(context);

        // Each subscription here has a matching RemoveObsever in OnExit with the same key and
        // method. Keep the two lists identical when adding events.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, EnableLeftAndRightCanvasGroup);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, EnableRightCanvasGroup);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT, BlurLeftAndRightCanvasGroup);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, SetPageSlider);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PAGESLIDER_Left_EVENT, PageSliderLeftClick);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.PAGESLIDER_RIGHT_EVENT, PageSliderRightClick);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, OpenCompilcationPanel);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS, RefreshLevelOneAndTwoPanels);

        if (ContextDefine.page_Home.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA))
        {
            // Must run before PopBundle below, because NavigationBar.Open(true) reads
            // mainView.recoverData, which returns null once the bundle is popped.
            navigationBar.Open(true);
            if (topTagBar == null)
            {
                Debug.LogError("topTagBar is null！");
            }
            // activatedNgItemData is cast to OneLevelChannelData to pass IsHome, so the saved
            // selection must be of that type.
            topTagBar.Open(recoverData.toptagData, (recoverData.activatedNgItemData as OneLevelChannelData).IsHome, true);
            panelsManager.RecoverOneLevelPanel(recoverData.oneLevelData, recoverData.oneLevelStype, recoverData.oneLevelEnterCode,recoverData.oneLevelEnterType,recoverData.oneLevelPageNum);
            // A second-level panel is restored only when one was open at exit, which OnExit
            // records as a non-null CurrentLevelTwoData.
            if (recoverData.twoLevelData != null)
            {
                panelsManager.RecoverLevelTwoPanel(recoverData.twoLevelData, recoverData.twoLevelStype, recoverData.twoLevelEnterData, recoverData.twoLevelPageNum);
            }
            // Removing the bundle means a later entry takes the fresh path unless OnExit has
            // stored new state first.
            ContextDefine.page_Home.PopBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA);
        }
        else
        {
            navigationBar.Open();
        }
    }

    

    public override void OnExit(BaseContext context)
    {
        
        // This local hides the recoverData property. The snapshot reads the live navigation bar,
        // tag bar and panel manager, so it must be taken before panelsManager.OnExit below.
        MainViewRecoverData recoverData = new MainViewRecoverData();
        recoverData.navigationData = navigationBar.Data;
        recoverData.activatedNgItemData = navigationBar.nowSelectedItemData;
        recoverData.navigationScrollPos = navigationBar.nowScrollPos;
        recoverData.toptagData = topTagBar.TData;
        recoverData.activatedToptag = topTagBar.SelectedItemData;
        recoverData.oneLevelEnterCode = panelsManager.LevelOneEnterCode;
        recoverData.oneLevelEnterType = panelsManager.LevelOneEnterType;
        recoverData.oneLevelData = panelsManager.CurrentLevelOneData;
        recoverData.oneLevelStype = panelsManager.OneLevelType;
        recoverData.oneLevelPageNum = panelsManager.CurrentOneLevelPageNum;
        recoverData.twoLevelEnterData = panelsManager.LevelTwoEnterData;
        recoverData.twoLevelData = panelsManager.CurrentLevelTwoData;
        recoverData.twoLevelStype = panelsManager.TwoLevelType;
        recoverData.twoLevelPageNum = panelsManager.CurrentTwoLevelPageNum;
        // The bundle is stored on the context passed in. OnEnter reads it from
        // ContextDefine.page_Home under the same key.
        context.AddBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_MAINVIEW_RECOVERDATA, recoverData);

        panelsManager.OnExit();

        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ENABLE_MAINCANVAS_EVENT, EnableLeftAndRightCanvasGroup);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, EnableRightCanvasGroup);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT, BlurLeftAndRightCanvasGroup);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.INIT_PAGESLIDER_EVENT, SetPageSlider);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PAGESLIDER_Left_EVENT, PageSliderLeftClick);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.PAGESLIDER_RIGHT_EVENT, PageSliderRightClick);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.OPEN_COMPILCATION_PANEL, OpenCompilcationPanel);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.REFRESH_LEVELONEANDTWOPANELS, RefreshLevelOneAndTwoPanels);

        // Called directly after unsubscribing. With false it dims the navigation bar and right
        // view to 0.1 without changing their stored alpha, and makes the parent CanvasGroup
        // transparent to input at alpha 0.1.
        EnableLeftAndRightCanvasGroup(false);
        base.OnExit(context);
    }

    /// <summary>
    /// Hides the navigation bar, the panel container, the exit button and the page slider, and
    /// shows the return button. OnResume reverses this, except that it calls
    /// RecoverPanelsPageSlider instead of reactivating pageSlider itself.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        navigationBar.gameObject.SetActive(false);
        panelsManager.transform.parent.gameObject.SetActive(false);
        panelsManager.OnPause();
        exitBtn.SetActive(false);
        pageSlider.gameObject.SetActive(false);
        returnBtn.SetActive(true);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        navigationBar.gameObject.SetActive(true);
        exitBtn.SetActive(true);
        returnBtn.SetActive(false);
        panelsManager.transform.parent.gameObject.SetActive(true);
        panelsManager.RecoverPanelsPageSlider();
        panelsManager.OnResume();
    }

    /// <summary>
    /// The payload must be a boxed bool, or the cast throws. With false, both side areas go to
    /// alpha 0.1 as a temporary value and stop taking input. With true, each returns to its stored
    /// CanvasAlpha. A CanvasGroup is added to the parent if it has none.
    /// </summary>
    private void EnableLeftAndRightCanvasGroup(object ob)
    {
        bool isActivate = (bool)ob;

        // Passing true as isTempory keeps NavigationBar's stored canvasAlpha unchanged, so a later
        // true call can read CanvasAlpha and restore it.
        navigationBar.SetCanvasGroupAlpha(!isActivate ? 0.1f : navigationBar.CanvasAlpha, true);
        navigationBar.SetCanvasGroupInterable(isActivate);
        HomePageRightView hpr = pageRightView.GetComponentInChildren<HomePageRightView>(true);
        hpr.SetCanvasGroupAlpha(!isActivate ? 0.1f : hpr.CanvasAlpha, true);
        hpr.SetCanvasGroupInterable(isActivate);

        CanvasGroup c = transform.parent.GetComponent<CanvasGroup>();
        if (c == null)
        {
            c = transform.parent.gameObject.AddComponent<CanvasGroup>();
        }
        c.interactable = isActivate;
        c.blocksRaycasts = isActivate;
        c.alpha = !isActivate ? 0.1f : 1;
    }

    /// <summary>
    /// Unlike the dimming handler, this stores 0 or 1 as the right view's baseline alpha (isTempory
    /// false).
    /// </summary>
    private void EnableRightCanvasGroup(object ob)
    {
        bool isActivate = (bool)ob;

        pageRightView.GetComponentInChildren<HomePageRightView>(true).SetCanvasGroupAlpha(!isActivate ? 0 : 1, false);
        pageRightView.GetComponentInChildren<HomePageRightView>(true).SetCanvasGroupInterable(isActivate);
    }

    /// <summary>
    /// With true, both areas get alpha 0.4 and scale 0.9, stored as baselines.
    /// NavigationBar.OnPointerExit returns to those stored values, so a blurred bar stays blurred
    /// after the pointer leaves.
    /// </summary>
    private void BlurLeftAndRightCanvasGroup(object ob)
    {
        bool isActivate = (bool)ob;

        navigationBar.SetCanvasGroupAlpha(!isActivate ? 1 : 0.4f, false);
        navigationBar.SetLocalScale(!isActivate ? 1f : 0.9f, false);
        pageRightView.GetComponentInChildren<HomePageRightView>(true).SetCanvasGroupAlpha(!isActivate ? 1 : 0.4f, false);
        pageRightView.GetComponentInChildren<HomePageRightView>(true).SetLocalScale(!isActivate ? 1 : 0.9f, false);
    }

    public void HideTitleAndTopTagBar(bool isHide)
    {
        topTagBar.gameObject.SetActive(!isHide);
        viewTitle.gameObject.SetActive(!isHide);
        //搜索按钮
        m_SearchBtn.gameObject.SetActive(!isHide);
    }

    /// <summary>
    /// Payload for OPEN_COMPILCATION_PANEL. OpenCompilcationPanel unboxes it directly, so the
    /// notification must carry this struct.
    /// </summary>
    public struct OpenPanelArgs
    {
        public ShopWindowType windowType;
        public string linkCode;

        public OpenPanelArgs(ShopWindowType s, string code)
        {
            windowType = s;
            linkCode = code;
        }
    }

    /// <summary>
    /// The payload is read with an as-cast to PageSliderInitData. When maxPageNum exceeds 1 the
    /// slider is configured; otherwise only its visibility changes. With isQuiet set, visibility is
    /// left alone in both cases.
    /// </summary>
    private void SetPageSlider(object ob)
    {
        PageSliderInitData initData = ob as PageSliderInitData;
        if (initData.maxPageNum > 1)
        {
            if (!initData.isQuiet)
            {
                pageSlider.gameObject.SetActive(true);
            }
            // maxPageNum is set before CurretnValue because the current-page setter compares
            // against maxNum. For example, max 3 then current 3 disables the right button, but the
            // reverse order would compare 3 with the old maximum.
            pageSlider.maxPageNum = initData.maxPageNum;
            pageSlider.CurretnValue = initData.currentNum;
            pageSlider.onChangePageNumEvent = initData.openPageEvent;
        }
        else
        {
            if (!initData.isQuiet)
            {
                pageSlider.gameObject.SetActive(false);
            }
        }
    }

    private void PageSliderLeftClick(object o)
    {
        // Forwarded only while the slider is active and enabled, so page events do nothing while
        // it is hidden, such as after OnPause.
        if (pageSlider.isActiveAndEnabled)
        {
            pageSlider.OnClickLeftBtn();
        }
    }

    private void PageSliderRightClick(object o)
    {
        if (pageSlider.isActiveAndEnabled)
        {
            pageSlider.OnClickRightBtn();
        }
    }

    private void OpenCompilcationPanel(object o)
    {
        OpenPanelArgs args = (OpenPanelArgs)o;
        // Builds the second-level panel data from the notification's window type and link code.
        var data = new ShopWindowData();
        data.stype = args.windowType;
        data.linkArrangeValue = args.linkCode;

        panelsManager.OpenLevel2Panel(data, 1, false);
    }

    private void RefreshLevelOneAndTwoPanels(object o)
    {
        panelsManager.RefreshPanels();
    }

    public void OnClickReturnBtn()
    {
        // When this view's context is on top, the return button steps back inside the panels;
        // otherwise it posts GLOBAL_ONBACK with a null payload.
        if (ContextManager.Instance.ActiveContext == mContext)
        {
            panelsManager.OnReturnBack();
        }
        else
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.GLOBAL_ONBACK, null);
        }
    }

    public void OnClickExitBtn()
    {
        Application.Quit();
    }
}
