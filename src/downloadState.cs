/*
 * Shows the caching state of a download button. Each state swaps the normal view for a status
 * label and makes the button ignore clicks. An error also greys the whole button and asks
 * PayMediaWarningManager for a tip.
 */
using UnityEngine;
using UnityEngine.UI;

public class downloadState : MonoBehaviour {

    public Text normalText;
    public Text download;
    public Image img;
    public Image downloadlogo;
    public GameObject normalState;
    // Use this for initialization
    void Start ()
    {
       
    }

    /// <summary>
    /// Greys the background, logo and both labels to alpha 0.5 and disables clicks; the label text
    /// defaults to "不可缓存".
    /// </summary>
    public void SetUIUnableDownlaod(string text = "不可缓存")
    {
        Color color = new Color(1, 1, 1, 0.5f);
        img.color = color;
        img.raycastTarget = false;
        downloadlogo.color = color;
        download.color = color;
        normalText.color = color;
        normalState.SetActive(false);
        download.gameObject.SetActive(true);
        download.text = text; 
    }

    public void SetStatue(DownloadStatu statu,float process)
    {
        normalState.SetActive(false);
        download.gameObject.SetActive(true);
        // Every status, even one not listed below, hides the normal view and disables clicks.
        img.raycastTarget = false;
        if (statu == DownloadStatu.Loading)
        {
            Debug.Log("Loading");
            // process is a fraction: 0.456 shows as 46%, since "f0" rounds to whole percent.
            download.text = "缓存中" + (process*100).ToString("f0") + "%";
        }
        else if (statu == DownloadStatu.Complete)
        {
            download.text = "已缓存";
        }
        else if (statu == DownloadStatu.Error)
        {
            Debug.Log("Error");
            // Reuses the grey-out with a different label, then shows the same error text as a tip.
            SetUIUnableDownlaod("缓存错误");
            Singleton<PayMediaWarningManager>.Instance.CheckPaycallBack(showType.Nor_ThreeTipDisappearWindow,"缓存错误!",3);
        }
        else if (statu == DownloadStatu.Stop)
        {
            download.text = "暂停缓存";
        }
        else if (statu == DownloadStatu.Wating)
        {
            download.text = "缓存等待中";
        }
    }
}
