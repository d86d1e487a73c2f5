/*
 * Binds one shop-window tile: cover image, scrolling name, pay tags, a live-status tag for shows,
 * and a count label for collections. An ItemMark overlay is created once from its prefab, then
 * receives every record assigned later, and hover events are forwarded to it. Pay tags are rebuilt
 * on each assignment, while the overlay and the live tag are created once and reused. Disabling
 * the item runs the pointer-exit path so no hover state remains.
 */
using RallaLia.UI;


using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// 影片类型
/// </summary>
public enum MovieType
{
    Film,
    LiveRadio,
    Teleplay,
    None
}

public class MovieItem : BaseDataItem, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject selectedBg;
    public GameObject itemMarkPrefab;
    public GameObject ExclusiveTagPrefab;
    public GameObject needPayTagPrefab;
    public GameObject isOnLiveTagPrefab;
    public Transform leftTagsRoot;
    public Transform rightTagsRoot;

    public WebImage movieImage;

    public MaskScrollText movieName;
    public Text detailCount;

    ShopWindowData mData;
    /// <summary>
    /// Lazily created overlay and live tag; once built they are reused for every later record.
    /// </summary>
    GameObject itemMark;
    GameObject isOnliveTag;

    public override WData data
    {
        get { return mData; }
        set
        {
            mData = value as ShopWindowData;
            if (mData != null)
            {
                movieImage.ImageUrl = mData.pic_url;
                movieName.RealText = mData.shop_window_name;

                if (itemMarkPrefab != null)
                {
                    if (itemMark == null)
                    {
                        // The overlay is parented under this item without keeping world position,
                        // and it is created at most once.
                        itemMark = GameObject.Instantiate(itemMarkPrefab, transform, false);
                    }

                    itemMark.GetComponent<ItemMark>().swData = mData;
                }

                if (leftTagsRoot != null)
                {
                    // Old pay tags, including inactive ones, are destroyed before new ones are
                    // added. Unity defers Destroy to the end of the frame, so the old objects
                    // still exist during this call.
                    foreach (VideoPayTag oldPayTag in leftTagsRoot.GetComponentsInChildren<VideoPayTag>(true))
                    {
                        GameObject.Destroy(oldPayTag.gameObject);
                    }
                }

                // One pay tag is made per CType entry. For example, two entries give two tags
                // under leftTagsRoot, in list order.
                if (mData.CType != null && mData.CType.Count > 0 && needPayTagPrefab != null)
                {
                    // A new pay tag is created for every CType entry on each assignment, and the
                    // previous pay tags are removed first.
                    for (int i = 0; i < mData.CType.Count; i++)
                    {
                        GameObject needPayTag = GameObject.Instantiate(needPayTagPrefab, leftTagsRoot, false);
                        needPayTag.GetComponent<VideoPayTag>().VideoCornerType = mData.CType[i];
                    }
                }

                if (mData.stype == ShopWindowType.ShowPlace)
                {
                    if (isOnLiveTagPrefab != null)
                    {
                        if (isOnliveTag == null)
                        {
                            isOnliveTag = GameObject.Instantiate(isOnLiveTagPrefab, rightTagsRoot, false);
                        }

                        isOnliveTag.SetActive(true);

                        // ShowPlace records are read as ShowData. IsOnLiving 0 gives the
                        // not-started text on a dark grey backing; any other value gives the live
                        // text on a green backing.
                        isOnliveTag.GetComponentInChildren<Text>().text = (mData as ShowData).IsOnLiving == 0 ? "未开播" : "直播中";
                        isOnliveTag.GetComponentInChildren<Image>().color = (mData as ShowData).IsOnLiving == 0 ? new Color(0.2f, 0.2f, 0.2f) : new Color(0.098f, 0.880f, 0.55f);
                    }
                }
                else if (isOnliveTag != null)
                {
                    // Non-show records hide a live tag left over from an earlier show record
                    // instead of destroying it.
                    isOnliveTag.SetActive(false);
                }

                // Single-video types clear the count label. Collection types show a count only
                // when it is positive; for example, DetailCount 12 gives 共12部.
                if (mData.stype == ShopWindowType.Film
                    || mData.stype == ShopWindowType.LiveRadio
                    || mData.stype == ShopWindowType.Teleplay
                    || mData.stype == ShopWindowType.ShowPlace
                    || mData.stype == ShopWindowType.FootBall)
                {
                    if (detailCount != null)
                    {
                        //隐藏节目数量
                        detailCount.text = "";
                    }
                }
                else
                {
                    if (mData.DetailCount > 0 )
                    {
                        detailCount.text = "共" + mData.DetailCount + "部";
                    }
                    else
                    {
                        detailCount.text = "";
                    }
                }
            }
            else
            {
                movieImage.ImageUrl = null;
                movieName.RealText = "";
            }
        }
    }

    /// <summary>
    /// Falls back to Film when no record is bound.
    /// </summary>
    public ShopWindowType videoType
    {
        get
        {
            if (mData != null)
            {
                return mData.stype;
            }
            else
            {
                return ShopWindowType.Film;
            }
        }
    }

    public void OnClickItem()
    {
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        movieName.OnScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(true);
        }

        if (itemMark != null)
        {
            itemMark.GetComponent<ItemMark>().OnPointerEnter();
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        movieName.OnStopScroll();
        if (selectedBg != null)
        {
            selectedBg.SetActive(false);
        }

        if (itemMark != null)
        {
            itemMark.GetComponent<ItemMark>().OnPointerExit();
        }
    }
    /// <summary>
    /// Forcing the exit path clears the name scroll, selection background and overlay; without it,
    /// a hover state could stay visible after the item is disabled.
    /// </summary>
    private void OnDisable()
    {
        OnPointerExit(null);

    }
}
