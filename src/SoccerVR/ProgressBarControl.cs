/*
 * Draws a horizontal bar whose width and trailing label follow the value given to UpdateView. With
 * no extra path the value is read as a percentage. With one, the bar shows the value's share of
 * the value plus a second number read from VRData at that path, and the label shows the raw value.
 * Init and any failed parse reset the bar to its minimum width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
	public class ProgressBarControl : MonoBehaviour ,IController
	{

		/// <summary>
		/// 进度条整体
		/// </summary>
		[SerializeField]
		public RectTransform progressRect;

		/// <summary>
		/// 进度条数值
		/// </summary>
		[SerializeField]
		public Text progressValue; 

		/// <summary>
		/// 附加数据路径
		/// </summary>
		private string extraData;

		//基础速度
		private int deltaStep = 28;
		//固定偏移
		private int remainStep = 2;

		/// <summary>
		/// 初始化
		/// </summary>
		public void Init()
		{
			progressValue.text = "0";
			SetRectWidth(0);		
		}

		private void SetRectWidth(float per)
		{
			// per is a fraction: 0 gives width 2, 0.5 gives 2 + 140 = 142, 1 gives 282; it is not
			// limited, so 1.5 gives 422, and the int cast truncates.
			progressRect.sizeDelta = new Vector2(remainStep + (int)(deltaStep * 10 * per), progressRect.sizeDelta.y);
			// Keeps the label 10 units past the bar's right end, so it moves as the width changes.
			progressValue.transform.localPosition = new Vector3(progressRect.anchoredPosition.x + progressRect.sizeDelta.x + 10, progressValue.transform.localPosition.y, 0);
		}

		public void UpdateView(object value,string extra)
		{
			if (value == null)
				return;
			try
			{
				string base_value = value.ToString();
				//去除百分号
				if (base_value.Contains("%") == true)
				{
					base_value =base_value.Replace("%", "");
				}
				float base_data = 0;
				if (!float.TryParse(base_value, out base_data))
				{
					// An unparsable value such as "abc" shows "0" and the 2-unit minimum bar.
					progressValue.text = "0";
					SetRectWidth(0);
				}
				else
				{
					if (string.IsNullOrEmpty(extra) == false)
					{
						// In this mode the label shows the bare number with any percent sign
						// removed; only the percentage branch adds "%".
						progressValue.text = base_value.ToString();
						//取出额外的数据，计算百分比
						string extar_value = VRSingleton<VRData>.Instance.GetResultWithPath(extra).ToString();
						float extra_data = 0;
						if (string.IsNullOrEmpty(extar_value))
						{
							SetRectWidth(0);
							Debug.LogError(string.Format("{0}'s extral value is  empty !", gameObject.name));
						}
						else
						{
							if (extar_value.Contains("%") == true)
							{
								extar_value = extar_value.Replace("%", "");
							}
	
							if (float.TryParse(extar_value, out extra_data) == false)
							{
								SetRectWidth(0);
								Debug.LogError(string.Format("{0}'s extral value is  error !{1}", gameObject.name, extar_value));
							}
							else
							{
								// For example, base 3 and extra 1 give 0.75 and width 212; a total
								// of zero or less skips the division and draws the minimum bar.
								float totalValue = base_data + extra_data;
								if (totalValue > 0)
								{
									SetRectWidth(base_data / totalValue);
								}
								else
								{
									SetRectWidth(0);
								}
							}
						}
					}
					else
					{
						progressValue.text = string.Format("{0}%", base_value);
						// "45%" becomes "45", so the label reads "45%" and the width is 2 + 126 =
						// 128.
						SetRectWidth(base_data / 100);
					}
				}
			}
			catch(System.Exception e)
			{
				Debug.LogException(e);
			}
		}

		public void OnEnable()
		{
		}

		public void OnDisable()
		{
		}
	}

}
