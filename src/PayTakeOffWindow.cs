/*
 * On enable, this countdown dialog takes the current PayData and refreshes its text every 0.3
 * seconds until m_RemainTime seconds have passed. It then hides the PayMeidaWarningView found two
 * parents up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PayTakeOffWindow :MonoBehaviour{
    #region 成员变量
    public Text ContentTip ;
    private PayData mPD;
    #endregion

    void OnEnable()
    {
        mPD=Singleton<PayMediaWarningManager>.Instance.GetCurrentPayDate();
        StopCoroutine(RelayTime());
        StartCoroutine(RelayTime());
    }
    IEnumerator RelayTime()
    {
        float sTime = Time.time;
        float t = mPD.m_RemainTime;
        while (Time.time - sTime < mPD.m_RemainTime)
        {
            // Adding 0.5 before the int cast rounds to the nearest second: with m_RemainTime 3, t
            // is 3.2 after 0.3 s and shows 3, and it is 0.9 after 2.6 s and shows 0.
            t = mPD.m_RemainTime + sTime - (Time.time) + 0.5f;
            // In the three-second tip mode the stored tip text is shown instead of the countdown.
            if (Singleton<PayMediaWarningManager>.Instance.mCurrentType == showType.Nor_ThreeTipDisappearWindow)
            {
                ContentTip.text =(mPD.m_tipString);
            }
            else
            {
                ContentTip.text = ((int)t).ToString() + "秒后自动退出";
            }
            yield return new WaitForSeconds(0.3f);
        }
        gameObject.transform.parent.parent.GetComponent<PayMeidaWarningView>().Hide(null);
        yield return null;
    }


}
