/*
 * Shows one purchased coupon and opens what it grants when clicked. UpdateItemData copies a
 * RedeemData into the texts and keeps its MediaId as code_id. OnitemClick looks that code up
 * through CouponModel and acts on the coupon's related type. It plays a recorded or live video, or
 * it backs out of the current context and asks for the content package panel. RedeemData is the
 * flat record the page builds from each CouponData.
 */
using UnityEngine;
using UnityEngine.UI;

public class RedeemItemManager : MonoBehaviour {

    public Text itemName_text;
    public Text itemPrice_text;
    public Text buytime_text;
    public Text ItemState_Text;
    public Text Redeemcode_text;
    public Image NewItem_bg;
    /// <summary>
    /// Set from MediaId, which the page fills with the coupon code.
    /// </summary>
    protected string code_id;
    protected RedeemData itemData =null;

    public void OnitemClick()
    {
        //判断code_id的类型
        CouponModel.Instance.GetCouponDetailByCouponCode(code_id,
            cdData => {
                // Recorded and live coupons need the video detail before playing; related types
                // other than these and content_packge do nothing.
                if (cdData.RelatedType.Equals("recorded") || cdData.RelatedType.Equals("live"))
                {
                    CouponModel.Instance.GetVideoDetail(cdData.RelatedCode, cdData.RelatedType,
                        vd => {
                            // A live video that has not started or is in review shows a
                            // three-second tip and is not played; any other status plays.
                            if (vd.VideoFrom == VideoFrom.Live)
                            {
                                if (vd.LivingStatus == LiveStatus.NoStart)
                                {
                                    Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播未开始", 3);
                                    return;
                                }
                                if (vd.LivingStatus == LiveStatus.Review)
                                {
                                    Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow, "该直播已结束", 3);
                                    return;
                                }
                            }
                            MovieMgr.Instance.PlayVideo(vd);
                        });
                }
                else if(cdData.RelatedType.Equals("content_packge"))
                {
                    Debug.Log("content_package");
                    // Backs out of the current context before the notification opens the package
                    // panel for the related code.
                    RallaLia.UI.ContextManager.Instance.OnBack();
                    NotificationCenter.GetInstance().PostNotification(NotificationDefine.OPEN_COMPILCATION_PANEL, 
                        new MainView.OpenPanelArgs(ShopWindowType.ContentPackage, cdData.RelatedCode));
                }
            });

    }

    public void UpdateItemData(RedeemData redeemdata)
    {
        itemData = redeemdata;
        code_id = itemData.MediaId;
        itemName_text.text = itemData.CodeName;
        //2017年10月31日
        System.DateTime buytime = SolteDor.UtilityMethods.TimeStampToDateTime(itemData.buyTime);
        buytime_text.text = "购买于" + buytime.Year + "年" + buytime.Month + "月" + buytime.Day + "日";
        // The price is stored scaled by 100, so 1990 shows as ￥19.9.
        itemPrice_text.text = "￥" + itemData.CodePrice/100f;
        if (itemData.IsLive)
        {
            // Only a live coupon with LiveStatus 0 reads as not started; every other case shows
            // the view label.
            if (itemData.LiveStatus == 0)
            {
                ItemState_Text.text = "未开播";
            }
            else
            {
                ItemState_Text.text = "查看";
            }
        }
        else
        {
            ItemState_Text.text = "查看";
        }

        // The redeem code text is filled only when the source is redeemCode; otherwise it is
        // emptied.
        if (itemData.codeSource == "redeemCode")
        {
            Redeemcode_text.text = itemData.redeem_code;
        }
        else
        {
            Redeemcode_text.text = "";

        }

        // Isused 1 hides the new-item marker; any other value shows it.
        if (itemData.Isused == 1)
        {
            NewItem_bg.gameObject.SetActive(false);
            Debug.Log("券生效" + itemData.Isused);
        }
        else
        {
            NewItem_bg.gameObject.SetActive(true);
            Debug.Log("券没有生效==》" + itemData.Isused);
        }

    }
    public void SetItemCircle(bool isshow)
    {
        if (isshow)
        {
            NewItem_bg.gameObject.SetActive(true);
        }
        else
        {
            NewItem_bg.gameObject.SetActive(false);
        }
    }
}

public class RedeemData
{
    public string CodeName;
    public string MediaId;
    public string codeSource = null;
    public string redeem_code = null;
    public bool IsLive;
    public int LiveStatus;
    public long buyTime;
    public float CodePrice;
    public int Isused;
}
