/*
 * One entry in the recommended publishers list. UpdateItemData binds a SubscribeData record to the
 * name, fan count, head image and follow buttons, and the two button handlers ask
 * SubscribeHttpManager to follow or unfollow. On a successful reply, the handler flips the
 * buttons, adjusts the fan count locally and copies the new isFavorite into matching entries of
 * RecommendPage.Instance.ReciveRecommendList. This keeps the page's list in step with the item.
 * Pointer enter and exit start and stop scrolling of the publisher name.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class RecommendItemManager : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

    /// <summary>
    /// The record shown by this item; the button handlers change its isFavorite and fansCount in
    /// place.
    /// </summary>
    private SubscribeData data_;

    public Button BookBtn;
    public Button CancelBookBtn;
    public MaskScrollText PublisherName;
    public Text fansCount;
    public RawImage icon;
    private int IsFavoirte = 0;

    #region UI数据更新和事件
    //UI数据更新
    public void UpdateItemData(SubscribeData data)
    {
        data_ = data;

        PublisherName.RealText = data_.name;
        fansCount.text = (data.fansCount).ToString() + "粉丝";

        // Only isFavorite values 1 and 0 set the buttons; any other value leaves them as they
        // were.
        if (data_.isFavorite == 1)//已经关注
        {
            CancelBookBtn.gameObject.SetActive(true);
            BookBtn.gameObject.SetActive(false);
        }
        else if (data_.isFavorite == 0)//还没关注
        {
            CancelBookBtn.gameObject.SetActive(false);
            BookBtn.gameObject.SetActive(true);

        }
        StartCoroutine(LoadItemTexture(data_.headPic));


    }
    //加载icon
    public IEnumerator LoadItemTexture(string url)
    {

        // The head picture is requested at 256 by 256. On error the icon keeps its previous
        // texture, and a message is logged only for an empty url.
        TexureResult result = TextureManager.LoadAsync(url, 256, 256);
        yield return result;
        if (String.IsNullOrEmpty(result.error))
        {
            icon.texture = result.texture;
        }
        else
        {
            if (url == "")
                Debug.Log("下载地址为空");
        }

    }

    private void Notice(SubscribeData data)
    {
        // Every list entry with the same code is updated, not just the first.
        for (int i = 0; i < RecommendPage.Instance.ReciveRecommendList.Count; i++)
        {
            if (data.code == RecommendPage.Instance.ReciveRecommendList[i].code)
            {
                RecommendPage.Instance.ReciveRecommendList[i].isFavorite = data.isFavorite;
            }
        }
    }
    //订阅
    public void OnBookBtn()
    {
        Debug.Log("data_.code==>" + data_.code);
        // Passes 1 to follow; the buttons and count change only when the callback reports true.
        SubscribeHttpManager.Instance.IsSubscribe(data_.code, 1, isattent =>
        {
            if (isattent)
            {
                data_.isFavorite = 1;
                CancelBookBtn.gameObject.SetActive(true);
                BookBtn.gameObject.SetActive(false);
                data_.fansCount++;
                fansCount.text = (data_.fansCount).ToString() + "粉丝";
                Notice(data_);

            }
            // The click is logged whether or not the follow succeeded.
            PagePerStruct mPageData = default(PagePerStruct);
            mPageData.topicPageId = data_.code;
            mPageData.topicName = data_.name;          
            ActivityLogMgr.Instance.SubScribeClickLog(mPageData);
        },null);


    }
    //取消订阅
    public void OnCancleBtn()
    {
        Debug.Log("data_.code==>" + data_.code);
        // Passes 0 to unfollow; no click log is written on this path.
        SubscribeHttpManager.Instance.IsSubscribe(data_.code, 0, isattent =>
        {
            if (isattent)
            {
                data_.isFavorite = 0;
                CancelBookBtn.gameObject.SetActive(false);
                BookBtn.gameObject.SetActive(true);
                data_.fansCount--;
                fansCount.text = (data_.fansCount).ToString() + "粉丝";
                Notice(data_);


            }

        },null);
    }
    #endregion

    #region emul鼠标交互

    //鼠标sccroll
    public void OnPointerEnter(PointerEventData eventData)
    {
        PublisherName.OnScroll();

    }
    //鼠标退出S
    public void OnPointerExit(PointerEventData eventData)
    {
        PublisherName.OnStopScroll();

    }

    #endregion
}
