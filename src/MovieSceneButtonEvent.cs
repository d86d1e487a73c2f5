/*
 * Drives one item of the cinema scene picker. It shows the scene's name, icon and size, tracks
 * whether the scene's bundle still has to be downloaded, and either downloads it or selects the
 * scene when clicked. InitData fills the item from SceneData and maps its name to a SpaceMode.
 * UpdateTag then checks the bundle cache to set mDownState, and HandleDownLoadState turns that
 * state into the LoadStart, Loading or LoadFinished display. Loading starts the DownLoad
 * coroutine, which reports progress through UpdatePercent and marks the item finished when the
 * load completes. Hovering raises the item above its siblings and pauses the parent grid layout
 * until the pointer leaves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RallaLia;
using RallaLia.ResourceManage;
using System.Collections;
using RallaLia.AssetBundles;

/// <summary>
/// 电影选择界面单个Item
/// </summary>
public class MovieSceneButtonEvent : MonoBehaviour, IPointerClickHandler, IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler
{
    public SpaceMode space;
    public String resourceName;
    string text;
    HierarchyProperty script;
    public Text TxtSceneName;
    /// <summary>
    /// Maps resource codes to scene resources; an item whose resourceName is not a key here is
    /// treated as already downloaded and enters directly on click.
    /// </summary>
    private Dictionary<string, NormalResource> DicNameScene = new Dictionary<string, NormalResource>();
    /// <summary>
    /// Maps SceneData names to SpaceMode; InitData gives SM_HOME to any name not listed here.
    /// </summary>
    private Dictionary<string, SpaceMode> mScenemap = new Dictionary<string, SpaceMode>();
    // 展示item
     GameObject ItemRoot;
    /// <summary>
    /// Total download size, estimated from the first nonzero progress report; 0 means it is not
    /// known yet.
    /// </summary>
    ulong DownLoadSize = 0;
    public string UrlPic;
    DownState mDownState;
    public GameObject CurrentUse;

    SceneData mSceneData;

    /// <summary>
    /// Sibling index saved on pointer enter so the item can return to its grid slot; it stays -1
    /// until the first hover.
    /// </summary>
    int primitiveIndex = -1;

    public GameObject LoadImageRoot;//下载显示图片根节点
    public Image LoadImagePercent;//白色（实际显示百分比的图片）
    public Image LoadImageStop;

    public GameObject LoadTextRoot;//下载显示文本根节点
    public Text TxtLoadSize;//大小
    public Text TxtLoadPercent;//百分比
    public Text TxtLoadState;//下载状态

    public WebImage mPicImage;
    public RawImage mRawImage;

    public GameObject shadowGame;

    bool mDownTaskRunning = false;

    void InitNameScene()
    {

        DicNameScene.Add("Home", AutoResourceDefine.HomeTheaterScene);
        DicNameScene.Add("Outside", AutoResourceDefine.CarTheaterScene);
        DicNameScene.Add("SwimmingPool", AutoResourceDefine.SwimmingPoolCinema);
        DicNameScene.Add("Gallery", AutoResourceDefine.GalleryCinema);
        DicNameScene.Add("SubWay", AutoResourceDefine.SubWeyCinema);
        DicNameScene.Add("Church", AutoResourceDefine.ChurchCinema);

    }

    void InitSpaceModeScene()
    {
        mScenemap.Add("IMax影院", SpaceMode.SM_IMAX);
        mScenemap.Add("户外影院", SpaceMode.SM_OUTDOOR);
        mScenemap.Add("家庭影院", SpaceMode.SM_HOME);
        mScenemap.Add("教堂影院", SpaceMode.SM_CHURCH);
        mScenemap.Add("泳池影院", SpaceMode.SM_SWIMMINGPOOL);
        mScenemap.Add("画廊影院", SpaceMode.SM_GALLEY);
        mScenemap.Add("地铁影院", SpaceMode.SM_SUBWAY);
    }

    public void InitData(SceneData sceneData)
    {
        mSceneData = sceneData;
        TxtSceneName.text = sceneData.name;
        TxtLoadSize.text = sceneData.resourceSize + "M";
        if (mScenemap.ContainsKey(sceneData.name))
        {
            space = mScenemap[sceneData.name];
        }
        else
        {
            space = SpaceMode.SM_HOME;
        }
        LoadImageRoot.SetActive(true);
        LoadTextRoot.SetActive(true);
        mPicImage.ImageUrl = sceneData.sceneIconUrl;
        UrlPic = sceneData.sceneIconUrl;
        resourceName = sceneData.resourceCode;
        DownLoadSize = 0;
        // UpdateText has to run after space is assigned, because it compares space with the
        // current play setting to decide whether to show the in-use marker.
        UpdateText();
        UpdateTag();
    }

    void UpdateTag()
    {
        if (mSceneData != null)
        {
            // The item counts as finished unless its resource is known, not in the bundle cache
            // and not IMAX; only in that case does its name include the size and the item wait for
            // a download click.
            mDownState = DownState.DownFinished;
            if (DicNameScene.ContainsKey(resourceName))
            {
                NormalResource nor = DicNameScene[resourceName];
                if (!AssetBundleManager.IsCached(nor.Path)
                        && space != SpaceMode.SM_IMAX)
                {
                    mDownState = DownState.DownStart;
                    TxtSceneName.text = mSceneData.name + "(" + mSceneData.resourceSize + "M)";
                }
                else
                {
                    TxtSceneName.text = mSceneData.name;
                    mDownState = DownState.DownFinished;
                }
            }
            HandleDownLoadState();
        }     
    }

    void Awake()
    {
        // Awake needs a direct child named ItemRoot; that overlay stays hidden until a hover or an
        // active download shows it.
        ItemRoot = transform.FindChild("ItemRoot").gameObject;
        InitSpaceModeScene();
        mRawImage = gameObject.GetComponent<RawImage>();
        script = this.GetComponent<HierarchyProperty>();
        InitNameScene();
        ItemRoot.SetActive(false);
    }

    void OnEnable()
    {
        // A download in progress keeps its overlay visible and skips the cache check; Loading will
        // not start a second coroutine because mDownTaskRunning is still set.
        if (mDownState == DownState.Downing)
        {
            ItemRoot.SetActive(true);
			HandleDownLoadState();
            return;
        }else{
            ItemRoot.SetActive(false);
        }
        if (space != SpaceMode.SM_IMAX)
        {
            if (!string.IsNullOrEmpty(UrlPic))
            {
							mPicImage.ImageUrl = UrlPic;
            }
        }
        UpdateText();
        UpdateTag();
        // Once the item has been hovered, enabling it again puts it back in its saved slot and
        // re-enables the parent grid layout.
        if(primitiveIndex!=-1)
        {
            transform.SetSiblingIndex(primitiveIndex);
           SetParentLayoutGroup(true);
        }
    }
    public void UpdateText()
    {
        // The marker shows only on the item whose space matches the current play mode; an item
        // with empty name text is left untouched.
        if (!string.IsNullOrEmpty(TxtSceneName.text))
        {
            if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentSpaceMode == space)
            {
                CurrentUse.SetActive(true);
            }
            else
            {
                CurrentUse.SetActive(false);
            }
            transform.localScale = Vector3.one;
        }
    }

    //加载完毕
    public void LoadFinished()
    {
        if (null != LoadImageRoot)
        {
            LoadImageRoot.SetActive(false);
            LoadTextRoot.SetActive(false);
            shadowGame.SetActive(false);
        }
    }

    //开始加载
    public void LoadStart()
    {
        if (null != LoadImageRoot)
        {
            LoadImageRoot.SetActive(true);
            LoadTextRoot.SetActive(true);
            LoadImageStop.color = new Color(1, 1, 1, 1);
            LoadImagePercent.gameObject.SetActive(false); ;
            TxtLoadPercent.gameObject.SetActive(false);
            shadowGame.SetActive(true);
            TxtLoadState.text = "下载";
            DownLoadSize = 0;
            LoadTextRoot.SetActive(false);
        }
    }

    //正在加载
    public void Loading()
    {
        if (null != LoadImageRoot)
        {
            LoadImageRoot.SetActive(true);
            LoadTextRoot.SetActive(true);
            LoadImageStop.color = new Color(110f / 255, 210f / 255, 226f / 255);
            LoadImagePercent.gameObject.SetActive(true);
            TxtLoadPercent.gameObject.SetActive(true);
            shadowGame.SetActive(true);
            TxtLoadState.text = "下载中...";
            // Starts the download coroutine only when none is running for this item yet.
            if (!mDownTaskRunning)
            {
                mDownTaskRunning = true;
                new Task(DownLoad(), false, true);
            }
            Debug.LogWarning("xiazai");
            LoadTextRoot.SetActive(false);
        }
    }

    //刷新下载百分比
    public void FreshDowLoadPer(float per)
    {
        // Rounding to two decimals keeps the text at whole percents: for example, 0.504 becomes
        // 0.5, which shows as 50% with the fill at half.
        per = (float)(Math.Round(per, 2));
        TxtLoadPercent.text = (per * 100) + "%";
        LoadImagePercent.fillAmount = per;
    }

    //处理下载状态
    public void HandleDownLoadState()
    {
        UnityEngine.Debug.Log("mDownState==" + mDownState);
        switch (mDownState)
        {
            case DownState.DownStart:
                LoadStart();
                break;
            case DownState.Downing:
                Loading();
                break;
            case DownState.DownFinished:
                LoadFinished();
                break;
        }
    }

    public void ClickEnter()
    {
        // Posts the mode switch and closes the page, stores the mode under the SpaceMode
        // preference key, then refreshes each item in this object's HierarchyProperty listData so
        // the in-use marker moves here.
        MovieSceneSelectionPage._instance.SelectScene(this.space);
        PlayerPrefs.SetInt("SpaceMode", (int)space);
        List<HierarchyProperty> list = script.listData;
        for (int i = 0; i < list.Count; ++i)
        {
            list[i].GetComponent<MovieSceneButtonEvent>().UpdateText();
        }
        mDownState = DownState.DownFinished;
    }

    public void OnPointerClick(PointerEventData data)
    {
        // IMAX enters at once. Other scenes enter only when their bundle is cached or their
        // resource is unknown. Otherwise, a click in DownStart begins the download, and clicks in
        // any other state do nothing.
        if (space == SpaceMode.SM_IMAX)
        {
            ClickEnter();
        }
        else
        {
            NormalResource nor = null;
            if (DicNameScene.ContainsKey(resourceName))
            {
                nor = DicNameScene[resourceName];
            }
            if (nor != null && !AssetBundleManager.IsCached(nor.Path))
            {
                switch (mDownState)
                {
                    case DownState.DownStart:
                        mDownState = DownState.Downing;
                        HandleDownLoadState();
                        break;
                }
            }
            else
            {
                ClickEnter();
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        mRawImage.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
    }

    public void OnPointerEnter(PointerEventData data)
    {         
        // Moving the item to the last sibling draws it above its neighbours; the grid layout is
        // disabled meanwhile so the reorder does not shift its position.
        primitiveIndex = transform.GetSiblingIndex(); ;

        Debug.LogError("ddd  "+primitiveIndex);
        transform.SetAsLastSibling();
        SetParentLayoutGroup(false);
        transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        mRawImage.color = new Color(1, 1, 1);
        ItemRoot.SetActive(true);
    }
    
    void SetParentLayoutGroup(bool isEnable)
    {
        LayoutGroup layoutGroup = this.transform.parent.GetComponent<GridLayoutGroup>();
        if (layoutGroup != null)
        {
            layoutGroup.enabled = isEnable;
        }
    }

    public void OnPointerExit(PointerEventData data)
    {
        // Restores the slot saved on enter and re-enables the grid; the overlay stays up while a
        // download runs.
        transform.SetSiblingIndex(primitiveIndex);
        SetParentLayoutGroup(true);
        mRawImage.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
        transform.localScale = Vector3.one;
        if (mDownState != DownState.Downing)
        {
            ItemRoot.SetActive(false);
        }
    }

    //下载资源AB包
    IEnumerator DownLoad()
    {
        NormalResource nor = null;
        if (DicNameScene.ContainsKey(resourceName))
        {
            nor = DicNameScene[resourceName];
        }
        if (nor != null)
        {
            // Waits for the resource manager's asynchronous load, which reports progress through
            // UpdatePercent; an unknown resource goes straight to finished.
            yield return Singleton<VRResourceManager>.Instance.LoadAsync(nor, UpdatePercent);
        }
        mDownTaskRunning = false;
        mDownState = DownState.DownFinished;
        HandleDownLoadState();
        DownLoadSize = 0;
    }

    //更新下载百分比
    public float UpdatePercent(float per, ulong size)
    {
        FreshDowLoadPer(per);
        if (per != 0 && DownLoadSize == 0)
        {
            // Estimates the full size from the first nonzero report: a size of 5,000,000 at per
            // 0.25 gives 20,000,000, and later reports keep that value until DownLoad resets it.
            DownLoadSize = (ulong)(size / per);
            UnityEngine.Debug.LogError("per = " + per + " size=" + size);
        }
        return 0f;
    }
}
