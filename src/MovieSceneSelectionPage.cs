/*
 * Scene selection page that registers with RecticleManager while enabled and exposes itself
 * through _instance. Items call SelectScene, which posts a play-mode switch with the chosen
 * SpaceMode and hides the window through AutoCloseWindow.
 */
using UnityEngine;
using RallaLia.UI;

/// <summary>
/// 电影选择界面
/// </summary>
public class MovieSceneSelectionPage : UITransitionView
{
    public VideoDetail detail;
    public VideoBrief brief;

    public static MovieSceneSelectionPage _instance;

    public void SelectScene(SpaceMode spaceMode)
    {
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.SWITCH_PLAY_MODE,spaceMode);
        GetComponent<AutoCloseWindow>().HideWindow();
    }

    void Awake()
    {
        _instance = this;
    }

    void OnEnable()
    {
        SynSingleton<RecticleManager>.Instance.AddGameObject(gameObject);
    }

    void OnDisable()
    {
        SynSingleton<RecticleManager>.Instance.DeleteGameObject(gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
