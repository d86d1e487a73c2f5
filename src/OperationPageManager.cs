/*
 * A carousel of three image pages laid out in a horizontal row, turned by buttons or controller
 * slides. OnLastPage and OnNextPage do nothing while a move is pending. Otherwise they keep
 * pageIndex within 1 to TexCount and start a coroutine. After a short wait, the coroutine
 * refreshes the page label, the image scales and the button states, then tweens the row sideways
 * by one page width. Start shows the first image list and hides the second, and the context
 * lifecycle posts notifications that switch the operation toggle.
 */
using UnityEngine;
using CustomEvent;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using RallaLia.UI;
using System.Collections.Generic;
using DG.Tweening;

public class OperationPageManager : UITransitionView,ISlideHandler {
    #region 引用
    public ScrollRect currentScrollRect;
    public HorizontalLayoutGroup GridContent;
    /// <summary>
    /// The last page number, and also the bound that OnNextPage checks. It is static, so it is
    /// shared by every instance.
    /// </summary>
    protected static int TexCount = 3;
    #region 图集列表挂载
    //1数组
    public List<RawImage> texList;
    //2数组
    public List<RawImage> NibirutexList;
    #endregion
    #region 按钮
    public Button last_btn;
    public Button next_btn;
    #endregion
    #region 页码
    public Text Page_text;
    #endregion
    #endregion
    #region 偏移量
    /// <summary>
    /// Horizontal shift per page. A next-page move subtracts it and a previous-page move adds it.
    /// </summary>
    public int move_width = 1338;
    #endregion
    #region 参数
    /// <summary>
    /// Blocks new page turns from the button press until the coroutine starts the tween. It is
    /// cleared as soon as the tween starts, not when the tween ends.
    /// </summary>
    protected bool moving = false;
    protected int pageIndex = 1;
    #endregion 
    #region 生命周期
    public override void Start()
    {
        //显示1在2不显示

        for(int i =0 ;i<texList.Count;i++)
        {
            texList[i].gameObject.SetActive(true);
        }
        for(int i=0;i<NibirutexList.Count;i++)
        {
            NibirutexList[i].gameObject.SetActive(false);
        }

        CheckBtnstatus();

    }

    #region 打开关闭toggle通知
    public override void OnEnter(BaseContext context)
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_OPERATION_TOGGLE, true);
        base.OnEnter(context);
    }
    public override void OnExit(BaseContext context)
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_OPERATION_TOGGLE, false);
        base.OnExit(context);
    }

    public override void OnResume(BaseContext context)
    {
        base.OnResume(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_OPERATION_TOGGLE, true);
    }

    public override void OnPause(BaseContext context)
    {
        base.OnPause(context);
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.ACTIVE_OPERATION_TOGGLE, false);
    }
    #endregion
    #endregion






    //页码按钮
    #region 上下页接口
    public void Onback()
    {
        ContextManager.Instance.PopView();
    }

    public void OnLastPage()
    {
        if (moving) return;
        if (pageIndex > 1)
        {
            pageIndex--;
            moving = true;
            StartCoroutine(ScrollContentSpeedChange(move_width));
        }
        else
        {
            // Already on the first page, so the index stays at 1 and nothing moves.
            pageIndex = 1;
        }
    }



    public void OnNextPage()
    {
        if (moving) return;
        if (pageIndex < TexCount)
        {
            pageIndex++;
            moving = true;
            StartCoroutine(ScrollContentSpeedChange(-move_width));
        }
        else
        {
            pageIndex = TexCount;
        }   
    }

    IEnumerator ScrollContentSpeedChange(int move)
    {
        //视图滑倒位置稍微等待一会
        yield return new WaitForSeconds(0.1f);
        // pageIndex has already changed by this point, so the label, scales and buttons show the
        // target page.
        CheckBtnstatus();
        if (moving)
        {
            Vector3 vc3 = GridContent.gameObject.transform.localPosition;
            // For example, from x = 0, a next-page move tweens the row to x = -1338 over 0.3
            // seconds.
            vc3.x += move;
            DOTween.To(() => GridContent.gameObject.transform.localPosition, x => GridContent.gameObject.transform.localPosition = x, vc3, 0.3f);
            moving = false;
            yield return null;
        }     
    }
    #endregion
    #region 改变按钮样式
    //按钮颜色变化 text显示
    private void CheckBtnstatus()
    {
        Page_text.text = pageIndex.ToString();
        SetContentSize(texList);
        // Disabling raycastTarget on a greyed button stops it taking clicks, so page 1 cannot go
        // back and page TexCount cannot go forward.
        if (pageIndex == 1)
        {
            last_btn.GetComponent<Image>().color = Color.grey;
            next_btn.GetComponent<Image>().color = Color.white;
            last_btn.GetComponent<Image>().raycastTarget = false;
            next_btn.GetComponent<Image>().raycastTarget = true;
        }
        else if (pageIndex == TexCount)
        {
            next_btn.GetComponent<Image>().color = Color.grey;
            next_btn.GetComponent<Image>().raycastTarget = false;
            last_btn.GetComponent<Image>().color = Color.white;
            last_btn.GetComponent<Image>().raycastTarget = true;
        }
        else
        {
            next_btn.GetComponent<Image>().color = Color.white;
            last_btn.GetComponent<Image>().color = Color.white;
            next_btn.GetComponent<Image>().raycastTarget = true;
            last_btn.GetComponent<Image>().raycastTarget = true;
        }
    }
    #endregion
    #region 图标变化
    private void SetContentSize(List<RawImage> list)
    {
        // With pageIndex 2, image 1 keeps full scale and the others are flattened to 0.9 height.
        int index = pageIndex - 1;
        for (int i = 0; i < list.Count; ++i)
        {
            if (i == index)
            {
                list[i].gameObject.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                list[i].gameObject.transform.localScale = new Vector3(1, 0.9f, 1);
            }
        }
    }

    #endregion

    #region 手柄滑动事件
    public void OnSlide(AxisEventData eventData)
    {
        // A left slide goes to the previous page and a right slide to the next page, through the
        // same guards as the buttons.
        if (eventData.moveDir == MoveDirection.Left)
        {
            OnLastPage();
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            OnNextPage();
        }
    } 
    #endregion

}
