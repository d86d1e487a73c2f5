/*
 * Shows a side-by-side stereo movie on two meshes, one per eye. Init registers the component with
 * MovieScreenMgr for its space and the FM_3DLR format, puts each screen on its own eye layer and
 * starts inactive. BindMediaPlayer then gives both screens to the player and maps the left and
 * right halves of the frame to them. It ends by starting a task that changes each eye camera's
 * culling after the frame ends. End stops that task and resets both cameras to render every layer.
 * ResetMesh swaps between a built octahedron and the meshes saved in Awake.
 */
using UnityEngine;
using System.Collections;
using RallaLia.UI;

public class Cinema3DScreenLR : MonoBehaviour, IScreenInterface
{
    public MeshRenderer leftScreen;
    public MeshRenderer rightSceen;
    public SpaceMode space;

    protected Camera leftCamera;
    protected Camera rightCamera;
    protected MeshFilter leftfilter;
    protected MeshFilter rightfilter;
    protected Mesh LeftMesh = null;
    protected Mesh RightMesh = null;
    /// <summary>
    /// World rotation taken in Awake; the sphere branch of ResetMesh puts it back.
    /// </summary>
    Vector3 SphereAngles;
    /// <summary>
    /// Task created by SetCameraState; End stops it if it exists.
    /// </summary>
    Task newTask_;
    void Awake()
    {
        leftfilter = leftScreen.GetComponent<MeshFilter>();
        rightfilter = rightSceen.GetComponent<MeshFilter>();
        // The starting meshes are kept before any ResetMesh call replaces the filters' meshes, so
        // the sphere branch can restore them.
        LeftMesh = leftfilter.mesh;
        RightMesh = rightfilter.mesh;
        SphereAngles = this.transform.eulerAngles;
        Init();
    }
	// Use this for initialization
	public virtual void Init()
	{
	    MovieScreenMgr.Regist(space, FormatMode.FM_3DLR, this);
		rightSceen.gameObject.layer = LayerMask.NameToLayer("ScreenRight");
		leftScreen.gameObject.layer = LayerMask.NameToLayer("ScreenLeft");
		leftCamera = RallaLia.VrInterface.GetLeftCamera ();
		rightCamera = RallaLia.VrInterface.GetRightCamera ();
		// The object stays hidden until ActivateSelf is called.
		gameObject.SetActive (false);
	}

    public virtual void ResetMesh()
    {
        Debug.Log("进入切换");
        if (MovieMgr.getSingleton().CurrentPlaySetting.CurrentCBMode == ModelMode.CM_OCTAHEDRON)
        {
            Debug.Log("进入切换八面体");
            Octahedron otch = new Octahedron(1f,1f);
            if(otch != null)
            {
                Debug.Log("ResetMesh otch");
                // Build is called once per eye, so each filter gets its own Mesh instance.
                leftfilter.mesh = otch.Build();
                rightfilter.mesh = otch.Build();
                // The -90° X rotation is set only for the octahedron. The sphere branch puts back
                // the rotation kept in Awake.
                this.transform.eulerAngles = new Vector3(-90.0f, 0f, 0);
            }
        }
        else
        {
            Debug.LogWarning("ResetMesh sphere");
            leftfilter.mesh = LeftMesh;
            rightfilter.mesh = RightMesh;
            this.transform.eulerAngles = SphereAngles;
        }
    }
	public void SetNone() {
		Renderer[] renders = this.GetComponentsInChildren<Renderer>();
		Debug.Log("====> renders = " + (renders==null ?"null ":renders.Length+""));
		if (renders != null && renders.Length > 0)
		{
			// Clears _MainTex on every child renderer's material, including both screens.
			for (int i = 0; i < renders.Length; i++)
				renders [i].material.SetTexture ("_MainTex", null);
		}
	}

	public void ActivateSelf() {
    	gameObject.SetActive (true);
    }

    public void ModifyShader(MeshRenderer mr)
    {
        mr.material.EnableKeyword("android");
        mr.material.DisableKeyword("iphone");
    }

    public void SetVRMode(bool mode)
    {
    }

    public void End()
    {
        if(gameObject != null) gameObject.SetActive(false);
        // 沉浸式银幕不不释放 
        if (newTask_ != null)
        {
            newTask_.Stop();
        }
        // A mask of -1 has every bit set, so each camera renders all layers again after
        // LayerCullingHide changed it.
        leftCamera.cullingMask = -1;
        rightCamera.cullingMask = -1;
    }

    public virtual void BindMediaPlayer(CinemaPlayer moviePlayer)
    {
        // These two notifications are posted even when moviePlayer is null.
        NotificationCenter.GetInstance().PostNotification((ushort)NotificationEventID.FOCUS_TARGET, leftScreen.gameObject);
        NotificationCenter.GetInstance().PostNotification((ushort)NotificationEventID.BIND_STEREO_LEFTEYE, null);
        if (moviePlayer != null)
        {
            CinemaPlayer mediaPlayer = moviePlayer;
            if (mediaPlayer != null)
            {
                mediaPlayer.AndroidPlugin.m_TargetMaterial = new GameObject[2] { leftScreen.gameObject, rightSceen.gameObject };
                leftScreen.gameObject.SetActive(true);
                rightSceen.gameObject.SetActive(true);

                leftScreen.useLightProbes = false;
                leftScreen.receiveShadows = false;
                rightSceen.useLightProbes = false;
                rightSceen.receiveShadows = false;

                // With a 0.5 scale, the left screen samples u from 0 to 0.5 and the right screen,
                // offset by 0.5, samples u from 0.5 to 1.
                leftScreen.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
                leftScreen.material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));
                rightSceen.material.mainTextureOffset = new Vector2(0.5f, 0.0f);
                rightSceen.material.SetTextureScale("_MainTex", new Vector2(0.5f, 1f));

                ModifyShader(leftScreen);
                ModifyShader(rightSceen);
                mediaPlayer.AndroidPlugin.m_bSupportRockchip = true;
                mediaPlayer.AndroidPlugin.m_bAutoPlay = true;
            }
            // The camera change only runs when a player was given.
            SetCameraState();
        }
    }

    /// <summary>
    /// 设置屏幕相机状态
    /// </summary>
    public void SetCameraState()
    {
        newTask_ = newTask();
    }

    public Task newTask()
    {
        return new Task(_SetCameraState(), false, true);
    }
    
    IEnumerator _SetCameraState()
    {
        // Waiting for the end of the frame applies the culling change after the current frame has
        // rendered.
        yield return new WaitForEndOfFrame();
        leftCamera.LayerCullingHide("ScreenLeft");
        rightCamera.LayerCullingHide("ScreenRight");
    }

    public void MovieEnd()
    {
        // Sets both screens' material color to black when the movie ends.
        leftScreen.material.color = Color.black;
        rightSceen.material.color = Color.black;
    }
}
