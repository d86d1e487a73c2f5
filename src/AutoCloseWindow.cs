/*
 * Closes an interactive panel after a period with no input. Enabling the panel hands OnClose to
 * TimeManager with S_Time, and each interaction through OnInteract restarts that countdown.
 * Disabling the panel detaches it. When the countdown ends, OnClose fires the closeCB event, so
 * what closing does is set up on that event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using CustomEvent;
/// <summary>
/// 使用说明：
///    1.此脚本功能是用于将电影中的菜单栏自动关闭
///    2.将此脚本绑定到含有界面交互的总面板上
///    3.设置一个自动关闭的时间状态，目前设置为5秒
/// </summary>
public class AutoCloseWindow : MonoBehaviour, IInteractHandler
{
    public UnityEvent closeCB;
    static readonly int S_Time = 5; //设置的时间状态
    bool bInteract; //主要是判断用户是否有在进行点击事件
    private bool bFirst = true; //判断第一次进入
    public void Awake()
    {
        bInteract = false;
        bFirst = true;
    }
    void Start()
    {
        bFirst = true;
    }

    public void OnEnable()
    {
        if (bFirst){
            TimeManager.Instance.SetTime(S_Time, OnClose);
        }
    }

    //当用户操作界面时，时间状态需要清0，重新计时
    public void OnInteract(BaseEventData eventData)
    {
        // Detaching before registering again restarts the countdown from S_Time instead of leaving
        // the earlier one to run on.
        TimeManager.Instance.DetachOneFun(OnClose);
        TimeManager.Instance.SetTime(S_Time, OnClose);
        bInteract = true;
    }

    public void HideWindow()
    {
        gameObject.SetActive(false);
    }

    private void OnClose()
    {
        if (closeCB != null)
        {
            closeCB.Invoke();
        }
    }

    void OnDisable()
    {
        TimeManager.Instance.DetachOneFun(OnClose);
    }
}
