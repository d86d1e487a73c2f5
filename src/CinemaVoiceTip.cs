/*
 * Shows a countdown tip. ShowVoiceTip activates the canvas and runs a coroutine that counts the
 * text down and fills the ring until the given seconds pass, then hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CinemaVoiceTip : MonoBehaviour {

    public Image countdown_ring; //图片
    public Text countdown;      //文字
    public GameObject sprite;   //音符
    public GameObject canvas;
    private Task task_;             //定时


    private int time;   //倒计时时间

    public void ShowVoiceTip(int totalTime)
    {
        canvas.SetActive(true);
        time = totalTime;
        StartCoroutine(CountDownJiShi());
    }

    IEnumerator CountDownJiShi()
    {
        float b = Time.time;

        while (Time.time - b < time)
        {
            // The text shows the remaining seconds truncated, and the fill is elapsed / time. For
            // time 5 after 1.3 s, the text reads 3 and the ring is 0.26 full; a time of 0 or less
            // skips the loop.
            countdown.text = ((int)(time + b - Time.time)).ToString();
            countdown_ring.fillAmount = (float)(Time.time - b) / time;
            yield return new WaitForSeconds(0.001f);
        }
        countdown_ring.fillAmount = 1;

        canvas.SetActive(false);
    }

    void ChangeTimeStr()
    {
        countdown.text = time.ToString();
        countdown.SetAllDirty();

        // Shows the value, then decrements, so time 2 displays 2, 1 and 0 one second apart before
        // it stops.
        time--;

        if(time >= 0)
        {
            TimeManager.Instance.SetTime(1f,ChangeTimeStr);
        }
    }

    public void CloseVoiceTip()
    {
        canvas.SetActive(false);
    }

    void OnDestroy()
    {
        TimeManager.Instance.DetachOneFun(ChangeTimeStr);
    }
}
