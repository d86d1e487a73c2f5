/*
 * Switches a local media screen between two tabs, a cache page and a local media page, using two
 * toggles, and remembers the chosen tab in LocalDataCache.GetInstance.cacheButtonSelect. Each
 * toggle change writes that flag and calls ResetGroup, which brings both toggles, the tab text
 * styles and the page objects in line with it and enters or exits the LocalMediaPage component.
 * The screen lifecycle overrides post ACTIVE_LOCALMEDIA_TOOGLE with true on enter and resume and
 * false on exit and pause, and slide input is passed on as page slider notifications.
 */
using CustomEvent;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using RallaLia.UI;
public class LocalMediaManager : UITransitionView, ISlideHandler
{
    public Toggle Cache, Local;
    /// <summary>
    /// Inside this class LocalMediaPage names this GameObject field; MediaPage holds the
    /// LocalMediaPage component found on it.
    /// </summary>
    public GameObject CacheMediaPage,LocalMediaPage;
    private LocalMediaPage MediaPage;
    public Text LocalText, CacheText;
    // Use this for initialization
    public override void Start()
    {
        MediaPage = LocalMediaPage.GetComponent<LocalMediaPage>();
        Cache.onValueChanged.AddListener(OnCacheButtonValueChange);
        Local.onValueChanged.AddListener(OnLocalButtonValueChange);
        // Brings toggles and pages in line with the saved flag when the screen first starts.
        ResetGroup();
    }

    private void ResetGroup()
    {
        // Pages follow the flag here only when neither is active; otherwise the toggle handlers
        // have already set them.
        if (!CacheMediaPage.activeSelf&&!LocalMediaPage.activeSelf)
        {
            CacheMediaPage.SetActive(LocalDataCache.GetInstance.cacheButtonSelect);
            LocalMediaPage.SetActive(!LocalDataCache.GetInstance.cacheButtonSelect);
        }
        // Setting isOn fires onValueChanged when the value changes, which re-enters the handlers;
        // once both toggles agree with the flag, further calls change nothing.
        Cache.isOn = LocalDataCache.GetInstance.cacheButtonSelect;
        Local.isOn = !LocalDataCache.GetInstance.cacheButtonSelect;
        // The argument is true when the local tab is chosen.
        ChangeText(!LocalDataCache.GetInstance.cacheButtonSelect);
        EnterOrExitLocalMedia();
    }

    public void OnCacheButtonValueChange(bool val)
    {
        CacheMediaPage.SetActive(val);
        LocalDataCache.GetInstance.cacheButtonSelect = val;
        ResetGroup();
        // Set after ResetGroup, so the local page always ends up the opposite of val.
        LocalMediaPage.SetActive(!val);
    }

    public void OnLocalButtonValueChange(bool val)
    {
        CacheMediaPage.SetActive(!val);
        LocalMediaPage.SetActive(val);
        LocalDataCache.GetInstance.cacheButtonSelect = !val;
        ResetGroup();
    }

    public void ChangeText(bool val)
    {
        // Both colors are white: the dimmed text gets 18 at 0.6 alpha and the other 20 at full
        // alpha, so val true dims CacheText and enlarges LocalText.
        var colorBlack = Color.white;
        var colorWhite = Color.white;
        colorWhite.a = 1;
        colorBlack.a = 0.6f;
        Text tgLight, tgDark;
        if (val)
        {
            tgLight = CacheText;
            tgDark = LocalText;
        }
        else
        {
            tgLight = LocalText;
            tgDark = CacheText;
        }
        tgDark.fontSize = 20;
        tgDark.color = colorWhite;
        tgLight.fontSize = 18;
        tgLight.color = colorBlack;
    }

    private void EnterOrExitLocalMedia()
    {
        // The inner page is entered or exited according to the Local toggle, not the flag.
        if (Local.isOn)
        {
            MediaPage.OnEnter();
        }
        else
        {
            MediaPage.OnExit();
        }
    }

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, true);
    }

    public override void OnExit(BaseContext context)
    {
        // Leaving the screen always exits the inner page, whichever tab is on.
        MediaPage.OnExit();
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, false);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, false);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, true);
    }

    void Update()
    {

    }

    public void OnSlide(AxisEventData eventData)
    {
        // Only left and right slides are passed on; other directions are ignored.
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
