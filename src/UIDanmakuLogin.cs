/*
 * Runs a timed confirm prompt for the danmaku login. Show reuses the scene object named
 * WarningDanmakuLogin or instantiates the prompt resource. It writes the message into Bg/Text,
 * places and scales Bg, stores the notification id and turns the prompt to the head rotation.
 * Enabling the component opens the user's reticle and starts AutoClose, which answers as cancel
 * after StayDuration seconds; disabling it closes the reticle. Either answer posts a two-string
 * result to the stored id and destroys the object.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;  //Required when using Event data
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

public class UIDanmakuLogin : MonoBehaviour
{
    public static UIDanmakuLogin instance = null;
    /// <summary>
    /// Seconds before an unanswered prompt cancels itself; because it is static, the value applies
    /// to every instance.
    /// </summary>
    public static float StayDuration = 5f;

    public Button submitButton;
    public Button cancelButton;
    /// <summary>
    /// Static flag read in Update; while it is set, every enabled prompt copies the head rotation
    /// into its local rotation each frame.
    /// </summary>
    public static bool follow = false;

    public static UIDanmakuLogin GetInstence()
    {
        if (instance == null)
        {
            instance = new UIDanmakuLogin();
        }
        return instance;
    }

    private static int notificationHashcode;

    private void OnEnable()
    {
        SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.OpenRecticle();
        StartCoroutine(AutoClose());
    }

    private void OnDisable()
    {
        SynSingleton<MovieMgr>.Instance.CurrentUserData.recticle.CloseRecticle();
    }

    public void Update()
    {
        if (follow)
        {
            Quaternion headRot = RallaLia.VrInterface.GetHeadRotation();
            transform.localRotation = headRot;
        }
    }


    public void Show(string message, int notification = -1, float Z = 6.13f, float scale = 0.015f, bool followHead = false)
    {
        GameObject warnning = GameObject.Find("WarningDanmakuLogin");
        if (warnning != null)
        {
            var PanelScript = warnning.GetComponent<UILotteryResult>();
        }
        else
        {
            warnning = UITools.AddChildFromRes(null, ResourceDefine.UI_WARNING_DANMAKU_LOGIN_INFO);
        }
        warnning.gameObject.SetActive(true);

        Text bodytext = warnning.transform
            .FindChild("Bg")
            .transform
            .FindChild("Text")
            .GetComponentInChildren<Text>();


        bodytext.text = message;

        (warnning.transform
            .FindChild("Bg") as RectTransform).position = new Vector3(0f, 0.33f, Z);

        warnning.transform
            .FindChild("Bg").transform.localScale = Vector3.one * scale;

        // A value of -1 means no id was passed, so the id from an earlier Show stays in place; for
        // an int, GetHashCode returns the value itself.
        if (notification != -1)
        {
            notificationHashcode = notification.GetHashCode();
        }


        warnning.transform.rotation = RallaLia.VrInterface.GetHeadRotation();


    }


    IEnumerator AutoClose()
    {
        yield return new WaitForSeconds(StayDuration);
        OnCancelButtonClicked();

    }


    /// <summary>
    /// Hide this instance.
    /// </summary>
    public void Hide()
    {
        Destroy(gameObject);
    }

    public void OnSubmitButtonClicked()
    {
        // The second string is 1 for submit and 0 for cancel, and the first is 0 in both cases.
        string[] userInfo = { "0" + "", "1" + "" };
        NotificationCenter.GetInstance().PostNotification(notificationHashcode, userInfo);

        Hide();
    }

    public void OnCancelButtonClicked()
    {
        string[] userInfo = { "0" + "", "0" + "" };
        NotificationCenter.GetInstance().PostNotification(notificationHashcode, userInfo);

        Hide();
    }
}
