/*
 * Two toggles pick how the subscription page sorts its list. Each handler shows or hides its
 * toggle's graphic to match the on state and writes its sort column into
 * SubscribePageView.Instance.Sortcol. It asks that page to reload only when the toggle turns on.
 * Start wires both listeners and then selects publish-time order as the default.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderToggleBtnManage : MonoBehaviour {
    //最新播放，订阅时间toggle按钮


    public Toggle TimeOrderBtn;
    public Toggle PlayOrderBtn;
    public ToggleGroup group;

    string Sortcol;
	void Start () {
        TimeOrderBtn.onValueChanged.AddListener(OnClickTimeBtn);
        PlayOrderBtn.onValueChanged.AddListener(OnClickplayBtn);
        OnClickTimeBtn(true);//默认进来前默认的排序
	}
	
    public void OnClickTimeBtn(bool ison)
    {
        TimeOrderBtn.isOn = ison;
        TimeOrderBtn.graphic.gameObject.SetActive(ison);
        SubscribePageView.Instance.Sortcol = "publishTime";
        if (ison) SubscribePageView.Instance.GetOrderTypeFun();
    }
    public void OnClickplayBtn(bool ison)
    {
        PlayOrderBtn.isOn = ison;
        PlayOrderBtn.graphic.gameObject.SetActive(ison);
        SubscribePageView.Instance.Sortcol = "playCount";
        if (ison) SubscribePageView.Instance.GetOrderTypeFun();
    }
}
