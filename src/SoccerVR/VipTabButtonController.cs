/*
 * Switches a three-tab panel. Each Select method moves SelectedBg to the clicked tab's anchored
 * position, shows that tab's CanvasGroup and hides the other two. SetTextColor recolours the tab
 * labels on its own, separate from the Select methods.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

namespace SoccerVR
{
	/// <summary>
	/// vip信笺页头按钮
	/// </summary>
	public class VipTabButtonController : MonoBehaviour
	{
		/// <summary>
		/// Copying anchoredPosition lines the highlight up with a tab only when both share a parent
		/// and anchors.
		/// </summary>
		public RectTransform SelectedBg;
		//选中颜色
		public Color selectedColor;
		public  CanvasGroup TeamsGroup;
		public CanvasGroup StatisticGroup;
		public CanvasGroup ScoreboardGroup;
		public List<Text> texts = new List<Text>();
		/// <summary>
		/// 设置文字颜色
		/// 未选中为白色
		/// </summary>
		/// <param name="selected"></param>
		public void SetTextColor(Text selected)
		{
			for (int i = 0; i < texts.Count; i++)
			{
				// Labels are matched by reference; a null or unlisted argument turns every label
				// white.
				texts[i].color = texts[i] == selected ? selectedColor : Color.white;
			}
		}

		public void SelectTeams(RectTransform t)
		{
			SelectedBg.anchoredPosition = t.anchoredPosition;

			TeamsGroup.alpha = 1;
			TeamsGroup.blocksRaycasts = true;
			TeamsGroup.interactable = true;

			// Zero alpha alone still catches clicks, so hidden groups also stop blocking raycasts
			// and become non-interactable.
			StatisticGroup.alpha = ScoreboardGroup.alpha = 0;
			StatisticGroup.blocksRaycasts = ScoreboardGroup.blocksRaycasts = false;
			StatisticGroup.interactable = ScoreboardGroup.interactable = false;
		}

		public void SelectStatistic(RectTransform t)
		{
			SelectedBg.anchoredPosition = t.anchoredPosition;

			StatisticGroup.alpha = 1;
			StatisticGroup.interactable = true;
			StatisticGroup.blocksRaycasts = true;

			TeamsGroup.alpha = ScoreboardGroup.alpha = 0;
			TeamsGroup.blocksRaycasts = ScoreboardGroup.blocksRaycasts = false;
			TeamsGroup.interactable = ScoreboardGroup.interactable = false;
		}

		public void SelectScoreboard(RectTransform t)
		{
			SelectedBg.anchoredPosition = t.anchoredPosition;

			ScoreboardGroup.alpha = 1;
			ScoreboardGroup.interactable = true;
			ScoreboardGroup.blocksRaycasts = true;

			StatisticGroup.alpha = TeamsGroup.alpha = 0;
			TeamsGroup.blocksRaycasts = StatisticGroup.blocksRaycasts = false;
			TeamsGroup.interactable = StatisticGroup.interactable = false;
		}
	}
}
