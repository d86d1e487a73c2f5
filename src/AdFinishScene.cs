/*
 * Hides the VR reticle at start and resumes the movie after the ad unless HtcAdData.IsWait is set,
 * in which case the flag is just cleared; destruction drops ContextManager's custom back handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using RallaLia;
using RallaLia.UI;

public class AdFinishScene: MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

        if (HtcAdData.IsWait == false)
        {
            VRUtil.DisplayOrHideReticle(false);
            MovieMgr.Instance.PlayAfterAD();
        }
        else
        {
            HtcAdData.IsWait = false;
            VRUtil.DisplayOrHideReticle(false);
        }
    }

    private void Update()
    {
    }

    void OnDestroy()
    {
        ContextManager.Instance.OnCustomBack = null;
    }
}
