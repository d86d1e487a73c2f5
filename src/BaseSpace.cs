/*
 * Drives one cinema space object: it loads the space's materials, locks the screen to the viewer's
 * head and unlocks it, and applies screen rotation. Awake subscribes to the lock, unlock and
 * rotate notifications, caches the first child's MeshRenderer and builds the table that maps each
 * SpaceMode to a loader. DownLoadScene runs the loader for spaceMode. Each loader files its
 * SpaceLow and ReflectLight renderers under a resource key in mHt, then the DownLoad coroutine
 * assigns the loaded material to every renderer filed under that key. Lock and unlock reparent the
 * object, fade the first mesh's _Alpha and share mpos and mrot, which the delayed rotation
 * coroutines apply after reparenting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RallaLia.UI;
using RallaLia.ResourceManage;
using RallaLia;
using UnityEngine.UI;
public class BaseSpace : MonoBehaviour {
    [SerializeField]
    private GameObject uiroot_;
    /// <summary>
    /// Picks the loader that DownLoadScene runs, and is passed to MovieScreenMgr.SetActiveSpace in
    /// SetupScreen.
    /// </summary>
    public SpaceMode spaceMode;
    /// <summary>
    /// Renderer of child 0, whose material's _Alpha is faded on lock and unlock; if it is null,
    /// both handlers do nothing.
    /// </summary>
    private MeshRenderer theFirstMesh;
    private UIRecenter UICenterGame;
    private CinemaSpaceTrackUIEx UICinemaTrack;
    /// <summary>
    /// mpos is the local position applied after each reparent, and only its y is changed. mrot is
    /// set by RotateScreen and reapplied as local rotation after reparenting.
    /// </summary>
    private Vector3 mpos=Vector3.zero, mrot=Vector3.zero;
    private MeshRenderer m_HomeCinema;
    private MeshRenderer m_HomeReflect;
    private MeshRenderer m_OutdoorCinema;
    private MeshRenderer m_OutdoorReflect;
    /// <summary>
    /// Maps a NormalResource to a List&lt;UnityEngine.Object&gt; of renderers waiting for that
    /// resource's material. Repeated loader calls append the same renderers again, and DownLoad
    /// simply assigns to each entry.
    /// </summary>
    private Hashtable mHt = new Hashtable();
    /// <summary>
    /// Filled once by InitSpaceScene; Dictionary.Add throws on a duplicate key, so InitSpaceScene
    /// must run only once per instance.
    /// </summary>
    Dictionary<SpaceMode, CallFreshBtn> mSpaceObject = new Dictionary<SpaceMode, CallFreshBtn>();
    public delegate  void CallFreshBtn();
    public GameObject UIRoot
    {
        get { return uiroot_; }
        set { }
    }
    void Awake()
    {
        mpos = Vector3.zero;
        mrot = Vector3.zero;
        // The same three handlers are removed in OnDestroy, so the notification center keeps no
        // reference after destruction.
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.LOCKSCREEN, HandleLockScreen);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.UNLOCKSCREEN, HandleUnLockScreen);
        NotificationCenter.GetInstance().AddObsever(NotificationDefine.ROTATESCREEN, RotateScreen);
        // Requires at least one child; GetChild(0) fails on a childless transform, and a child
        // without a MeshRenderer leaves theFirstMesh null.
        theFirstMesh = transform.GetChild(0).GetComponent<MeshRenderer>();
        InitSpaceScene();
    }

    public void DownLoadScene()
    {
        // A mode with no entry in the table is silently ignored.
        if (mSpaceObject.ContainsKey(spaceMode))
        {
            mSpaceObject[spaceMode]();
        }
    }
    private void InitSpaceScene()
    {
        mSpaceObject.Add(SpaceMode.SM_HOME, DownLoadSceenHome);
        mSpaceObject.Add(SpaceMode.SM_OUTDOOR, DownLoadSceenOutdoor);
        mSpaceObject.Add(SpaceMode.SM_SWIMMINGPOOL, DownLoadSceenSwimming);
        mSpaceObject.Add(SpaceMode.SM_SUBWAY, DownLoadSceenSubway);
        mSpaceObject.Add(SpaceMode.SM_GALLEY, DownLoadSceenGallery);
        mSpaceObject.Add(SpaceMode.SM_CHURCH, DownLoadSceenChurch);
    }
    /// <summary>
    /// 下载泳池活动路演厅资源
    /// </summary>
    public void DownLoadSceenSwimming()
    {
        // Only objects whose name contains "HomeTheater" load; any other name returns with no
        // change. The five home-theater loaders share this pattern and differ only in the resource
        // key.
        if (gameObject.name.Contains("HomeTheater"))
        {
            // Requires children named "SpaceLow" and "ReflectLight"; FindChild returns null for a
            // missing child, and calling GetComponent on it throws.
            m_HomeCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.SwimmingPoolCinema, m_HomeCinema);
            m_HomeReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.SwimmingPoolCinema, m_HomeReflect);
            // The string form of StartCoroutine passes its single argument to DownLoad as the
            // resource key.
            StartCoroutine("DownLoad", AutoResourceDefine.SwimmingPoolCinema);
        }
    }
    /// <summary>
    /// 下载美术馆活动路演厅资源
    /// </summary>
    public void DownLoadSceenGallery()
    {
        if (gameObject.name.Contains("HomeTheater"))
        {
            m_HomeCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.GalleryCinema, m_HomeCinema);
            m_HomeReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.GalleryCinema, m_HomeReflect);
            StartCoroutine("DownLoad", AutoResourceDefine.GalleryCinema);
        }
    }
    /// <summary>
    /// 下载教堂资源
    /// </summary>
    public void DownLoadSceenChurch()
    {
        if (gameObject.name.Contains("HomeTheater"))
        {
            m_HomeCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.ChurchCinema, m_HomeCinema);
            m_HomeReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.ChurchCinema, m_HomeReflect);
            StartCoroutine("DownLoad", AutoResourceDefine.ChurchCinema);
        }
    }
    /// <summary>
    /// 下载地铁资源
    /// </summary>
    public void DownLoadSceenSubway()
    {
        if (gameObject.name.Contains("HomeTheater"))
        {
            m_HomeCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.SubWeyCinema, m_HomeCinema);
            m_HomeReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.SubWeyCinema, m_HomeReflect);
            StartCoroutine("DownLoad", AutoResourceDefine.SubWeyCinema);
        }
    }
    /// <summary>
    /// 下载家庭影院资源
    /// </summary>
    public void DownLoadSceenHome()
    {
        if (gameObject.name.Contains("HomeTheater"))
        {
            m_HomeCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.HomeTheaterScene, m_HomeCinema);
            m_HomeReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.HomeTheaterScene, m_HomeReflect);
            StartCoroutine("DownLoad", AutoResourceDefine.HomeTheaterScene);
        }
    }
    /// <summary>
    /// 下载户外资源
    /// </summary>
    public void DownLoadSceenOutdoor()
    {
        // Unlike the others, this loader checks for "Outdoor", fills the outdoor fields and uses
        // CarTheaterScene as the key.
        if (gameObject.name.Contains("Outdoor"))
        {
            m_OutdoorCinema = transform.FindChild("SpaceLow").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.CarTheaterScene, m_OutdoorCinema);
            m_OutdoorReflect = transform.FindChild("ReflectLight").GetComponent<MeshRenderer>();
            AddhashTable(AutoResourceDefine.CarTheaterScene, m_OutdoorReflect);
            StartCoroutine("DownLoad", AutoResourceDefine.CarTheaterScene);
        }
    }
    /// <summary>
    /// Creates the list on the first call for a key and appends on later calls. For example, the
    /// two calls in a loader produce [SpaceLow, ReflectLight] under one key.
    /// </summary>
    public void AddhashTable(NormalResource mNr, UnityEngine.Object mComponent)
    {
        if (mHt!=null)
        {
            if (!mHt.ContainsKey(mNr))
            {
                List<UnityEngine.Object> mList = new List<UnityEngine.Object>();
                mList.Add(mComponent);
                mHt.Add(mNr, mList);
            }
            else
            {
                List<UnityEngine.Object> mList = (List<UnityEngine.Object>)mHt[mNr];
                if (mList!=null)
                {
                    mList.Add(mComponent);
                }
            }
        }
    }
    IEnumerator DownLoad(NormalResource mr)
    {
        // The handle is yielded so the coroutine waits for the load, and its Current is read as
        // the LoadResult once execution resumes.
        var handle = Singleton<VRResourceManager>.Instance.LoadAsync(mr, null);
        yield return handle;
        var loadResult = handle.Current as LoadResult;
        if (mHt.ContainsKey(mr))
        {
            // The "as" cast gives null if the result is not a Material. Every non-null entry is
            // cast to MeshRenderer, so only MeshRenderers may be filed in mHt.
            Material newMaterial = loadResult.result as Material;
            List<UnityEngine.Object> mList = (List<UnityEngine.Object>)mHt[mr];
            for (int i = 0; i < mList.Count; i++)
            {
                // Entries whose renderer was destroyed compare equal to null under Unity's
                // equality and are skipped.
                if (null != mList[i])
                {
                    ((MeshRenderer)mList[i]).material = newMaterial;
                }
            }
        }
    }
    public void SetUI(GameObject ui)
    {

    }
    public void ResetUI()
    {
    }

    /// <summary>
    /// Only when the player reports a locked screen, mrot is reapplied as local rotation after one
    /// second.
    /// </summary>
    public void RetSetScreen()
    {
        if (Singleton_Des<CinemaPlayer>.Instance.IsLockScreen)
        {
            StartCoroutine(RotateStateUI());
        }
    }
    IEnumerator RotateStateUI()
    {
        yield return new WaitForSeconds(1f);
        transform.localRotation = Quaternion.Euler(mrot);
    }
    /// <summary>
    /// Registers this object as the player's SpaceUI and activates its space. Screen format
    /// selection and rebinding are deferred to the end of the frame, after that activation.
    /// </summary>
    public void SetupScreen()
    {
        Singleton_Des<CinemaPlayer>.Instance.SpaceUI = this.gameObject;
        MovieScreenMgr.SetActiveSpace(spaceMode);
        StartCoroutine(ActiveScreen());
    }
    IEnumerator ActiveScreen()
    {
        yield return new WaitForEndOfFrame();
        MovieScreenMgr.SetActiveScreen(SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode);
        Singleton_Des<CinemaPlayer>.Instance.RebindScreen();
    }
    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.LOCKSCREEN, HandleLockScreen);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.UNLOCKSCREEN, HandleUnLockScreen);
        NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.ROTATESCREEN, RotateScreen);
    }
    /// <summary>
    /// Acts only on objects whose name contains "Default", and msg must be a boxed int or the cast
    /// throws. The Skybox child gets the opposite angle, for example 90 gives the object z = 90 and
    /// the skybox local z = -90, so the net z rotation of the skybox is 0.
    /// </summary>
    void RotateScreen(object msg)
    {
        if (transform.name.Contains("Default"))
        {
            int mrotY = (int)msg;
            mrot = new Vector3(0, 0, mrotY);
            transform.eulerAngles = mrot;
            if (transform.FindChild("Skybox"))
            {
                transform.FindChild("Skybox").localRotation = Quaternion.Euler(new Vector3(0, 0, -mrotY));
            }
        }  
    }

    /// <summary>
    /// Ignored while the object is inactive. The alpha is set to 0, then SliderAlpha("10") fades it
    /// from 1 to 0 over two seconds.
    /// </summary>
    public void HandleLockScreen(object msg)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (theFirstMesh != null)
        {
            theFirstMesh.material.SetFloat("_Alpha", 0f);
            StartCoroutine("SliderAlpha", "10");
            // The name checks are independent. For an IMAX object, localPosition (0, -3, 0) is set
            // here, but it is overwritten after reparenting with mpos, whose y is -3.13.
            if (transform.name.Contains("IMAX"))
            {
                transform.localPosition = new Vector3(0f, -3f, 0f);
                mpos.y = -3.13f;
            }
            if (transform.name.Contains("Outdoor"))
            {
                transform.localPosition = new Vector3(-0.4f, -1.3f, 0f);
                mpos.y = -1.3f;
            }
            // HomeTheater changes only mpos.y. A name matching none of the checks keeps the
            // previous mpos.y.
            if (transform.name.Contains("HomeTheater"))
            {
                mpos.y = -0.75f;
            }
            // Parenting to the main camera makes the screen follow the head. The parent setter
            // keeps the world pose, so local position, rotation and scale are then reset
            // explicitly.
            transform.parent = RallaLia.VrInterface.GetMainCamera().transform;
            transform.localPosition = mpos;
            // After 0.03 s, mrot and unit scale are applied, replacing the local rotation and
            // scale produced by the reparent.
            StartCoroutine(RotateState());
            Singleton_Des<CinemaPlayer>.Instance.IsLockScreen = true;
        }
    }
    IEnumerator RotateState()
    {
        yield return new WaitForSeconds(0.03f);
        transform.localRotation = Quaternion.Euler(mrot);
        transform.localScale = Vector3.one;
    }
    /// <summary>
    /// ab holds two single-digit characters: the start alpha, then the target. Each step moves the
    /// alpha by deltaTime*5 of the remaining gap, and steps repeat for two seconds before the value
    /// snaps to the target. For "01" at 60 fps, the factor is about 0.083 per step.
    /// </summary>
    IEnumerator SliderAlpha(string ab)
    {
        float currentAlpha = float.Parse(ab.Substring(0, 1));
        float targetAlpha = float.Parse(ab.Substring(1, 1));
        float time = Time.time;
        while ((Time.time - time) < 2f)
        {
            currentAlpha = Mathf.Lerp(currentAlpha, targetAlpha, Time.deltaTime * 5);
            theFirstMesh.material.SetFloat("_Alpha", currentAlpha);
            yield return new WaitForSeconds(0.01f);
        }
        theFirstMesh.material.SetFloat("_Alpha", targetAlpha);
        yield return null;
    }
    /// <summary>
    /// Mirrors HandleLockScreen: it fades 0 to 1 and resets IMAX or Outdoor positions. It also
    /// disables the recenter and tracking components if present, reparents under CinemaPlayer.space
    /// and sets mpos.y to 0, while mpos x and z stay unchanged.
    /// </summary>
    public void HandleUnLockScreen(object msg)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (theFirstMesh != null)
        {
            StartCoroutine("SliderAlpha", "01");
            if (transform.name.Contains("IMAX") || transform.name.Contains("Outdoor"))
            {
                transform.localPosition = Vector3.zero;
            }
            if (null != UICenterGame)
            {
                UICenterGame.enabled = false;
            }
            if (null != UICinemaTrack)
            {
                UICinemaTrack.SetIsAllowTrack(false);
                UICinemaTrack.enabled = false;
            }

            transform.parent = Singleton_Des<CinemaPlayer>.Instance.space.transform;
            mpos.y = 0f;
            transform.localPosition = mpos;
            StartCoroutine(RotateState());
            Singleton_Des<CinemaPlayer>.Instance.IsLockScreen = false;
        }
    }
}
