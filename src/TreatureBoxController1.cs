/*
 * Drives a VR treasure box through one lottery round: a countdown, an openable state, opening on
 * click or a 3-second gaze, then a prize card with effects. Notifications registered in Awake
 * start the countdown, deliver win or loss results, reset the box and toggle its visibility.
 * OpenBox passes the request to BoxActivity, and WinPrize or LossPrize build the card and trigger
 * the opening. IsBoxOpen and CardAnimationFinsh are public and not called here; they show the
 * card, then destroy it and call FinshRound, which resets the box and posts the result.
 * BoxAvailableForOpen gates every way of opening, and Update keeps the box turned to the head's
 * yaw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RallaLia;
using RallaLia.UI;

/// <summary>
/// 宝箱状态
/// 1. 开启时红色
/// 2. 进入倒计时倒计时结束时光圈消失恢复成白色
/// 3. 开始倒计时金色
/// </summary>
public class TreatureBoxController1 : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{

    /// <summary>
    /// Set to this component in Awake, or filled lazily by GetInstance from the box object held by
    /// TreatureBoxManager.
    /// </summary>
    private static TreatureBoxController1 _instance;

    /// <summary>
    /// 箱子底部
    /// </summary>
    public GameObject StartBelt;
    /// <summary>
    /// 改变箱子
    /// </summary>
    public GameObject FinishBelt;




    //卡片实例

    [Space(20)]
    private Animator cardShow;
    /// <summary>
    /// These card references and the result text are assigned by SetPrizeCard from a freshly loaded
    /// card, so they are only usable after a win or loss result has arrived.
    /// </summary>
    private Renderer CardCover;
    private Renderer PrizePic;
    private GameObject SmokeEffect;
    private TextMesh result;
    private GameObject resultCard;

    //宝盒的信息提示
    public GameObject BoxInfo;
    //宝盒实例
    public GameObject giftBox;
    /// <summary>
    /// Its game object is also the only click target accepted by OnPointerClick, and
    /// DestroyAllWithSmoke hides it.
    /// </summary>
    public Animator openboxAnimation;
    /// <summary>
    /// Cached by CreatCountDownRing, so it stays null until the first gaze at an openable box.
    /// </summary>
    private Animator CountDownRing;


    private string prizePic;

    /// <summary>
    /// Last head rotation seen; Update compares only its y (yaw) with the current head to decide
    /// when to turn the box.
    /// </summary>
    private Vector3 HeadExRot;

    /// <summary>
    /// 开启红色宝盒
    /// </summary>
    public Renderer boxrenderer;

    /// <summary>
    /// Taken from the first child of the open-box effect loaded in SetOpenBoxEffect.
    /// </summary>
    private ParticleSystem OpenBoxEffect;

    private ParticleSystem FireWorksEffect;

    /// <summary>
    /// 宝盒可以点击开始游戏
    /// </summary>
    private bool BoxAvailableForOpen = false;

    // 宝箱大幅晃动是否已开始
    private bool trembleStarted = false;

    /// <summary>
    /// True between pointer enter and exit; BoxTremble pauses while it is set.
    /// </summary>
    private bool GazeAtBox = false;

    /// <summary>
    /// 开箱倒计时光环
    /// </summary>
    public GameObject _CountDownRing = null;

    public TreatureBoxController1()
    {

    }

    /// <summary>
    /// When nothing is cached, asks TreatureBoxManager to load the box if it has none, then takes
    /// this component from the manager's box object.
    /// </summary>
    public static TreatureBoxController1 GetInstance()
    {
        if (_instance == null)
        {
            if (null == TreatureBoxManager.Getinstance().treasureBox)
            {
                Debug.LogError("加载2");
                TreatureBoxManager.Getinstance().Load_TreasureBox();
                _instance = TreatureBoxManager.Getinstance().treasureBox.GetComponent<TreatureBoxController1>();
            }
            else
            {
                _instance = TreatureBoxManager.Getinstance().treasureBox.GetComponent<TreatureBoxController1>();
            }
        }
        return _instance;
    }


    void Awake()
    {
        // Seeded with the current head rotation so the first Update only turns the box if the head
        // has moved since.
        HeadExRot = RallaLia.VrInterface.GetHead().transform.rotation.eulerAngles;
        _instance = GetComponent<TreatureBoxController1>();
        // Starts with the plain start belt shown and the finished belt hidden.
        ChangeBoxBelt(false);

        boxrenderer.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CoverNormal) as Texture;
        BoxInfo.GetComponentInChildren<TextMesh>().GetComponent<Renderer>().material.renderQueue = 3000;
        // OnDestroy removes these same six event and handler pairs, so any subscription added here
        // needs a matching removal there. ResetTreasureBox answers both the conceal and the
        // network-error events.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.TREASURE_BOX_RESULET_WINPRIVZE, WinPrize);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.TREASURE_BOX_RESULET_LOSSPRIZE, LossPrize);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.TREASURE_BOX_START, StartTreasureBox);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.CONCEAL_TREASURE_BOX, ResetTreasureBox);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.TREASURE_BOX_ON_NET_ERROR, ResetTreasureBox);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.NOTICE_TREASUREBOX_OPEN, ControlBoxVisible);
        // The box stays hidden until a start or visibility notification shows it.
        this.giftBox.SetActive(false);
    }

    public void Update()
    {
        // Exact float comparison on yaw: any change, however small, re-aligns the box.
        if (RallaLia.VrInterface.GetHead().transform.rotation.eulerAngles.y != HeadExRot.y)
        {
            RePosititonTreasureBox();
            HeadExRot = RallaLia.VrInterface.GetHead().transform.rotation.eulerAngles;
        }

        // 添加指针检测.每10帧执行一次.
        if (Time.frameCount % 10 == 0)
        {
            // Every tenth frame (frames 10, 20, 30 and so on) the reticle manager is told to add
            // or drop this object, depending on whether the box is showing.
            if (giftBox.activeSelf)
            {
                RecticleManager.Instance.AddGameObject(this.gameObject);
            }
            else
            {
                RecticleManager.Instance.DeleteGameObject(this.gameObject);
            }
        }
    }

    private void ControlBoxVisible(object x)
    {
        // Only acts while the movie scene is active; in other scenes the notification does
        // nothing.
        if (ContextManager.Instance.ActiveScene == ContextDefine.scene_movie) {//电影项目中处于影片的content中
            Debug.Log("收到轮询控制宝箱的显示状态" + x.ToString());
            // The payload goes through Convert.ToBoolean, so a bool or a string such as "true"
            // both work. Showing the box also resets it to a closed state that cannot be opened
            // yet.
            bool isorno = System.Convert.ToBoolean(x);
            if (giftBox) giftBox.SetActive(isorno);
            if (isorno)
            {
                ResetAllState();
                isBoxOpen = false;
                BoxAvailableForOpen = false;
            }
        }
    }

    private void RePosititonTreasureBox()
    {
        // Only yaw is copied; pitch and roll are zeroed so the box stays upright.
        transform.rotation = Quaternion.Euler(0, RallaLia.VrInterface.GetHead().transform.rotation.eulerAngles.y, 0);
    }

    public void OnDestroy()
    {
        Debug.Log("=======================>================OnDestroy");
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.TREASURE_BOX_RESULET_WINPRIVZE, WinPrize);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.TREASURE_BOX_RESULET_LOSSPRIZE, LossPrize);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.TREASURE_BOX_START, StartTreasureBox);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CONCEAL_TREASURE_BOX, ResetTreasureBox);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.TREASURE_BOX_ON_NET_ERROR, ResetTreasureBox);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.NOTICE_TREASUREBOX_OPEN, ControlBoxVisible);
    }

    public void Access_ActivityReset(string id)
    {
        // Hides the box and writes the given id as the code in HttpActivityConsult's send data,
        // with first_consult set to true.
        if (null != giftBox)
        {
            giftBox.SetActive(false);
        }
        HttpActivityConsult.GetInstance().first_consult = true;
        HttpActivityConsult.GetInstance().m_stSendData.code = id;
    }

    public void OnEnable()
    {
        Debug.Log("=======================>================OnEnable");
    }

    public void OnDisable()
    {
        Debug.Log("=======================>================OnDisable");
    }
    /// <summary>
    /// 开始宝盒
    /// </summary>
    /// <param name="senconds"></param>
    public void StartTreasureBox(object senconds)
    {
        Debug.Log(senconds + "开始宝盒StartTreasureBox");
        giftBox.SetActive(true);
        // The payload is the countdown length in seconds. Any running countdown is stopped first,
        // so a repeated start restarts the timer instead of running two.
        int time = System.Convert.ToInt32(senconds);
        if (null != boxCountDown) StopCoroutine(boxCountDown);
        boxCountDown = StartCoroutine(CountDown(time));
    }

    Coroutine boxCountDown = null;

    /// <summary>
    /// 显示时间
    /// </summary>
    /// <returns></returns>
    private string ShowTime(int seconds)
    {
        // Splits seconds into minutes and seconds, each padded to two digits: 125 gives 2 and 5,
        // shown as 02:05. The text is written to the box label as well as returned.
        string time = null;
        int min = seconds / 60;
        int sec = seconds % 60;
        time = "还剩 " + min.ToString().PadLeft(2, '0') + ":" + sec.ToString().PadLeft(2, '0');
        BoxInfo.GetComponentInChildren<TextMesh>().text = time;
        return time;
    }

    /// <summary>
    /// 倒计时时间
    /// </summary>
    /// <param name="sec"></param>
    /// <returns></returns>
    private IEnumerator CountDown(int sec)
    {

        // Shows the full time at once, then ticks once per second: with sec = 3 the label reads
        // 00:03, 00:02, 00:01, 00:00 over three seconds.
        ShowTime(sec);

        while (sec > 0)
        {
            yield return new WaitForSeconds(1f);
            sec--;
            ShowTime(sec);
        }

        // Only true when sec is exactly 0; a negative start skips the loop and leaves the box
        // closed. At zero the box becomes openable, turns gold and starts trembling.
        if (sec == 0)
        {
            BoxAvailableForOpen = true;
            BoxInfo.GetComponentInChildren<TextMesh>().text = "打开看看吧";
            this.boxrenderer.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CountGold) as Texture;
            FinishBelt.GetComponent<Renderer>().material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CountGold) as Texture;
            StartBelt.GetComponent<Renderer>().material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CountGold) as Texture;
            // trembleStarted keeps a single BoxTremble loop; nothing in this class resets it, so
            // later rounds reuse that loop.
            if (!trembleStarted)
            {
                StartCoroutine(BoxTremble());
                trembleStarted = true;
            }

        }
    }

    /// <summary>
    /// 宝箱大幅抖动效果 3秒钟
    /// </summary>
    /// <returns></returns>
    private IEnumerator BoxTremble()
    {
        Debug.Log("box tremble");
        // Runs until this object is deactivated or destroyed. It polls each frame while the user
        // gazes or the box cannot be opened, and otherwise fires the tremble trigger every 3
        // seconds.
        while (true)
        {
            // 如果在凝视或者宝箱没有激活,等待下一帧
            if (GazeAtBox || !BoxAvailableForOpen)
            {
                yield return null;
            }
            else
            {
                openboxAnimation.SetTrigger("tremble");
                yield return new WaitForSeconds(3);
            }
        }
    }
    /// <summary>
    /// 当用户没有参与抽奖的收到的结果
    /// </summary>
    /// <param name="x"></param>
    public void ResetTreasureBox(object x)
    {
        Debug.Log("收到用户不参与抽奖,什么也不干");
        // Makes the box openable again without touching the countdown, textures or belts.
        BoxAvailableForOpen = true;
        BoxInfo.GetComponentInChildren<TextMesh>().text = "打开看看吧";
    }


    /// <summary>
    /// 用户收到终止指令时立即被销毁并放出烟花
    /// </summary>
    public void DestroyAllWithSmoke()
    {
        Debug.Log("DestroyAllWithSmoke");
        // Hides the animated box and its label, then starts the smoke; CheckSmokeFinish destroys
        // this whole object once the smoke stops.
        this.openboxAnimation.gameObject.active = false;
        BoxInfo.active = false;
        SetSmokeAndPlay();
    }

    /// <summary>
    /// 抽奖结果显示
    /// </summary>
    private bool isBoxOpen = false;
    public void IsBoxOpen()
    {
        // Needs SetPrizeCard to have run, since cardShow comes from the loaded card. Fireworks
        // play only when the latest result was a win.
        Debug.Log("宝盒打开完毕");
        isBoxOpen = true;
        cardShow.SetTrigger("Enter");
        BoxVisible(false);
        if (WinFlag)
        {
            SetFireWorks();
            FireWorksEffect.Play();
        }
    }

    private void BoxVisible(bool boxvisible)
    {
        boxrenderer.enabled = boxvisible;
        FinishBelt.active = boxvisible;
        StartBelt.active = boxvisible;
        BoxInfo.active = boxvisible;
    }
    /// <summary>
    /// 卡片动画播放完成
    /// </summary>
    public void CardAnimationFinsh()
    {
        Debug.Log("card animation has finished");
        // The card, and after a win the fireworks, are destroyed after 2 seconds, and FinshRound
        // runs after the same delay. Invoke finds FinshRound by its string name, so the two must
        // stay in sync.
        Destroy(cardShow.gameObject, 2);
        if (WinFlag)
        {
            // Once destroyed, Unity's null check makes SetFireWorks load a fresh effect on the
            // next win.
            Destroy(FireWorksEffect.gameObject, 2);
        }
        this.Invoke("FinshRound", 2);

    }

    /// <summary>
    /// Set by WinPrize or LossPrize, then read by IsBoxOpen, CardAnimationFinsh and FinshRound, so
    /// it always describes the latest result.
    /// </summary>
    private bool WinFlag = false;
    private void FinshRound()
    {
        ResetAllState();
        NotificationCenter.GetInstance().PostNotification(NotificationDefine.NOTICE_LOTTERY_RESULT, WinFlag);
    }

    private void ResetAllState()
    {
        // Restores the closed look: visible box, plain belt and normal cover texture.
        // BoxAvailableForOpen is left as it is.
        BoxVisible(true);
        ChangeBoxBelt(false);
        isBoxOpen = false;
        boxrenderer.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CoverNormal) as Texture;
    }



    /// <summary>
    /// 开自己宝盒
    /// </summary>
    public void OpenBox()
    {
        // Stops a pending gaze countdown so it cannot call OpenBox a second time, and blocks
        // further opens until a reset or a finished countdown allows them.
        if (null != countDownCoroutine)
        {
            StopCoroutine(countDownCoroutine);
        }
        BoxAvailableForOpen = false;
        BoxInfo.GetComponentInChildren<TextMesh>().text = "正在开箱…";
        Debug.Log("点击宝盒成功，进入CheckLogin");
        BoxActivity.Getinstance().BoxInit();
    }

    /// <summary>
    /// 中奖
    /// </summary>
    private void WinPrize(object para)
    {
        Debug.Log("服务器返回结果--得奖了");
        WinFlag = true;
        // SetPrizeCard must run before result, CardCover and PrizePic are used, because it assigns
        // them from the new card. The payload is cast with as, so it must be a
        // HttpTreasureBoxOpen.ReceiveData carrying prizedata.
        SetPrizeCard();
        OpenTreasureBox();
        HttpTreasureBoxOpen.ReceiveData data = para as HttpTreasureBoxOpen.ReceiveData;
        result.text = data.prizedata.name;
        CardCover.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.Treasure_Cover_Win) as Texture;
        prizePic = data.prizedata.picture;
        // The prize picture loads in the background; an empty picture field keeps the card's
        // default image.
        if (!string.IsNullOrEmpty(prizePic))
        {
            StartCoroutine(GetPrizePic(prizePic));
        }
    }
    private IEnumerator GetPrizePic(string url)
    {
        // Requests a 256 by 256 texture and waits on it; the card image changes only if the load
        // reports isDone.
        TexureResult result = TextureManager.LoadAsync(url, 256, 256);
        yield return result;
        if (result.isDone)
        {
            PrizePic.material.mainTexture = (Texture2D)result.texture;
        }
    }




    /// <summary>
    /// 打开宝盒
    /// </summary>
    private void OpenTreasureBox()
    {
        Debug.Log("<color=yellow>OpenTreasureBox</color>");
        // Guarded by isBoxOpen, so a result that arrives while the card is shown does not replay
        // the opening.
        if (!isBoxOpen)
        {
            Debug.Log("触发打开宝盒动画");
            openboxAnimation.SetTrigger("openBox");
            SetOpenBoxEffect();
            BoxInfo.active = false;
            ChangeBoxBelt(true);

        }
    }

    private void SetOpenBoxEffect()
    {
        // The effect is loaded and placed under giftBox once, then reused. PlayOpenBoxEffect is
        // invoked by name one second later, so its name must match the string.
        if (OpenBoxFireWorks == null)
        {
            Debug.Log("加载开宝盒特效");
            OpenBoxFireWorks = UITools.AddChild(this.giftBox, VRResourceManager.Instance.Load(AutoResourceDefine.fire_OpenBox) as GameObject);
            OpenBoxFireWorks.transform.localPosition = new Vector3(0f, 0.1f, 0f);
            OpenBoxFireWorks.transform.rotation = Quaternion.Euler(-65.56f, 0f, 0f);
            OpenBoxFireWorks.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            OpenBoxEffect = OpenBoxFireWorks.transform.GetChild(0).gameObject.GetComponent<ParticleSystem>();
        }
        Invoke("PlayOpenBoxEffect", 1f);
    }

    private void PlayOpenBoxEffect()
    {
        OpenBoxEffect.Play();
    }

    private void SetPrizeCard()
    {
        Debug.Log("加载卡片");
        resultCard = UITools.AddChild(this.giftBox, VRResourceManager.Instance.Load(AutoResourceDefine.card_new) as GameObject);
        cardShow = resultCard.GetComponent<Animator>();
        // The card prefab's child order matters: child 0 holds the result text, 1 the cover
        // renderer and 2 the prize picture renderer. A new card is loaded for every result.
        PrizePic = resultCard.transform.GetChild(2).gameObject.GetComponent<Renderer>();
        result = resultCard.transform.GetChild(0).gameObject.GetComponent<TextMesh>();
        CardCover = resultCard.transform.GetChild(1).gameObject.GetComponent<Renderer>();
    }

    private GameObject OpenBoxFireWorks = null;
    private GameObject FireWorks = null;

    private void SetFireWorks()                         
    {

        // Loaded once and reused until CardAnimationFinsh destroys it.
        if ((FireWorks == null))
        {
            Debug.Log("加载烟花特效");
            FireWorks = UITools.AddChild(this.giftBox, VRResourceManager.Instance.Load(AutoResourceDefine.Fireworks) as GameObject);
            FireWorks.transform.localPosition = new Vector3(0f, -3.5f, 1f);
            FireWorks.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
            FireWorksEffect = FireWorks.GetComponent<ParticleSystem>();
        }

    }

    private void LossPrize(object para)
    {
        Debug.Log("LossPrize");
        WinFlag = false;
        SetPrizeCard();
        // A fixed text for the loss card; as in WinPrize, the card is built before its text and
        // textures are set.
        result.text = "蓝瘦香菇";
        OpenTreasureBox();
        CardCover.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.Treasure_Cover_Lose) as Texture;
        PrizePic.material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.Treasure_Result_cry) as Texture;
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks count only when the raycast hit is the animator's object; hits on belts or the
        // label are ignored.
        if ((null == eventData.pointerCurrentRaycast.gameObject) ||  (eventData.pointerCurrentRaycast.gameObject != openboxAnimation.gameObject))
        {
            return;
        }
        if (BoxAvailableForOpen)
        {
            Debug.Log("OnPointerClick");
            _CountDownRing.SetActive(false);
            OpenBox();
        }
    }

    Coroutine countDownCoroutine = null;
    /// <summary>
    /// 注视三秒后自动开箱
    /// </summary>
    /// <param name="seconds"></param>
    /// <returns></returns>
    IEnumerator CountDownAction(float seconds)
    {
        Debug.Log("<color=yellow>startcountdown3s</color>");
        // Waits a fixed 3 seconds of gaze, then hides the ring and opens only if the box is still
        // openable. OnPointerExit stops this coroutine if the gaze leaves first.
        yield return new WaitForSeconds(3f);
        Debug.Log("<color=yellow>finish countdown3s</color>");
        _CountDownRing.SetActive(false);
        if (BoxAvailableForOpen)
        {
            OpenBox();
        }

    }

    /// <summary>
    /// 怎样知道烟雾结束
    /// </summary>
    private IEnumerator CheckSmokeFinish()
    {
        while (true)
        {
            // Polls the smoke's particle system once a second. When it stops playing, the smoke
            // and then this whole game object are destroyed.
            if (IsSmokeFinish())
            {
                break;
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
        Destroy(SmokeEffect);
        Debug.Log("destroy all");
        Destroy(this.gameObject);
    }
    private bool IsSmokeFinish()
    {
        if (SmokeEffect.GetComponent<ParticleSystem>().isPlaying)
        {
            return false;
        }
        return true;
    }

    private void SetSmokeAndPlay()
    {
        SmokeEffect = UITools.AddChild(this.giftBox, VRResourceManager.Instance.Load(AutoResourceDefine.smoke) as GameObject);
        SmokeEffect.transform.localPosition = new Vector3(0f, 0.4f, -1.5f);
        SmokeEffect.transform.rotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
        SmokeEffect.GetComponent<ParticleSystem>().Play();
        StartCoroutine(CheckSmokeFinish());
    }

    public void ChangeBoxBelt(bool open)
    {
        // True swaps to the finished belt. False restores the start belt and resets its texture to
        // the normal cover, undoing the gold set when the countdown ends.
        if (open)
        {
            StartBelt.SetActive(false);
            FinishBelt.SetActive(true);
        }
        else
        {
            StartBelt.SetActive(true);
            StartBelt.GetComponent<Renderer>().material.mainTexture = VRResourceManager.Instance.Load(ResourceDefine.TreaureBox_CoverNormal) as Texture;
            FinishBelt.SetActive(false);
        }
    }

    private void CreatCountDownRing()
    {
        Debug.Log("加载光环");
        // Activates the ring and caches its Animator for the StartRing flag used by the pointer
        // handlers.
        _CountDownRing.SetActive(true);
        CountDownRing = _CountDownRing.GetComponent<Animator>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Set before the name check, so entering any part of the box pauses the tremble even when
        // no gaze countdown starts.
        GazeAtBox = true;
        // Only hits named box or Quad start the gaze countdown, and only while the box is
        // openable.
        if ((null == eventData.pointerCurrentRaycast.gameObject) || (eventData.pointerCurrentRaycast.gameObject.name != "box" && eventData.pointerCurrentRaycast.gameObject.name != "Quad"))
        {
            return;
        }
        if (BoxAvailableForOpen)
        {
            CreatCountDownRing();
            _CountDownRing.SetActive(true);
            CountDownRing.SetBool("StartRing", true);
            // The coroutine is kept so OpenBox and OnPointerExit can stop it.
            countDownCoroutine = StartCoroutine(CountDownAction(3));
        }

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        GazeAtBox = false;
        // Cleanup runs only while VRResourceManager.Instance exists and the box is openable.
        if (VRResourceManager.Instance)
        {
            if (BoxAvailableForOpen)
            {
                if (null != countDownCoroutine)
                {
                    StopCoroutine(countDownCoroutine);
                }
                if (_CountDownRing.activeSelf)
                {
                    CountDownRing.SetBool("StartRing", false);
                    _CountDownRing.active = false;
                }
            }
        }
    }
}
