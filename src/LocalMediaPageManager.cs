/*
 * Shows local videos one page at a time in two alternating grids, so one grid rolls out while the
 * other rolls in. Awake builds the same number of pooled cells in each grid. It also adds a
 * thumbnail-reload listener, subscribes to list results, and requests the total list and then the
 * first page. SetPageData, the page slider's callback, sets pageIndex, requests that page and
 * decides which grid the next result fills. UpdateItems then fills that grid's cells, records each
 * cell in ItemMapping by video Id, and asks the plugin for thumbnails if any mapped cover file is
 * missing. Lifecycle overrides post the toggle and slider setup notifications.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using CustomEvent;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;
using UnityEngine.EventSystems;

public class LocalMediaPageManager : UITransitionView,ISlideHandler
{
	public int Current_ItemNum = 0;
	private string localpath;

	public GridLayoutGroup ItemViewContent_1;
	public GridLayoutGroup ItemViewContent_2;
	public GameObject localMediaItem_Prefab;
	public GameObject NullItemTips;

	/// <summary>
	/// pageIndex is 1-based. Despite its name, pageSize holds the page count taken from the list
	/// container, not the number of items on a page.
	/// </summary>
	public int pageIndex = 1;
	public int pageSize = 1;

	public int PageFirst = 1;
    /// <summary>
    /// Maps a video Id to the cell that displayed it, so thumbnail notifications can reach that
    /// cell. Keys are only added, never replaced, so the first cell recorded for an Id stays its
    /// target.
    /// </summary>
    private Dictionary<int, LocalMediaItemManager> ItemMapping = new Dictionary<int, LocalMediaItemManager>();
	public List<GameObject> Items = new List<GameObject>();
	public List<GameObject> Items2 = new List<GameObject>();
	/// <summary>
	/// True when the next list result should go into grid 2, which SetPageData is rolling in.
	/// </summary>
	private bool fillSecondGrid = false;


	void Awake()
	{
		localpath = Path.Combine(VRApplication.PersistDataPath, "CoverFolder");
		CreateItems ();
        // The payload is a string array, and its second element is parsed as a video Id. With
        // {"a","42"}, only the cell mapped to 42 reloads its cover.
        NotificationCenter.GetInstance().AddObsever("LoadThumbNail".GetHashCode(), (obj) =>
        {
            string[] data = (string[])obj;
            if(data!=null && data.Length>0)
            {
                foreach(var I in ItemMapping.Keys)
                {
                    if (int.Parse(data[1]) == I)
                        ItemMapping[I].OnLoadThumbnail();
                }
            }
        });
		// Subscribed in Awake, removed in OnDisable and added again in OnEnable.
		DataManager.Instance.LocalMedia.Notifiter.AddObsever(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, HandleItems);
		// The total list is requested before the first page, which uses pageIndex 1.
		DataManager.Instance.LocalMedia.GetTotalItemList ();
		RequestItems ();
	}

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, true);
    }

    public override void OnExit(BaseContext context)
    {
        base.OnExit(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, false);
    }
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, false);
        // Pausing sends the slider empty values and a null callback. OnResume restores the current
        // page count, page index and SetPageData.
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(0, 0, null, false));
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_LOCALMEDIA_TOOGLE, true);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageData, false));
    }


    protected void OnEnable()
	{
		// Removing first keeps a single registration, because Awake has already added the same
		// handler.
		DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, HandleItems);
		DataManager.Instance.LocalMedia.Notifiter.AddObsever(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, HandleItems);
	}

    protected void OnDisable()
	{
		DataManager.Instance.LocalMedia.Notifiter.RemoveObsever(NotificationDefine.LOCALMEDIA_LIST_SUCCESS, HandleItems);
	}

	protected void RequestItems()
	{
		DataManager.Instance.LocalMedia.GetList("", pageIndex);
        Debug.Log("come in RequestItems ");
	}
    protected void HandleItems(object dataList)
    {
		UpdateItems (dataList);
	}

	protected void UpdateItems(object itemData)
	{
		IVideoListContainer container = (IVideoListContainer)itemData;
		List<VideoBrief> items = container.GetBrieves();
		// Taken from the container on every result, so the slider always gets the latest page
		// count.
		pageSize = container.PagesCount;
		if (items.Count < 1)
		{
			// An empty page shows the "no items" tip, and the loop below hides every cell.
			NullItemTips.SetActive(true);
		}
		else
		{
			NullItemTips.SetActive(false);
		}

        // Only the first page reinitialises the slider and resets to grid 1 unless grid 2 is
        // the grid rolling in.
        if (pageIndex == 1)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.INIT_PAGESLIDER_EVENT, new PageSliderInitData(pageSize, pageIndex, SetPageData, false));
            if (!fillSecondGrid)
                ItemViewContent_2.gameObject.SetActive(false);
        }

		//检测到file-目录不存在 则进行创建
		if(!Directory.Exists(localpath))
		{
			// The cover folder must exist before thumbnail files are looked up or written into it.
			Directory.CreateDirectory(localpath);
		}

		//根据请求的数据刷新元素
		for (int i = 0; i < Items.Count; i++) 
		{           
			// Data fills the grid that SetPageData last rolled in.
			if (fillSecondGrid) 
			{
				//刷新和隐藏2数组中的元素
				if (i < items.Count) 
				{
					// CreateItems fills Items and Items2 to the same length, so Items.Count bounds
					// both grids, and briefs past that count are not shown.
					LocalMediaItemManager tmpItem = Items2[i].GetComponent<LocalMediaItemManager>();
					tmpItem.gameObject.SetActive(true);
					VideoBrief appinfo = items[i];
					tmpItem.UpdateLocalVideo(appinfo);
                    // Each brief Id must parse as an int; int.Parse throws on any other text.
                    int key = int.Parse(appinfo.Id);
                    if (!ItemMapping.ContainsKey(key))
                        ItemMapping.Add(key, tmpItem);
					tmpItem.OnLoadThumbnail ();
				}
				else 
				{                   
					// Cells past the result count are hidden. For example, with 5 briefs and 8
					// cells, cells 5 to 7 are hidden.
					Items2[i].gameObject.SetActive(false);
				}
			} 
			else
			{
				//刷新和隐藏1数组中的元素
				if (i < items.Count) 
				{
					LocalMediaItemManager tmpItem = Items[i].GetComponent<LocalMediaItemManager>();
					tmpItem.gameObject.SetActive(true);
					VideoBrief appinfo = items[i];
					tmpItem.UpdateLocalVideo(appinfo);
                    int key = int.Parse(appinfo.Id);
                    if (!ItemMapping.ContainsKey(key))
                        ItemMapping.Add(key, tmpItem);
                    tmpItem.OnLoadThumbnail();

                }
                else
                {
					Items[i].gameObject.SetActive(false);
				}
			}
		}

        // Walks every Id ever mapped, not just the current page. At the first missing cover it
        // asks the plugin once, then stops.
        foreach (var I in ItemMapping.Keys)
        {
            string _filepath = Path.Combine(localpath, "LocalMedia" + ItemMapping[I].item.Id + ".png");
            if (!File.Exists(_filepath))
            {
                PluginInterface.RetriveMediaThumbnail();
                break;
            }
        }
	}

	protected void CreateItems()
	{
		// The number of cells per grid equals the number of items per page.
		int itemCount = LocalMediaData.perPageItemNum;//单页视频数量
		int childCount = ItemViewContent_1.GetComponent<GridLayoutGroup>().transform.childCount;
		// Cells are built only when grid 1's child count differs from the page size. When the page
		// size is 0, the loop adds nothing.
		if (itemCount == 0 || childCount != itemCount) 
		{
            Debug.Log("创建物体");
			for (int i = 0; i < itemCount; ++i)
			{
				GameObject item1 = UITools.AddChild(ItemViewContent_1.gameObject, localMediaItem_Prefab);
				GameObject item2 = UITools.AddChild(ItemViewContent_2.gameObject, localMediaItem_Prefab);

				LocalMediaItemManager tmpItem1 = item1.GetComponent<LocalMediaItemManager>();
				LocalMediaItemManager tmpItem2 = item2.GetComponent<LocalMediaItemManager>();
				tmpItem1.gameObject.SetActive(false);
				tmpItem2.gameObject.SetActive(false);
				Items.Add(item1);
				Items2.Add(item2);
			}
			// Grid 2 starts hidden, so grid 1 is the visible grid at first.
			ItemViewContent_2.gameObject.SetActive(false);
		}
        Debug.Log("come in CreateItems ");
    }

	public void SetPageData(int index)
	{
        // Read before any roll starts. If grid 1 is visible now, grid 2 is about to roll in and
        // receives the data.
        fillSecondGrid = ItemViewContent_1.gameObject.activeSelf;
        // Moving forward rolls the visible grid out to the left and the other grid in from the
        // right. Moving back does the mirror image. The request goes out before the animations
        // begin.
        if (index > pageIndex)    //快速滑动可能会出现状态问题
        {
            pageIndex = index;
            RequestItems();
            if (ItemViewContent_1.gameObject.activeSelf)
            {
                ItemViewContent_1.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollLeft, null);
                ItemViewContent_2.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollRight, null);
            }
            else
            {
                ItemViewContent_2.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollLeft, null);
                ItemViewContent_1.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollRight, null);
            }
        }
        else
        {
            pageIndex = index;
            RequestItems();
            if (ItemViewContent_1.gameObject.activeSelf)
            {
                ItemViewContent_2.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollLeft, null);
                ItemViewContent_1.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollRight, null);
            }
            else
            {
                ItemViewContent_1.GetComponent<UIDoubleRollController>().Show(UIDoubleRollController.RollDirection.RollLeft, null);
                ItemViewContent_2.GetComponent<UIDoubleRollController>().Hide(UIDoubleRollController.RollDirection.RollRight, null);
            }
        }
	}

    #region 供Button挂载调用的方法

    public void OnBack()
    {
        ContextManager.Instance.PopView();
    }

    #endregion
    #region 手柄滑动事件
    /// <summary>
    /// Controller slides are turned into page slider notifications rather than changing the page
    /// directly.
    /// </summary>
    public void OnSlide(AxisEventData eventData)
    {
        if(eventData.moveDir == MoveDirection.Left)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_Left_EVENT, null);
        }
        else if(eventData.moveDir == MoveDirection.Right)
        {
            NotificationCenter.GetInstance().PostNotification(NotificationDefine.PAGESLIDER_RIGHT_EVENT, null);
        }
    }
    #endregion


}
