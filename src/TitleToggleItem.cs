/*
 * One publisher tab in the toggle bar. Selecting it loads that publisher into SubscribePageView
 * and restyles its label, and disabling it destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleToggleItem : MonoBehaviour{

    public SubscribeData data_;
    public Text toggleName;
    public Toggle toggle_Btn;

    private int primeFontSize = 18;
    private void Start()
    {
        toggle_Btn.onValueChanged.AddListener(OnToggleClick);
        // Joining the parent's ToggleGroup keeps only one tab on at a time. Start runs after
        // ShowToggle's direct OnToggleClick call, so that call reaches no listener.
        toggle_Btn.group = toggle_Btn.transform.parent.GetComponent<ToggleGroup>();
    }


    public void UpdateItemData(SubscribeData data)
    {
        this.data_ = data;
        toggleName.text = data_.name;
        toggleName.fontSize = 18;
    }

    /// <summary>
    /// 状态改变回调
    /// </summary>
    /// <param name="ison"></param>
    public void OnToggleClick(bool ison)
    {
        // The sort is reset to publishTime on every change, and only turning a tab on requests
        // data.
        SubscribePageView.Instance.Sortcol = "publishTime";
        if (ison) SubscribePageView.Instance.RequestAllData(data_);//但点击想看到时间线时就用时间线画风
        toggle_Btn.isOn = ison;
        toggle_Btn.graphic.gameObject.SetActive(ison);//不随高亮变化而变色
        SetTextStatus(ison);
    }

    /// <summary>
    /// 字体点击变化
    /// </summary>
    /// <param name="isOn"></param>
    private void SetTextStatus(bool isOn)
    {
        // On: white at size 20. Off: size 18 at 60% opacity.
        if (isOn) 
        {
            toggleName.color = Color.white;
            toggleName.fontSize = primeFontSize + 2;
        }
        else    
        {
            toggleName.fontSize = primeFontSize;
            toggleName.color = new Color(1, 1, 1, 0.6f);
        }
    }

    public void OnDestory()
    {
        toggle_Btn.onValueChanged.RemoveListener(OnToggleClick);
    }

    private void OnDisable() {
        // Deactivating the bar or the page destroys each tab, so RequestToggle later rebuilds them
        // from scratch.
        Destroy(gameObject);
    }

    private int GettypeLenth(string str)
    {
        if (str == "") return 0;
        int lenth = 0;
        System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
        byte[] bytestr = ascii.GetBytes(str);
        for (int i = 0; i <= bytestr.Length - 1; i++)
        {
            if (bytestr[i] == 63) lenth++;
            lenth++;
        }
        return lenth;
    }

}
