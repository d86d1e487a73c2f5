/*
 * Keeps the camera-view buttons under this object in step with the scene's FootballCameraSlot.
 * Clicking a ChannelTrigger switches the slot. Slot-switch and refresh events move the selected
 * sprite to the button whose CameraSlot matches the current view. Start gathers the triggers and
 * subscribes to the current scene's events before Init.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
	public class ViewPositionChoose : MonoBehaviour
	{
		/// <summary>
		/// 视角按钮 正常状态
		/// </summary>
		[SerializeField]
		private Sprite normarSprite;

		/// <summary>
		/// 视角按钮 选中状态
		/// </summary>
		[SerializeField]
		private Sprite selectedSprite;


		/// <summary>
		/// 所有视角
		/// </summary>
		ChannelTrigger[] triggers;

		/// <summary>
		/// 当前选中视角
		/// </summary>
		ChannelTrigger currentTrigger;

		void Start ()
		{
			// Passing true includes inactive children.
			triggers = gameObject.GetComponentsInChildren<ChannelTrigger>(true);
			//监听
			SceneManager.CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSwitch);
			SceneManager.CurScene.Events.AddListener("on_refresh_slots", RefreshSlots);
			Init();
		}

		void Init(){

			var curSlot = SceneManager.CurScene.Get<FootballCameraSlot>().CurVisualBackground;
			for (int i = 0; i < triggers.Length; i++)
			{
				var trigger = triggers[i];
				trigger.Init();
				//设置为正常状态
				trigger.ChangeStateSprite (normarSprite);
				//注册回调
				trigger.clickEvent = ChannelTriggerEvent;
				//选中当前视角

				if (trigger.CameraSlot == curSlot)
				{
					// This also calls SwithSlot again with the slot that is already current.
					ChannelTriggerEvent(trigger);
				}
			}
		}

		//刷新视角列表
		void RefreshSlots(object msg){
			// Init redraws every button as normal, so the selection is found again below.
			Init();
			//更正选中视角
			if (currentTrigger != null)
			{
				//重置原选中视角
				currentTrigger.ChangeStateSprite(normarSprite);
			}
			//替换新视角
			var curSlot = SceneManager.CurScene.Get<FootballCameraSlot>().CurVisualBackground;
			var target= System.Array.Find<ChannelTrigger>(triggers,e=>e.CameraSlot==curSlot);
			if(target) {
				currentTrigger = target;
				currentTrigger.ChangeStateSprite(selectedSprite);
			}
		}

		//视角选中
		void ChannelTriggerEvent(ChannelTrigger trigger)
		{
			SceneManager.CurScene.Get<FootballCameraSlot>().SwithSlot(trigger.CameraSlot);

			//选中当前视角
			if (!currentTrigger)
			{
				currentTrigger = trigger;
				currentTrigger.ChangeStateSprite(selectedSprite);
			}
		}

		//切换视角的时候，重设选中的视角
		void OnSwitch(object msg){
			var arg=msg as Event_OnSwitchArgs;
			// Messages of another type, or with no cur slot, are ignored.
			if (arg == null || arg.cur == null) return;

			if (currentTrigger != null)
			{
				//重置原选中视角
				currentTrigger.ChangeStateSprite(normarSprite);
			}
			// If no button matches, the old one is drawn normal but stays in currentTrigger.
			var target = System.Array.Find<ChannelTrigger>(triggers, e => e.CameraSlot == arg.cur.VisualBackgroundType);
			if(target) {
				currentTrigger = target;
				currentTrigger.ChangeStateSprite(selectedSprite);
			}
		}
	}
}
