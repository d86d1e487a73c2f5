/*
 * Runs one pooled bullet-comment text. Reset sets the message, fades its color in with DOTween and
 * starts SpeedMove, which turns the object about Y from StartY while the m_AngerCheck counter
 * falls. Update hides the object when it is 26 seconds old or the counter passes its limit, but
 * only if no duration was given; a duration above 1 is timed by DelayTimeRec instead. Once hidden,
 * OnDisable puts the object back into the queue passed to Reset so the caller can reuse it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class DanMuText : MonoBehaviour
{
    public int StartY;
    public int Speed;
    public Text m_Text;
    /// <summary>
    /// Key 0 (white) is the fallback Reset uses when the color string can't be parsed.
    /// </summary>
    Dictionary<int, Color> m_ColorDic = new Dictionary<int, Color>();

    float delTime = 0f;

    float m_duration;

    public RectTransform ImageRect;

    MeshCollider CurverMeshRotate;

    CurvedUIRaycaster CurverRaycaster;

    Queue<GameObject> m_Texts;

    public void Awake()
    {
        Color c = new Color(1f, 1f, 1f, 1f);
        Color c1 = new Color(97f / 255f, 195f / 255f, 234f / 255f, 1f);
        
        m_ColorDic.Add(0, c);
        m_ColorDic.Add(1, c1);

        //消息开始位置
        StartY = 220;
        //消息运动速度
        Speed = 15;
    }

    /// <summary>
    /// Falls from StartY at 3 × Speed per second; with StartY 220 and Speed 15 it drops 45 per
    /// second and reaches the StartY − 270 limit of −50 after 6 seconds.
    /// </summary>
    float m_AngerCheck;

    public void Update()
    {
        // Checks run only on every fifth frame, so hiding can lag by a few frames.
        if (Time.frameCount % 5 != 0)
        {
            return;
        }
        //消息若显示超过一定时间，则主动删除
        if (Time.time - delTime > 26f || m_AngerCheck < StartY - 270)
            if (m_duration == 0)
            {
                gameObject.SetActive(false);
            }

        // The MeshCollider and CurvedUIRaycaster on the text are looked up until found and then
        // switched off, so later frames skip the lookup.
        if (null == CurverMeshRotate)
        {
            CurverMeshRotate = m_Text.GetComponent<MeshCollider>();
            if (null != CurverMeshRotate)
            {
                CurverMeshRotate.enabled = false;
            }
        }
        if (null == CurverRaycaster)
        {
            CurverRaycaster = m_Text.GetComponent<CurvedUIRaycaster>();
            if (null != CurverRaycaster)
            {
               CurverRaycaster.enabled = false;
            }
        }
    }

    /// <summary>
    /// Expects "#RRGGBB": characters 1–2, 3–4 and 5–6 are read as hex, so "#ff8000" gives (1,
    /// 0.502, 0); a shorter string or non-hex digits throw, which Reset catches.
    /// </summary>
    public Color colorHx16toRGB(string strHxColor)
    {
        int rgb_r_16;
        int rgb_g_16;
        int rgb_b_16;
        rgb_r_16 = int.Parse(strHxColor.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
        rgb_g_16 = int.Parse(strHxColor.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
        rgb_b_16 = int.Parse(strHxColor.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
        Color color = new Color((float)(rgb_r_16) / 255.0f, (float)(rgb_g_16) / 255.0f, (float)(rgb_b_16) / 255.0f);
        return color;
    }

    IEnumerator DelayTimeRec(float m_duration)
    {
        m_duration = Time.time + m_duration;
        // The deadline is checked once per second, so hiding can come up to a second late.
        while (m_duration - Time.time >0f)
        {
            yield return new WaitForSeconds(1);
        }
        gameObject.SetActive(false);
        m_duration = 0;
        yield return null;
    }

    public void Reset(Queue<GameObject> Texts, string textstr, string colorStr, bool IsMySelf , long duration = 0)
    {
        m_duration = duration;
        // Only durations above 1 second start the timer; a zero duration leaves hiding to the age
        // check in Update.
        if (duration > 1)
        {
            StopCoroutine("DelayTimeRec");
            StartCoroutine("DelayTimeRec", duration);
        }

        m_Text.text = textstr;
        // Starts fully transparent so that DOColor below fades it to the target color over 3
        // seconds.
        m_Text.color = new Color(1,1,1,0f);
        if (null != ImageRect)
        {
            ImageRect.sizeDelta = new Vector2(10, 28);
            ImageRect.gameObject.SetActive(false);
        }


        // Own messages are forced to white, get their background sized to the text after 0.1 s,
        // and log a "danmu" activity for the current video.
        if (IsMySelf)
        {
            colorStr = "#ffffff";
            Invoke("ReSetImage", 0.1f);
            var detail = SynSingleton<MovieMgr>.Instance.CurrentUserData.CurrentVideoDetail;
            var curpage = new PagePerStruct();
            curpage.currentPageId = "liveDetails";
            curpage.nextPageId = "liveDetails";
            curpage.topicPageId = detail.Id;
            curpage.topicName = detail.Title;
            SynSingleton<ActivityLogMgr>.Instance.DownloadAndGetLog(curpage, "danmu");
        }
        Color targetColor;
        try { targetColor = colorHx16toRGB(colorStr); }
        catch (System.Exception) { targetColor = m_ColorDic[0]; }
        m_Text.DOColor(targetColor, 3.0f);
        m_Texts = Texts;
        // SpeedMove restarts from StartY on each reuse; stopping it by name first keeps a second
        // rotation from stacking on a recycled object.
        StopCoroutine("SpeedMove");
        transform.eulerAngles = new Vector3(0f, StartY, 0f);
        StartCoroutine("SpeedMove", Texts);
    }

    void ReSetImage()
    {
        if (ImageRect != null)
        {
            ImageRect.sizeDelta = new Vector2(m_Text.GetComponent<RectTransform>().sizeDelta.x, 28);
            ImageRect.gameObject.SetActive(true);
        }
    }

    //总是隐藏而不删除游戏物体， 提高效能。不频繁创建销毁
    void OnDisable()
    {
        // Hiding instead of destroying; the object is returned to the shared queue only when it is
        // itself hidden.
        gameObject.SetActive(false);
        if (m_Texts != null && !gameObject.activeSelf) m_Texts.Enqueue(this.gameObject);
    }


    IEnumerator SpeedMove(Queue<GameObject> Texts)
    {
        transform.eulerAngles = new Vector3(0f, StartY, 0f);
        delTime = Time.time;
        m_AngerCheck = StartY;
        float z = transform.eulerAngles.y;
        while (true)
        {
            // Turns 1.5 × Speed degrees per second about Y, half the rate at which m_AngerCheck
            // falls.
            transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y - Speed * Time.deltaTime * 1.5f, 0f);
            m_AngerCheck -= Speed * Time.deltaTime * 3f;
            z = transform.eulerAngles.y;
            yield return -1;
        }
    }

    //旋转版本：可以调整速度
    IEnumerator SpeedMove_Tmp()
    {
        transform.eulerAngles = new Vector3(0f, StartY, 0f);
        delTime = Time.time;
        m_AngerCheck = StartY;
        float z = transform.eulerAngles.y;
        while (true)
        {
            transform.Rotate(0f, -Speed * Time.deltaTime * 2.5f, 0f);
            m_AngerCheck -= Speed * Time.deltaTime * 2.5f;
            z = transform.eulerAngles.y;
            yield return -1;
        }
    }
}
