/*
 * Pages a panel of child pages one step at a time, horizontally or vertically. While a drag is in
 * progress, Update only records which page lies nearest the panel's start position. OnEndDrag can
 * move one page further for a short flick. After the drag, Update eases the panel's anchored
 * position toward that page's offset and reports the 1-based page number through m_Callback.
 * MovePage jumps to a page directly without easing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIScrollRect : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
	[SerializeField] float m_MinDis = 20;//滑动最小单位
	/// <summary>
	/// Drags of this length or longer, like those at or under m_MinDis, do not step a page; the
	/// page nearest the center is kept.
	/// </summary>
	[SerializeField] float m_MaxDis = 40;//实测最大的拖动值为36，设定40则包含所有情况
	[SerializeField] int m_PageWidth = 765;
	[SerializeField] int m_PageHeight = 740;
	[SerializeField] float m_Speed = 10;
	[SerializeField] RectTransform[] m_Pages;
	[SerializeField] RectTransform m_Panel;
	[SerializeField] bool m_IsHorizontal = false;

	private bool m_IsDragging = false;
	private int m_MinPageNum = 0;
	private float[] m_DisToCenter;
	private float m_X1 = 0;
	private float m_Y1 = 0;
	/// <summary>
	/// The panel's world x or y, captured in Start; pages are ranked by their distance from this
	/// value.
	/// </summary>
	private float m_CenterPos = 0;
	private Vector2 m_NewPos = Vector2.zero;//移动之后需要设置得新坐标
	//这个回调方法是为了通知父容器给底下的圆点给予变换颜色
	public Action<int> m_Callback;

	void Start()
	{
		m_DisToCenter = new float[m_Pages.Length];

		// Start must run before Update, because m_DisToCenter is sized here from m_Pages.
		if (m_IsHorizontal)
			m_CenterPos = m_Panel.position.x;
		else
			m_CenterPos = m_Panel.position.y;
	}

	//当滑动时候停止更新界面
	public void OnBeginDrag(PointerEventData eventData)
	{
		m_IsDragging = true;
		m_X1 = eventData.position.x;
		m_Y1 = eventData.position.y;
	}

	//当滑动停止时候计算与最近的界面
	public void OnEndDrag(PointerEventData eventData)
	{
		m_IsDragging = false;
		// The vertical offset is reversed, so that dragging upward gives a negative value and,
		// like a leftward drag, advances to the next page.
		float offset = 0;
		if (m_IsHorizontal)
			offset = eventData.position.x - m_X1;
		else
			offset = m_Y1 - eventData.position.y;

		// A horizontal drag ending 30 px left of its start gives an offset of -30, which falls
		// inside (20, 40), so the page index rises by one and is clamped to the last page.
		if (Mathf.Abs(offset) > m_MinDis && Mathf.Abs(offset) < m_MaxDis)
		{

			if (offset < 0)
			{
				m_MinPageNum ++;
				if (m_MinPageNum >= m_Pages.Length)
					m_MinPageNum = m_Pages.Length - 1;
			}
			else
			{
				m_MinPageNum --;
				if (m_MinPageNum < 0)
					m_MinPageNum = 0;
			}
		}
	}

	void Update()
	{
		if (m_IsDragging)
		{
			//计算每个界面与中心的距离
			for (int i = 0; i < m_Pages.Length; i++)
			{
				if (m_IsHorizontal)
					m_DisToCenter[i] = Mathf.Abs(m_CenterPos - m_Pages[i].position.x);
				else
					m_DisToCenter[i] = Mathf.Abs(m_CenterPos - m_Pages[i].position.y);
			}
			// On a tie, the lowest index wins, because the loop below stops at the first match.
			float minDis = Mathf.Min(m_DisToCenter);
			for (int i = 0; i < m_Pages.Length; i++)
			{
				if (m_DisToCenter[i] == minDis)
				{
					m_MinPageNum = i;
					break;
				}
			}
		}

		if (!m_IsDragging)
		{
			// The target offset grows with the page index. For example, page index 2 with a width
			// of 765 targets x = -1530, and the vertical mode targets index times 740.
			if (m_IsHorizontal)
				LerpToCenter(m_MinPageNum * -m_PageWidth);
			else
				LerpToCenter(m_MinPageNum * m_PageHeight);
		}
	}

	void LerpToCenter(float offset)
	{
		float newX = 0;
		if (m_IsHorizontal)
		{
			// With t = deltaTime * speed, each frame covers a fixed share of the remaining gap.
			// For example, 1/60 s at speed 10 covers about a sixth, so the panel eases in and
			// slows as it nears the target.
			newX = Mathf.Lerp(m_Panel.anchoredPosition.x, offset, Time.deltaTime * m_Speed);
			m_NewPos.x = newX;
			m_NewPos.y = m_Panel.anchoredPosition.y;
		}
		else
		{
			newX = Mathf.Lerp(m_Panel.anchoredPosition.y, offset, Time.deltaTime * m_Speed);
			m_NewPos.x = m_Panel.anchoredPosition.x;
			m_NewPos.y = newX;
		}

		m_Panel.anchoredPosition = m_NewPos;

		// This fires on every frame when no drag is active, not only when the page changes.
		if(m_Callback != null)
			m_Callback(m_MinPageNum + 1);
	}

	/// <summary>
	/// 直接切换页面.
	/// </summary>
	public void MovePage(int pageNumber)
	{
		// pageNumber is 1-based, like the callback argument, so callers pass a value from 1 to the
		// page count.
		m_MinPageNum = pageNumber - 1;
		if (m_IsHorizontal)
		{
			m_NewPos.x = m_MinPageNum * -m_PageWidth;
			m_NewPos.y = m_Panel.anchoredPosition.y;
		}
		else
		{
			m_NewPos.x = m_Panel.anchoredPosition.x;
			m_NewPos.y = m_MinPageNum * m_PageHeight;
		}
		// The panel jumps without easing; Update's lerp then holds it at this same target.
		m_Panel.anchoredPosition = m_NewPos;

		if(m_Callback != null)
			m_Callback(m_MinPageNum + 1);
	}


}
