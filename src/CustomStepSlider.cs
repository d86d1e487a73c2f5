/*
 * Shows and sets the device volume or screen brightness as a whole number of tenths on a row of
 * CustomStep cells, with a percent label and a mute button. Values are read from and written to
 * PluginInterface, and cell index i stands for i+1 tenths. Input comes from cell clicks and
 * hovering, left/right slides, and a volume notification. LateUpdate polls the volume so outside
 * changes reach the row. currentPer holds the last value shown, and PrePer holds the value saved
 * when muting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class CustomStepSlider : MonoBehaviour, CustomEvent.ISlideHandler
{
    List<CustomStep> steplist;
    /// <summary>
    /// Value in tenths saved by the mute button and restored on unmute; it is -1 until the button
    /// is first pressed.
    /// </summary>
    int PrePer = -1;
    /// <summary>
    /// Set when hovering a Normal cell made a preview, so pointer exit knows to undo it; a click
    /// clears it so the chosen value stays.
    /// </summary>
    bool isEnterChange = false;
    Text title;
    Text percentText;
    List<EventTrigger> ets;
    public enum StepSliderType
    {
        TYPE_VOLUMN = 0,
        TYPE_BRIGHTNESS,
        TYPE_NONE,
    }
	//调节的类型
	//音量
	//亮度
	public StepSliderType sliderType = StepSliderType.TYPE_VOLUMN;
	int currentPer = 0; //弹框上显示的当前音量大小
	int max = 0;
    Image NosoundBtn;
    Sprite NorMalSound;
    Sprite HoverSound;
    public Text NoSoundTip;
    public void OnSlide(AxisEventData eventData)
    {
        Debug.Log("eventData.moveDir = " + eventData.moveDir);
        if (eventData.moveDir == MoveDirection.Left)
        {
            SetVolumeAddReduce(0);
        }
        else if (eventData.moveDir == MoveDirection.Right)
        {
            SetVolumeAddReduce(1);
        }
    }
    void Awake()
    {
        ets = new List<EventTrigger>();
		title = transform.FindChild("Text-Title").GetComponent<Text>();
		percentText = transform.FindChild("Text-Percent").GetComponent<Text>();
        NosoundBtn = transform.FindChild("BtnNoSound").GetComponent<Image>();
        NorMalSound = NosoundBtn.sprite;
        // The highlighted sprite doubles as the muted look; ListenVoiceState, OnEnable and
        // ClickNoSound tell the mute state by comparing sprite names against it.
        HoverSound = NosoundBtn.GetComponent<NewButton>().spriteState.highlightedSprite; 
		//找到所有子对象的step
        CustomStep[] lst = transform.GetComponentsInChildren<CustomStep>(true);
		steplist = new List<CustomStep>(lst);
        // Sorting by name makes list order, and so the value each cell stands for, follow the
        // cells' object names rather than their hierarchy order.
        steplist.Sort((x,y) => x.name.CompareTo(y.name));
		for (int index = 0; index < steplist.Count; index++)
		{
			steplist[index].Init();
            steplist[index].onClick = OnClick;
            steplist[index].onPointEnter = OnPointerEnter;
            steplist[index].onPointerOut = OnPointerOut;
		}
		// Sets max here in Awake, which Unity runs before OnEnable, so the percentage computed
		// there has its divisor.
		Init();
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, SetVolumeAddReduce);
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.GLOBAL_NOTIFY_VOLUMN, SetVolumeAddReduce);
    }

    void Init()
    {
        if (sliderType == StepSliderType.TYPE_VOLUMN)
        {
            title.text = "音     量";
            max = PluginInterface.getMaxVolume();
        }
        else if (sliderType == StepSliderType.TYPE_BRIGHTNESS)
        {
            title.text = "亮     度";
            max = 255;
        }
    }
    void ListenVoiceState()
    {
        // Posts notification 76 with true while the mute button shows the muted sprite and with
        // false otherwise.
        if (NosoundBtn.sprite.name == HoverSound.name)
            NotificationCenter.GetInstance().PostNotification(76, true);
        else
            NotificationCenter.GetInstance().PostNotification(76, false);
    }

    void OnEnable()
    { //在激活的时候设定百分比
		//需要根据当前的亮度和音量值进行初始化
        if (sliderType == StepSliderType.TYPE_VOLUMN)
        {
            int volume = PluginInterface.getCurrentVolume();
            // Example: volume 7 of max 15 gives 0.467, which rounds to 5 tenths and shows as 50%.
            // Mathf.RoundToInt rounds halves to the even number, so 2.5 becomes 2.
            float per = (float)((volume * 1.0f) / max);
            int percent = (Mathf.RoundToInt(per * 10));
			percentText.text = (percent*10).ToString() + "%";
            // Only a changed value redraws the cells and resets the mute button, so reopening at
            // the same volume keeps a muted look, and the next check dims the cells up to PrePer
            // again.
            if (percent != currentPer)
            {
                currentPer = percent;
                SetSliderPercent(percent);
                NosoundBtn.sprite = NorMalSound;
                NoSoundTip.text = "静音";
            }
            if (NosoundBtn.sprite.name == HoverSound.name)
            {
                SetSliderBlack(PrePer, true);
            }
        }
        else if (sliderType == StepSliderType.TYPE_BRIGHTNESS)
        {
            float lighting = PluginInterface.getScreenBrightness();
            // Example: brightness 128 of 255 gives 0.502, or 5 tenths, so five cells are selected
            // and round(0.5 × 255) = 128 is written back.
            lighting = (float)((lighting / max) * 1.0f);
            int percent = (Mathf.RoundToInt(lighting * 10));
			SetPropertPercent(percent);
			SetSliderPercent(percent);
        }
        ListenVoiceState();
    }

    void SetSliderPercent(int index)
    {
        Debug.Log("index = " + index);
		// Example: index 5 becomes 4, so cells 0 to 4 are selected and the rest go Normal; index 0
		// leaves every cell Normal.
		index -= 1; //要到跟最大值比较，steplist的index是从0开始的
		for (int i = 0; i < steplist.Count; i ++)
		{
            if (i <= index)
            {
                steplist[i].SetState(CustomStep.CustomStepState.Select);
            }
            else
            {
                steplist[i].SetState(CustomStep.CustomStepState.Normal);
            }
		}
    }

    void SetPropertPercent(int per)
    {
		percentText.text = (per*10).ToString() + "%"; //显示百分比
        if (sliderType == StepSliderType.TYPE_VOLUMN)
        {
			currentPer = per;
            PluginInterface.setVolumn(Mathf.RoundToInt((per / 10f) * max),false);
        }
        else if (sliderType == StepSliderType.TYPE_BRIGHTNESS)
        {
            PluginInterface.setBrightness(Mathf.RoundToInt((per / 10f) * max));
        }
        // Any value set here clears the muted look, so callers that mute assign the muted sprite
        // only after this call.
        NosoundBtn.sprite = NorMalSound;
        NoSoundTip.text = "静音";
        ListenVoiceState();
    }

    public void SetSliderBlack(int pPer, bool isBlack)
    {
		// The number of dimmed cells comes from the PrePer field. Cells below it show Transition
		// when isBlack is true and Select otherwise, and the rest show Normal.
		int PrePer = this.PrePer;
        for (int i = 0; i < steplist.Count; i++)
        {
			if (i < PrePer )
            {
                if (isBlack)
                {
                    steplist[i].SetState(CustomStep.CustomStepState.Transition);
                }
                else
                {
                    steplist[i].SetState(CustomStep.CustomStepState.Select);
                }
            }
            else
            {
                steplist[i].SetState(CustomStep.CustomStepState.Normal);
            }
        }
    }
    //静音按钮
    public void ClickNoSound()
    {
        //1. 表示没有按过   PrePer = percent    到5格的时候预跳转到设置为5格的情景     设置音量为 0
        if (PrePer == -1)
        {
            // Example of a first press at 6 tenths: PrePer becomes 6, cells 0 to 5 turn
            // Transition, the volume goes to 0, and the button takes the muted sprite.
            PrePer = currentPer;
            SetSliderBlack(PrePer, true);
            SetPropertPercent(0);
            NosoundBtn.sprite = HoverSound;
            NoSoundTip.text = "取消静音";
            ListenVoiceState();
            return;
        }

        //2. 按过的情况   按过几次 按过前音量信息 恢复到之前的情况
        if (NosoundBtn.sprite.name == HoverSound.name)
        {
            // Unmute: cells below PrePer go back to Select, and the saved value is written back to
            // the device.
            SetSliderBlack(PrePer, false);
            SetPropertPercent(PrePer);
            NosoundBtn.sprite = NorMalSound;
            NoSoundTip.text = "静音";
        }
        else if (NosoundBtn.sprite.name == NorMalSound.name)
        {
            // Muting at 0 keeps the older PrePer, so a later unmute still restores a nonzero
            // value.
            if (currentPer != 0)
                PrePer = currentPer;
            SetSliderBlack(PrePer, true);

            SetPropertPercent(0);
            NosoundBtn.sprite = HoverSound;
            NoSoundTip.text = "取消静音";
        }
        ListenVoiceState();
    }

    private void SetVolumeAddReduce(object pflag)
    {
        // The argument must be a boxed int: 0 lowers by one tenth and 1 raises by one, clamped to
        // 0–10. Any other value only reapplies the device's current level if it differs from
        // currentPer.
        int flag = (int)pflag;
        int volume = PluginInterface.getCurrentVolume();
        float per = (float)((volume * 1.0f) / max);
        int percent = (Mathf.RoundToInt(per * 10));
        if (flag == 0)
        {
            percent--;
            if (percent < 0)
                percent = 0;
        }
        else if (flag == 1)
        {
            percent++;
            if (percent > 10)
                percent = 10;
        }
        Debug.Log("调节音量 per0 = " + percent + " , currentPer1 = " + currentPer + " ,max = " + max);
        if (percent != currentPer)
        {
            SetPropertPercent(percent);
            SetSliderPercent(percent);
        }
    }
    void LateUpdate()
    {
        if (sliderType == StepSliderType.TYPE_VOLUMN)
        {
            int volume = PluginInterface.getCurrentVolume();
            //音量的大小还是根据比例进行计算得到
            float per = (float)((volume * 1.0f) / max);
            int percent = (Mathf.RoundToInt(per * 10));
            // After mute sets the volume to 0, currentPer is also 0, so this poll leaves the
            // dimmed cells alone.
            if (percent != currentPer)
            {
                //设置界面上显示的音量数值
                SetPropertPercent(percent);
                //设置界面上显示的音量大小
                SetSliderPercent(percent);
            }
        }
    }

    void OnClick(CustomStep obj)
    {
		// Example: clicking the third cell gives index 2, selects cells 0 to 2 and sets 3 tenths,
		// shown as 30%.
		int index = steplist.FindIndex(x => x == obj);
		for (int i = 0; i < steplist.Count; i++)
		{
			if (i <= index )
			{
                steplist[i].SetState(CustomStep.CustomStepState.Select);
                NosoundBtn.sprite = NorMalSound;
                // Clearing isEnterChange stops the following pointer exit from undoing the clicked
                // selection.
                isEnterChange = false;
			}
			else
			{
                steplist[i].SetState(CustomStep.CustomStepState.Normal);
			}
		}
		SetPropertPercent(index + 1);
    }

    void OnPointerEnter(CustomStep obj)
    {
        int index = steplist.FindIndex(x => x == obj);
        // Previews only from a Normal cell: lower Normal cells turn Transition and the hovered one
        // turns Select, while cells already selected keep their state.
        if (steplist[index].State == CustomStep.CustomStepState.Normal)
        {
            for (int i = 0; i < steplist.Count; i++)
            {
                if (i < index)
                {
                    if (steplist[i].State == CustomStep.CustomStepState.Normal)
                    {
                        steplist[i].SetState(CustomStep.CustomStepState.Transition);
                    }
                }
                else if (index == i)
                {
                    isEnterChange = true;
                    steplist[i].SetState(CustomStep.CustomStepState.Select);
                }
            }
        }
    }

    void OnPointerOut(CustomStep obj)
    {
        int index = steplist.FindIndex(x => x == obj);
        if (!isEnterChange)
            return;
        
        for (int i = 0; i < steplist.Count; i++)
        {
            if (i <= index)
            {
                // Transition cells up to the hovered one go back to Normal. The hovered cell,
                // shown as Select, falls to the second branch and is reset to Normal too.
                if (steplist[i].State == CustomStep.CustomStepState.Transition)
                {
                    steplist[i].SetState(CustomStep.CustomStepState.Normal);
                } else if (index == i)
                {
                    if (isEnterChange)
                    {
                        steplist[i].SetState(CustomStep.CustomStepState.Normal);
                        isEnterChange = false;
                    }
                }
            }
        }
    }


}
