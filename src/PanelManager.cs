/*
 * Keeps a two-level panel stack under this transform: one level-one list panel, plus at most one
 * level-two panel drawn over it. Each panel is instantiated from a loaded prefab and destroyed
 * when replaced. OpenOneLevelPanel and OpenLevel2Panel fetch data through ShopWindowModel
 * callbacks, pick the panel type from the returned data or layout, then call
 * InitData(...).Open(...). Opening a level-two panel dims level one, hides the title bar, posts a
 * blur notification and takes the global back action; closing reverses these. latestPageCode, the
 * enter properties and the Recover/Refresh methods let the current pages be rebuilt with
 * justRefresh set, which skips the panel switching at level one and the chrome changes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;
using Action = System.Action;
using CustomEvent;
using UnityEngine.EventSystems;

public class PanelManager : MonoBehaviour, ISlideHandler
{
    public enum LevelOnePanelType
    {
        None,
        RecommendPanel,
        TVListPanel,
        MovieListPanel,
        OnePicPanel,
    }

    /// <summary>
    /// None means no level-two panel; ActiveLevel2Panel(None) restores the chrome and destroys the
    /// current level-two panel without building another.
    /// </summary>
    public enum LevelTwoPanelType
    {
        None,
        CompilationPanel,
        FilmDetailPanel,
        LiveDetailPanel,
        TVDetailPanel, //电视剧详情
        MovieListPanel
    }

    public MainView mainView;

    /// <summary>
    /// Returns the code of the most recent OpenOneLevelPanel call, set before its fetch finishes,
    /// so it can name a page whose data has not arrived yet.
    /// </summary>
    public string LevelOneEnterCode {
        get
        {
            return latestPageCode;
        }
    }
    /// <summary>
    /// Set by OpenOneLevelPanel and replayed by RefreshPanels together with LevelOneEnterCode to
    /// refetch the same level-one page.
    /// </summary>
    public ShopWindowType LevelOneEnterType { get; set; }
    /// <summary>
    /// Set by OpenLevel2Panel before its fetch. It is cleared when a level-one Arrange fetch
    /// returns BrandZoneData, so a later RefreshPanels passes null and OpenLevel2Panel returns at
    /// once.
    /// </summary>
    public ShopWindowData LevelTwoEnterData { get; set; }

    public LevelOnePanelType OneLevelType
    {
        get { return currentLevelOnePanelType; }
    }

    public LevelTwoPanelType TwoLevelType
    {
        get { return currentLevelTwoPanelType; }
    }

    /// <summary>
    /// Falls back to 1 when no level-one panel exists, matching the default pageNum of the open
    /// methods.
    /// </summary>
    public int CurrentOneLevelPageNum
    {
        get
        {
            return currentLevelOnePanel != null ? currentLevelOnePanel.CurrentPageNum : 1;
        }
    }

    public int CurrentTwoLevelPageNum
    {
        get
        {
            return currentLevelTwoPanel != null ? currentLevelTwoPanel.CurrentPageNum : 1;
        }
    }

    public WData CurrentLevelOneData
    {
        get
        {
            return currentLevelOnePanel != null ? currentLevelOnePanel.Data : null;
        }
    }

    public WData CurrentLevelTwoData
    {
        get
        {
            return currentLevelTwoPanel!=null?currentLevelTwoPanel.Data:null;
        }
    }

    /// <summary>
    /// Each fetch callback compares its own pageCode with this field and drops its result if a
    /// newer page was requested meanwhile. Example: open "A", then "B" before A answers; A's
    /// callback sees "B" here and returns without touching the panels.
    /// </summary>
    private string latestPageCode = "";
    /// <summary>
    /// Level one is typed as ListDataBasePanel because CurrentPageNum and RecoverPageSlider are
    /// called on it; level two only needs BasePanel.
    /// </summary>
    private ListDataBasePanel currentLevelOnePanel;
    private BasePanel currentLevelTwoPanel;
    private LevelOnePanelType currentLevelOnePanelType = LevelOnePanelType.None;
    private LevelTwoPanelType currentLevelTwoPanelType = LevelTwoPanelType.None;
    /// <summary>
    /// Active the level one panel.
    /// 激活一级页面
    /// </summary>
    private void ActiveOneLevelPanel(LevelOnePanelType type)
    {
        // Restores full opacity first, which undoes any dimming left by a level-two panel. A
        // different type destroys the old panel and builds a new one; the same type just re-shows
        // the existing panel.
        TranslucentOneLevelPanel(false);

        if (currentLevelOnePanelType != type)
        {
            if (currentLevelOnePanel != null)
            {
                // DestroyImmediate removes the old panel within this call, so the old and new
                // level-one panels never exist side by side. The field still holds the destroyed
                // component, which Unity's overloaded null comparison then reports as null.
                DestroyImmediate(currentLevelOnePanel.gameObject);
            }

            GameObject newPanel = null;
            switch (type)
            {
                case LevelOnePanelType.RecommendPanel:
                    // Passing false keeps the prefab's local position and scale relative to this
                    // manager instead of its world placement.
                    newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.RecommendPanel), transform, false);
                    break;

                case LevelOnePanelType.MovieListPanel:
                    newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.MovieListPanel), transform, false);
                    break;

                case LevelOnePanelType.TVListPanel:
                    newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.TVListPanel), transform, false);
                    break;

                case LevelOnePanelType.OnePicPanel:
                    newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.OnePicPanel), transform, false);
                    break;
            }

            if (newPanel != null)
            {
                currentLevelOnePanel = newPanel.GetComponent<ListDataBasePanel>();
                currentLevelOnePanel.gameObject.SetActive(true);
            }
        }
        else
        {
            currentLevelOnePanel.gameObject.SetActive(true);
        }
        // The type is recorded even when no prefab matched, so a repeated call with the same type
        // takes the reuse branch.
        currentLevelOnePanelType = type;
    }

    /// <summary>
    /// Translucent the one level panel.
    /// 淡化一级页面
    /// </summary>
    /// <param name="isTranslucent">If set to <c>true</c> is translucent.</param>
    private void TranslucentOneLevelPanel(bool isTranslucent)
    {
        if (currentLevelOnePanel != null)
        {
            // 0.3 leaves the list visible but faded behind a level-two panel; the level-one prefab
            // root must carry a CanvasGroup.
            currentLevelOnePanel.GetComponent<CanvasGroup>().alpha = isTranslucent ? 0.3f : 1;
        }
    }

    /// <summary>
    /// Same as TranslucentOneLevelPanel but with 0.01 alpha, leaving level one almost invisible;
    /// ActiveLevel2Panel uses it only for compilation panels.
    /// </summary>
    void FullTranslucentOneLevelPanel(bool isTranslucent)
    {
        if (currentLevelOnePanel != null)
        {
            currentLevelOnePanel.GetComponent<CanvasGroup>().alpha = isTranslucent ? 0.01f : 1;
        }
    }

    /// <summary>
    /// Opens the one level panel.
    /// 打开一级界面
    /// </summary>
    /// <param name="pageCode">Page code.</param>
    public void OpenOneLevelPanel(string pageCode, ShopWindowType sType, int pageNum = 1, bool justRefresh = false)
    {
        GlobalUI.HideInitLoading();
        // The stamp lets HideWaiting close only this request's waiting indicator when its own
        // callback runs.
        int stamp = GlobalUI.ShowWaiting();

        // Both values are stored before the request so callbacks and RefreshPanels see the newest
        // page at once.
        latestPageCode = pageCode;
        LevelOneEnterType = sType;
        // For Arrange, BrandZoneData is shown as a level-two compilation panel over the current
        // level one; any other result replaces level one with a movie list.
        if (sType == ShopWindowType.Arrange)
        {
            ShopWindowModel.Instance.GetArrangeDetail(pageCode, (d) =>
            {

                if (pageCode != latestPageCode) return;
                GlobalUI.HideWaiting(stamp);
                if (d.GetType() == typeof(BrandZoneData))
                {
                    LevelTwoEnterData = null;

                    // A compilation panel fades level one to 0.01 alpha, so the brand zone
                    // effectively covers the list behind it.
                    ActiveLevel2Panel(LevelTwoPanelType.CompilationPanel, justRefresh);
                    currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);
                }
                else
                {
                    // On a refresh the right panel is already showing, so the close and switch are
                    // skipped and only the existing level-one panel receives the fresh data.
                    if (!justRefresh)
                    {
                        if (currentLevelTwoPanel != null)
                        {
                            CloseLevel2Panel();
                        }
                        ActiveOneLevelPanel(LevelOnePanelType.MovieListPanel);
                    }
                    currentLevelOnePanel.InitData(d).Open(pageNum, justRefresh);
                }
            });
        }
        else if (sType == ShopWindowType.ShowList)
        {
            // ShowList data is always shown in the movie list layout at level one.
            ShopWindowModel.Instance.GetShowList(pageCode, 100, 0, 0, (d) =>
            {
                if (pageCode != latestPageCode) return;
                GlobalUI.HideWaiting(stamp);
                if (!justRefresh)
                {
                    if (currentLevelTwoPanel != null)
                    {
                        CloseLevel2Panel();
                    }
                    ActiveOneLevelPanel(LevelOnePanelType.MovieListPanel);
                }
                currentLevelOnePanel.InitData(d).Open(pageNum, justRefresh);
            });
        }
        else
        {
            // The callback's layout value picks the level-one panel: SPFPC gives a movie list,
            // OnePic the single-picture panel, TV the TV list and TwoPlusTwo the recommend panel.
            // Other values keep whatever level-one panel is already there.
            ShopWindowModel.Instance.GetShopWindowList(pageCode, (sd, stype) =>
            {
                if (pageCode != latestPageCode) return;
                GlobalUI.HideWaiting(stamp);
                if (!justRefresh)
                {
                    if (currentLevelTwoPanel != null)
                    {
                        CloseLevel2Panel();
                    }
                    switch (stype)
                    {
                        case Typesetting.SPFPC:
                            ActiveOneLevelPanel(LevelOnePanelType.MovieListPanel);
                            break;

                        case Typesetting.OnePic:
                            ActiveOneLevelPanel(LevelOnePanelType.OnePicPanel);
                            break;

                        case Typesetting.TV:
                            ActiveOneLevelPanel(LevelOnePanelType.TVListPanel);
                            break;

                        case Typesetting.TwoPlusTwo:
                            ActiveOneLevelPanel(LevelOnePanelType.RecommendPanel);
                            break;
                    }
                }
                currentLevelOnePanel.InitData(sd).Open(pageNum, justRefresh);
            }, 0, 6);
        }
    }

    /// <summary>
    /// Recovers the one level panel.
    /// 激活并恢复一级页面
    /// </summary>
    public void RecoverOneLevelPanel(WData wd, LevelOnePanelType stype, string enterCode, ShopWindowType enterType, int pageNum)
    {
        // Shows the saved data at once, with no network wait, then calls OpenOneLevelPanel with
        // justRefresh so the same panel is refilled when fresh data arrives. ActiveOneLevelPanel
        // must run first so InitData reaches the restored panel rather than an old one.
        GlobalUI.HideInitLoading();
        mainView.pageSlider.gameObject.SetActive(false);
        if (currentLevelTwoPanel != null)
        {
            CloseLevel2Panel();
        }
        ActiveOneLevelPanel(stype);
        currentLevelOnePanel.InitData(wd).Open(pageNum);
        OpenOneLevelPanel(enterCode, enterType, pageNum, true);
    }

    /// <summary>
    /// Actives the level two panel.
    /// </summary>
    /// <param name="justRefresh">If set to <c>true</c> just refresh.</param>
    private void ActiveLevel2Panel(LevelTwoPanelType type, bool justRefresh = false)
    {
        // For a real panel type the back handler, blur and title-bar hiding are applied only on a
        // first open; None reverses all of them unconditionally.
        if (type != LevelTwoPanelType.None)
        {
            if (!justRefresh)
            {
                EnableLevelTwoPanelGlobalOnBack();
                NotificationCenter.GetInstance().PostNotification(NotificationDefine.BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT, true);
                mainView.HideTitleAndTopTagBar(true);
            }

            // Dimming runs even on refresh, because ActiveOneLevelPanel elsewhere may have
            // restored full opacity.
            TranslucentOneLevelPanel(true);
     
            if (type == LevelTwoPanelType.CompilationPanel)
            {
                FullTranslucentOneLevelPanel(true);
            }
        }
        else
        {
            DisableLevelTwoPanelGlobalOnBack();
            TranslucentOneLevelPanel(false);
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT, false);
            mainView.HideTitleAndTopTagBar(false);
        }

        // Unlike level one, level two is always destroyed and rebuilt, even when the type is
        // unchanged, so every refresh creates a fresh panel.
        currentLevelTwoPanelType = type;
        if (currentLevelTwoPanel != null)
        {
            DestroyImmediate(currentLevelTwoPanel.gameObject);
        }

        GameObject newPanel = null;
        switch (type)
        {
            case LevelTwoPanelType.CompilationPanel:
                newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.CompilationPanel), transform, false);
                break;

            case LevelTwoPanelType.FilmDetailPanel:
                newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.FilmDetailPanel), transform, false);
                break;

            case LevelTwoPanelType.LiveDetailPanel:
                // LiveDetailPanel is built from the VideoDetailPanel prefab.
                newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.VideoDetailPanel), transform, false);
                break;

            case LevelTwoPanelType.TVDetailPanel:
                newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.TVDetailPanel), transform, false);
                break;

            case LevelTwoPanelType.MovieListPanel:
                // Level two reuses the same movie list prefab as level one, only typed here as
                // BasePanel.
                newPanel = Instantiate((GameObject)Singleton<VRResourceManager>.Instance.Load(AutoResourceDefine.MovieListPanel), transform, false);
                break;
        }

        if (newPanel != null)
        {
            currentLevelTwoPanel = newPanel.GetComponent<BasePanel>();
            currentLevelTwoPanel.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Enables the level two panel global on back.
    /// 响应二级面板的返回响应
    /// </summary>
    private void EnableLevelTwoPanelGlobalOnBack()
    {
        // OnCustomBack holds one handler; assigning replaces any earlier one, and the disable
        // method sets it to null whoever set it.
        ContextManager.Instance.OnCustomBack = GlobalOnBackToCloseLevel2Panel;
    }

    private void DisableLevelTwoPanelGlobalOnBack()
    {
        ContextManager.Instance.OnCustomBack = null;
    }

    private void GlobalOnBackToCloseLevel2Panel()
    {

        // Goes through OnReturnBack, so the back action closes level two only while the home
        // context is active.
        OnReturnBack();
    }

    /// <summary>
    /// Closes the level two panel.
    /// 关闭二级面板
    /// </summary>
    public void CloseLevel2Panel()
    {
        // Safe to call with no level-two panel open: ActiveLevel2Panel(None) then only restores
        // the buttons, opacity, blur and title bar.
        mainView.exitBtn.SetActive(true);
        mainView.returnBtn.SetActive(false);
        ActiveLevel2Panel(LevelTwoPanelType.None);

        if (currentLevelOnePanel != null)
        {
            currentLevelOnePanel.RecoverPageSlider();
        }
    }

    /// <summary>
    /// Recovers the panels page slider.
    /// 恢复一二级面板的翻页器
    /// </summary>
    public void RecoverPanelsPageSlider()
    {
        // A compilation panel has its own page slider; the cast relies on that prefab carrying a
        // CompilationPanel component. Other level-two types fall back to level one's slider.
        if (currentLevelTwoPanelType == LevelTwoPanelType.CompilationPanel)
        {
            (currentLevelTwoPanel as CompilationPanel).RecoverPageSlider();
        }
        else if (currentLevelOnePanel != null)
        {
            currentLevelOnePanel.RecoverPageSlider();
        }
    }

    /// <summary>
    /// Opens the level two panel.
    /// </summary>
    /// <param name="justRefresh">If set to <c>true</c> just refresh.</param>
    public void OpenLevel2Panel(ShopWindowData data, int pageNum = 1, bool justRefresh = false)
    {
        // A brand zone has no entry data; it is refetched with the first level.
        if (data == null) return;
        // On a first open, the exit button is swapped for return and the page slider is hidden
        // until the detail panel shows its own.
        if (!justRefresh)
        {
            mainView.exitBtn.SetActive(false);
            mainView.returnBtn.SetActive(true);
            mainView.pageSlider.gameObject.SetActive(false);
        }
        LevelTwoEnterData = data;

        // Each case takes its own waiting stamp and hides it in its callback; the one-level cases
        // below manage their waiting indicator inside OpenOneLevelPanel.
        int st = 0;
        switch (data.stype)
        {
            case ShopWindowType.Film:
                st = GlobalUI.ShowWaiting();
                ShopWindowModel.Instance.GetFilmDetail(data.GetLinkCode(), (d) =>
                {
                    GlobalUI.HideWaiting(st);
                    // The container code, container stype and arrange link value are copied from
                    // the entry onto the detail data. A ProgramType of "vr" then picks the live
                    // detail panel; any other value picks the film detail panel.
                    var dd = d as FilmDetailData;
                    dd.ContainerCode = data.ContainerCode;
                    dd.ContainerStype = data.ContainerStype;
                    dd.linkValueInContainer = data.linkArrangeValue;
                    if (dd.ProgramType == "vr")
                    {
                        ActiveLevel2Panel(LevelTwoPanelType.LiveDetailPanel, justRefresh);
                        currentLevelTwoPanel.InitData(dd).Open(pageNum, justRefresh);
                    }
                    else
                    {
                        ActiveLevel2Panel(LevelTwoPanelType.FilmDetailPanel, justRefresh);
                        currentLevelTwoPanel.InitData(dd).Open(pageNum, justRefresh);
                    }
                });
                break;

            case ShopWindowType.Teleplay:
                st = GlobalUI.ShowWaiting();
                ShopWindowModel.Instance.GetTVPlayDetail(data.GetLinkCode(), (d) =>
                {
                    GlobalUI.HideWaiting(st);
                    ActiveLevel2Panel(LevelTwoPanelType.TVDetailPanel, justRefresh);
                    currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);
                });
                break;

            case ShopWindowType.Arrange:
                st = GlobalUI.ShowWaiting();
                ShopWindowModel.Instance.GetArrangeDetail(data.GetLinkCode(), (d) =>
                {
                    GlobalUI.HideWaiting(st);
                    if(d is BrandZoneData)
                    {
                        ActiveLevel2Panel(LevelTwoPanelType.CompilationPanel, justRefresh);
                        currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);
                    }
                    else
                    {
                        ActiveLevel2Panel(LevelTwoPanelType.MovieListPanel, justRefresh);
                        currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);
                    }
                });
                break;

            case ShopWindowType.ContentPackage:
            case ShopWindowType.SingleBuyContentPackage:
                st = GlobalUI.ShowWaiting();
                ShopWindowModel.Instance.GetContentPackageDetailWithPayed(data.GetLinkCode(), (d) =>
                {
                    GlobalUI.HideWaiting(st);
                    // A non-null package goes to a compilation panel; null falls to a movie-list
                    // panel that receives the null data through InitData.
                    if (d != null)
                    {

                        ActiveLevel2Panel(LevelTwoPanelType.CompilationPanel, justRefresh);
                        currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);

                    }
                    else
                    {
                        ActiveLevel2Panel(LevelTwoPanelType.MovieListPanel, justRefresh);
                        currentLevelTwoPanel.InitData(d).Open(pageNum, justRefresh);
                    }
                });
                break;

            case ShopWindowType.Recommendpage:
                // A recommend page is opened as a level-one page using data.code rather than
                // GetLinkCode, after closing level two.
                CloseLevel2Panel();
                OpenOneLevelPanel(data.code, ShopWindowType.Recommendpage, pageNum, justRefresh);
                break;

            case ShopWindowType.ShowList:
                // Level two is not closed here; OpenOneLevelPanel closes it in its callback unless
                // justRefresh is set.
                OpenOneLevelPanel(data.GetLinkCode(), ShopWindowType.ShowList, pageNum, justRefresh);
                break;
            case ShopWindowType.BrandZone:
                break;
        }
    }

    /// <summary>
    /// Recovers the level two panel.
    /// </summary>
    public void RecoverLevelTwoPanel(WData wd, LevelTwoPanelType type, ShopWindowData enterData, int pageNum)
    {
        // Rebuilds the saved level-two type with saved data before any fetch, applying the full
        // chrome because justRefresh is false. The refresh call then rebuilds the panel once more
        // when its data arrives.
        mainView.exitBtn.SetActive(false);
        mainView.returnBtn.SetActive(true);
        mainView.pageSlider.gameObject.SetActive(false);
        ActiveLevel2Panel(type);
        currentLevelTwoPanel.InitData(wd).Open(pageNum);
        OpenLevel2Panel(enterData, pageNum, true);
    }



    public void RefreshPanels()
    {
        // With nothing entered yet, only the navigation bar is reopened. Otherwise both levels are
        // refetched at their current page numbers, the level-two one only if a level-two panel
        // exists.
        if (string.IsNullOrEmpty(LevelOneEnterCode) || currentLevelOnePanel == null)
        {
            mainView.navigationBar.Open(false);
        }
        else
        {
            OpenOneLevelPanel(LevelOneEnterCode, LevelOneEnterType, currentLevelOnePanel.CurrentPageNum, true);

            if (currentLevelTwoPanel != null)
            {
                OpenLevel2Panel(LevelTwoEnterData, currentLevelTwoPanel.CurrentPageNum, true);
            }
        }
    }

    /// <summary>
    /// Releases the back handler while another context is in front; OnResume re-takes it.
    /// </summary>
    public void OnPause()
    {
        if (currentLevelTwoPanel != null)
        {
            DisableLevelTwoPanelGlobalOnBack();
        }
    }

    public void OnResume()
    {
        // Restores the return button, back handler and blur, but leaves panel opacity and the
        // title bar as they were.
        if (currentLevelTwoPanel != null)
        {
            mainView.exitBtn.SetActive(false);
            mainView.returnBtn.SetActive(true);
            EnableLevelTwoPanelGlobalOnBack();
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.BLUR_LEFT_AND_RIGHT_USERPANEL_EVENT, true);
        }
    }

    public void OnExit()
    {
        DisableLevelTwoPanelGlobalOnBack();
    }

    public void OnReturnBack()
    {
        // Back closes level two only when the home page is the active context, so back presses
        // handled in other contexts leave these panels alone.
        if (ContextManager.Instance.ActiveContext == ContextDefine.page_Home)
        {
            CloseLevel2Panel();
        }
    }
    

    public void OnSlide(AxisEventData eventData)
    {
        // Left and right axis moves become page-slider notifications with a null payload; other
        // directions are ignored.
        if (eventData.moveDir == MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT, null);
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
        }
    }
}
