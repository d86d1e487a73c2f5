/*
 * Shows a message box with a text and either an OK-only panel or an OK/Cancel panel, reusing an
 * active box found by name or loading a new one. Show and ShowEmoji differ only in the object name
 * and the resource they use. Both deactivate the box and then reactivate it in show, so OnEnable
 * runs again and turns the box toward the main camera. show fills the component's fields, and an
 * optional Invoke timer later presses Cancel or OK automatically. Either button deactivates and
 * destroys the box before running its stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMessageBox : MonoBehaviour 
{
	public GameObject buttonWithCancelPanel;//取消按钮所在Panel
	public GameObject buttonOnlyOKPanel;//只有确认按钮的Panel
	public Text message;//提示文本

	private Action onButtonOk;//点击确认按钮的代理
	private Action onButtonCancel;//点击取消按钮的代理
	/// <summary>
	/// Set by show; when true, Update reapplies the camera yaw every frame, otherwise only OnEnable
	/// applies it.
	/// </summary>
	private bool followViewer;//是否需要跟随用户视角


    void Update() 
	{
		if (followViewer) 
		{
			followViewerFunc ();
		}
	}

	void OnEnable()
	{
		followViewerFunc ();
		// Moving the box to the end of its sibling list draws it on top of the other UI elements
		// under the same parent.
		this.transform.SetAsLastSibling ();
	}

	void OnDisable()
	{

	}

	void OnDestroy()
	{
		// Cancels any auto-close that show scheduled and that has not fired yet.
		CancelInvoke ("timeupFunc");
	}

	/// <summary>
	/// 显示一个提示窗口
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="delegateOk">Delegate ok.</param>
	/// <param name="delegateCancel">Delegate cancel.</param>
	/// <param name="disappearTime">Disappear time.如果方法的时间大于0，窗口将延迟时间到达的时候执行取消按钮的事件</param>
	public static void Show(string message, Action delegateOk = null, Action delegateCancel = null, float disappearTime = 0, bool followViewer = false)
	{
		// GameObject.Find returns only active objects, so a hidden or already closed box is not
		// reused and a new one is loaded instead.
		GameObject uiPanel = GameObject.Find ("MessageBox");

		if (uiPanel == null) 
		{
			uiPanel = RallaLia.UI.UITools.AddChildFromRes (null, RallaLia.ResourceDefine.UI_MESSAGE_BOX);
		}

		// Turning the box off here lets show's SetActive(true) trigger OnEnable even when the box
		// was already visible.
		uiPanel.SetActive (false);
		show (uiPanel, message, delegateOk, delegateCancel, disappearTime, followViewer);
	}

	public static void ShowEmoji(string message, Action delegateOk = null, Action delegateCancel = null, float disappearTime = 0, bool followViewer = false)
	{
		GameObject uiPanel = GameObject.Find ("MessageBox_Emoji");

		if (uiPanel == null) 
		{
			uiPanel = RallaLia.UI.UITools.AddChildFromRes (null, RallaLia.ResourceDefine.UI_MESSAGE_BOX_EMOJI);
		}

		uiPanel.SetActive (false);
		show (uiPanel, message, delegateOk, delegateCancel, disappearTime, followViewer);
	}

	/// <summary>
	/// 确认按钮点击响应方法
	/// </summary>
	public void OnSubmitButtonClicked()
	{
		this.gameObject.SetActive (false);
		// Destroy takes effect at the end of the frame, so the callback still runs. A callback
		// that opens a new box gets a fresh one, because this box is already inactive and Find
		// skips it.
		GameObject.Destroy (this.gameObject);
		if (this.onButtonOk != null) 
		{
			this.onButtonOk ();
		}
	}

	/// <summary>
	/// 取消按钮点击响应方法
	/// </summary>
	public void OnCancelButtonClicked()
	{
		this.gameObject.SetActive (false);
		GameObject.Destroy (this.gameObject);
		if (this.onButtonCancel != null) 
		{
			this.onButtonCancel ();
		}
	}

	private static void show(GameObject target, string message, Action delegateOk, Action delegateCancel, float disappearTime, bool followViewer)
	{
		target.SetActive(true);

		UIMessageBox messageBox = target.GetComponent<UIMessageBox> ();
		// Without this, a reused box would close on the old timer. For example, Show with 5 s
		// followed 1 s later by Show with no timer would still close the box 4 s later.
		messageBox.CancelInvoke ("timeupFunc");
		//显示内容
		messageBox.message.text = message;
		//如果传入Cancel代理为空，那么显示只有确认按钮的面板，否则显示含有两个按钮的面板
		messageBox.buttonWithCancelPanel.SetActive(delegateCancel != null);
		// Exactly one panel is active, chosen by whether a cancel callback exists; timeupFunc
		// reads this to decide which button to press.
		messageBox.buttonOnlyOKPanel.SetActive(delegateCancel == null);
		messageBox.onButtonOk = delegateOk;
		messageBox.onButtonCancel = delegateCancel;
		messageBox.followViewer = followViewer;

		//如果设置了等待消失时间，绑定消失计时器
		if (disappearTime > 0) 
		{
			// For example, a disappearTime of 3 closes the box 3 seconds later; 0 or a negative
			// value leaves it open until a button is pressed.
			messageBox.Invoke ("timeupFunc", disappearTime);
		}
	}

	/// <summary>
	/// 时间到了之后执行。如果含取消按钮面板有效的话，执行取消按钮方法。否则执行确认按钮。
	/// </summary>
	private void timeupFunc()
	{
		// When the two-button panel is active, a timeout counts as Cancel; otherwise it counts as
		// OK.
		if (buttonWithCancelPanel.activeInHierarchy) 
		{
			OnCancelButtonClicked ();
		} else 
		{
			OnSubmitButtonClicked ();
		}
	}

	private void followViewerFunc()
	{
		Vector3 eulerAngle = Camera.main.transform.rotation.eulerAngles;
		// Only the yaw is kept: a camera at (30, 90, 5) gives (0, 90, 0), so the box turns with
		// the viewer but stays upright.
		eulerAngle.x = eulerAngle.z = 0;
		transform.localRotation = Quaternion.Euler (eulerAngle);
	}
}
