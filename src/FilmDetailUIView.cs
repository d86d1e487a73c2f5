/*
 * Hosts FilmDetailPanel as a page view and decides where its data comes from on entering and
 * resuming. If the context holds a ViewRecoverData snapshot, the panel is rebuilt from it and the
 * snapshot is popped. Otherwise, after a network check, a waiting indicator is shown and the
 * detail is fetched for the page's "Data" or "subscribe_Data" bundle, then handed with the payment
 * flags to InitData and Open. Each fetch callback also stores the detail and flags in fields,
 * which OnExit saves as a snapshot before the view is destroyed. The top-right user panel is
 * disabled on entry and resume and re-enabled on exit.
 */
using UnityEngine;
using RallaLia.UI;
using RallaLia;
using RallaLia.Data;

public class FilmDetailUIView : UITransitionView
{
    public FilmDetailPanel panel;

    /// <summary>
    /// Last detail handed to the panel. It stays null until a fetch returns or a snapshot is
    /// restored, and OnExit saves a snapshot only when it is set.
    /// </summary>
    private WData detailData;

    /// <summary>
    /// Copies of the flags given to the panel, kept for the snapshot. The restore branches set the
    /// panel's flags but leave these fields as they were.
    /// </summary>
    private bool chargeable;
    private bool isPaid;

    #region ViewRecoverData
    /// <summary>
    /// Snapshot stored in the context under the recover-data key, holding the detail and the two
    /// payment flags that are needed to reopen the panel without a request.
    /// </summary>
    public class ViewRecoverData
    {
        public WData historyData;
        public bool chargeable;
        public bool isPaid;
    }
    #endregion

    public override void OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        // A snapshot lets the page rebuild without any request. It is popped after use, so each
        // saved snapshot is applied once.
        if (context.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA) == true)
        {
            var recoverData = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA) as ViewRecoverData;

            detailData = recoverData.historyData;
            panel.IsPaid = recoverData.isPaid;
            panel.chargeable = recoverData.chargeable;
            panel.InitData(recoverData.historyData).Open();

            context.PopBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA);
        }
        else
        {
            NetTools.DoWithDetecteNetStatus(() => 
            {
                int st = 0;
                // The id returned here is what each fetch callback passes to HideWaiting when its
                // response arrives.
                st = GlobalUI.ShowWaiting();

                if (ContextDefine.page_FilmDetail.ExistBundle("Data") == true)
                {
                    var data = ContextDefine.page_FilmDetail.GetBundle("Data") as ShopWindowData;
                    // DynamicProgram items use a separate detail request. Both paths copy
                    // container code, type and arrange value from the shop item onto the detail
                    // before InitData, and OnClickPlayBtn later reads these fields.
                    if (data.stype == ShopWindowType.DynamicProgram)
                    {
                        ShopWindowModel.Instance.GetDynamicProgramDetail(data.GetLinkCode(), (d) =>
                        {
                            GlobalUI.HideWaiting(st);

                            var fdData = d as FilmDetailData;
                            fdData.ContainerCode = data.ContainerCode;
                            fdData.ContainerStype = data.ContainerStype;
                            fdData.linkValueInContainer = data.linkArrangeValue;
                            panel.IsPaid = data.Goodspayed;
                            panel.chargeable = data.IsChargeable;
                            Debug.Log("<color=yellow>vd.isFollow</color>" + fdData.isFollow);
                            panel.InitData(fdData).Open();
                            this.detailData = fdData;
                            this.chargeable = data.IsChargeable;
                            this.isPaid = data.Goodspayed;
                        });
                    }
                    else
                    {
                        ShopWindowModel.Instance.GetFilmDetail(data.GetLinkCode(), (d) =>
                        {
                            GlobalUI.HideWaiting(st);

                            var fdData = d as FilmDetailData;
                            fdData.ContainerCode = data.ContainerCode;
                            fdData.ContainerStype = data.ContainerStype;
                            fdData.linkValueInContainer = data.linkArrangeValue;
                            panel.IsPaid = data.Goodspayed;
                            panel.chargeable = data.IsChargeable;
                            Debug.Log("<color=yellow>vd.isFollow</color>" + fdData.isFollow);
                            panel.InitData(fdData).Open();
                            this.detailData = fdData;
                            this.chargeable = data.IsChargeable;
                            this.isPaid = data.Goodspayed;
                        });
                    }
                }
                // This check is independent of the "Data" one. When both bundles exist, two
                // fetches run and whichever returns last fills the panel and the saved fields.
                if (ContextDefine.page_FilmDetail.ExistBundle("subscribe_Data") == true)
                {
                    var subsData = ContextDefine.page_FilmDetail.GetBundle("subscribe_Data") as SubscribeItemData;
                    ShopWindowModel.Instance.GetFilmDetail(subsData.GetLinkCode(), (d) =>
                    {
                        GlobalUI.HideWaiting(st);

                        var fdData = d as FilmDetailData;
                        // Subscribe items supply cpCode as the container code and set no
                        // ContainerStype.
                        fdData.ContainerCode = subsData.cpCode;
                        fdData.linkValueInContainer = subsData.linkArrangeValue;
                        panel.IsPaid = subsData.Goodspayed;
                        panel.chargeable = subsData.IsChargeable;
                        Debug.Log("<color=yellow>vd.isFollow</color>" + fdData.isFollow);
                        panel.InitData(fdData).Open();
                        this.detailData = fdData;
                        this.chargeable = subsData.IsChargeable;
                        this.isPaid = subsData.Goodspayed;
                    });
                }
            });
        }
        //不响应右上角头像
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);
    }

    public override void OnExit(BaseContext context)
    {
        //保存了数据到上下文,用于缓存数据
        ViewRecoverData recoverData = new ViewRecoverData();
        // These values come from the fields set by the last fetch or restore, not from the panel.
        recoverData.isPaid = isPaid;
        recoverData.chargeable = chargeable;
        recoverData.historyData = detailData;
        // Once detail has loaded, the snapshot is saved before the view is destroyed, so the next
        // OnEnter or OnResume can rebuild the page.
        if (detailData != null)
            context.AddBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA, recoverData);

        //开启右上角头像按钮
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, true);
        base.OnExit(context);
        // The view object is destroyed on every exit, so its fields are lost and only the context
        // bundle carries state to the next OnEnter or OnResume.
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Only the base pause runs. Nothing is saved here, because the view object is not destroyed on
    /// pause.
    /// </summary>
    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
    }

    /// <summary>
    /// Makes the same source choice as OnEnter: use the saved snapshot first, and otherwise fetch
    /// again through the page bundles with the waiting indicator.
    /// </summary>
    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        if (context.ExistBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA) == true)
        {
            var recoverData = context.GetBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA) as ViewRecoverData;

            detailData = recoverData.historyData;
            panel.IsPaid = recoverData.isPaid;
            panel.chargeable = recoverData.chargeable;
            panel.InitData(recoverData.historyData).Open();

            context.PopBundle(GlobalDefine.CONTEXT_BUNDLE_KEY_DETAILVIEW_RECOVERDATA);
        }
        else
        {
            NetTools.DoWithDetecteNetStatus(() => 
            {
                int st = 0;
                st = GlobalUI.ShowWaiting();

                if (ContextDefine.page_FilmDetail.ExistBundle("Data") == true)
                {
                    var data = ContextDefine.page_FilmDetail.GetBundle("Data") as ShopWindowData;
                    if (data.stype == ShopWindowType.DynamicProgram)
                    {
                        ShopWindowModel.Instance.GetDynamicProgramDetail(data.GetLinkCode(), (d) =>
                        {
                            GlobalUI.HideWaiting(st);

                            var fdData = d as FilmDetailData;
                            fdData.ContainerCode = data.ContainerCode;
                            fdData.ContainerStype = data.ContainerStype;
                            fdData.linkValueInContainer = data.linkArrangeValue;
                            panel.IsPaid = data.Goodspayed;
                            panel.chargeable = data.IsChargeable;
                            panel.InitData(fdData).Open();
                            this.detailData = fdData;
                            this.chargeable = data.IsChargeable;
                            this.isPaid = data.Goodspayed;
                        });
                    }
                    else
                    {
                        ShopWindowModel.Instance.GetFilmDetail(data.GetLinkCode(), (d) =>
                        {
                            GlobalUI.HideWaiting(st);

                            var fdData = d as FilmDetailData;
                            fdData.ContainerCode = data.ContainerCode;
                            fdData.ContainerStype = data.ContainerStype;
                            fdData.linkValueInContainer = data.linkArrangeValue;
                            panel.IsPaid = data.Goodspayed;
                            panel.chargeable = data.IsChargeable;
                            Debug.Log("<color=yellow>vd.isFollow</color>" + fdData.isFollow);
                            panel.InitData(fdData).Open();
                            this.detailData = fdData;
                            this.chargeable = data.IsChargeable;
                            this.isPaid = data.Goodspayed;
                        });
                    }
                }
                if (ContextDefine.page_FilmDetail.ExistBundle("subscribe_Data") == true)
                {
                    var subsData = ContextDefine.page_FilmDetail.GetBundle("subscribe_Data") as SubscribeItemData;
                    ShopWindowModel.Instance.GetFilmDetail(subsData.GetLinkCode(), (d) =>
                    {
                        GlobalUI.HideWaiting(st);

                        var fdData = d as FilmDetailData;
                        fdData.ContainerCode = subsData.cpCode;
                        fdData.linkValueInContainer = subsData.linkArrangeValue;
                        panel.IsPaid = subsData.Goodspayed;
                        panel.chargeable = subsData.IsChargeable;
                        Debug.Log("<color=yellow>vd.isFollow</color>" + fdData.isFollow);
                        panel.InitData(fdData).Open();
                        this.detailData = fdData;
                        this.chargeable = subsData.IsChargeable;
                        this.isPaid = subsData.Goodspayed;
                    });
                }
            });
        }
        //不响应右上角头像
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ENABLE_RIGHT_USERPANEL_EVENT, false);
    }
}
