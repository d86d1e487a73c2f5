/*
 * A VR lottery result prompt. Show reuses the scene object named WarningLotteryResult or
 * instantiates it, places its Bg at depth Z with the given scale, opens the reticle and turns the
 * panel to the head rotation. Joining posts a pause, registers BoxActivity's resume handler and
 * asks the plugin for the gift view. Cancelling requests the box time again. Both close the
 * reticle and destroy the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

public class UILotteryResult : MonoBehaviour {

    public static UILotteryResult instance = null;
    public static UILotteryResult GetInstence() {
        if (instance == null) {
            instance = new UILotteryResult();
        }
        return instance;
    }

    /// <summary>
    /// Static, so one flag governs every instance; while it is true, Update copies the head
    /// rotation each frame.
    /// </summary>
    public static bool follow = false;
    public void Update() {
        if(follow){
            Quaternion rot = VrInterface.GetHeadRotation();

            transform.localRotation = rot;
        }
    }


    public void Show(float Z = 299f, float scale = 1f, bool followHead = false) {
        GameObject lot = GameObject.Find("WarningLotteryResult");

        if (lot != null) {
            UILotteryResult uirs = lot.GetComponent<UILotteryResult>();
        } else {
            lot = UITools.AddChildFromRes(null, RallaLia.AutoResourceDefine.WarningLotteryResult);
        }

        lot.gameObject.SetActive(true);

        // Sets the world position, so the default Z of 299 puts Bg 299 units along the world z
        // axis.
        lot.transform.FindChild("Bg").GetComponent<RectTransform>().position = new Vector3(0f, 0f, Z);
        lot.transform.FindChild("Bg").transform.localScale = Vector3.one * scale;
        MovieMgr.Instance.CurrentUserData.recticle.OpenRecticle();

        lot.transform.rotation = VrInterface.GetHeadRotation();
    }

    public void Hide() {
        MovieMgr.Instance.CurrentUserData.recticle.CloseRecticle();
        // Destroys the object this component is on, so the button handlers must run on the shown
        // panel's own component.
        GameObject.Destroy(this.gameObject);
    }

    void OnEnable() {
    }

    // 默认取消
    IEnumerator AutoHide() {
        Debug.Log("自动取消");
        float rote = 5f;
        yield return new WaitForSeconds(rote);
        OnCancelLotteryBtn();
    }

    // 参与
    public void OnGetLotteryBtn(){
        // The pause request is posted before the resume observer is added, so its handlers run
        // before BoxActivity listens for the Unity resume.
        NotificationCenter.GetInstance().PostNotification(UIEvent.NOTICE_ReceivDATA_PAUSE, null);

        NotificationCenter.GetInstance().AddObsever(NotificationDefine.VRMANAGER_UNITYRESUME,
        BoxActivity.Getinstance().NoticeFinishBackResume);

        TreatureBoxManager.Getinstance().AccessLotteryAward();
        Hide();
    }
    // 取消
    public void OnCancelLotteryBtn(){
        TreatureBoxManager.Getinstance().Access_BoxTime();
        Hide();
    }
}
