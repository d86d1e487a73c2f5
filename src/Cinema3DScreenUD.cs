/*
 * Shows top-bottom 3D video on two renderers, one per eye. Awake saves each eye's mesh and calls
 * the virtual Init, which registers with MovieScreenMgr, puts each renderer on its own layer and
 * hides the object. BindMediaPlayer hands both renderers to the player, maps each to half the
 * frame and starts a deferred camera-culling task. End stops that task, resets culling and hides
 * the object again.
 */
using System.Collections;
using UnityEngine;
using RallaLia;
using RallaLia.UI;

public class Cinema3DScreenUD : MonoBehaviour, IScreenInterface
{
	public MeshRenderer leftScreen;

	public MeshRenderer rightSceen;

	public SpaceMode space;

	protected Camera leftCamera;

	protected Camera rightCamera;

	private Task newTask_;

	protected MeshFilter leftfilter;

	protected MeshFilter rightfilter;

	/// <summary>
	/// These meshes are saved in Awake so that ResetMesh can put the sphere shapes back after an
	/// octahedron swap.
	/// </summary>
	private Mesh LeftMesh = null;

	private Mesh RightMesh = null;

	private void Awake()
	{
		leftfilter = leftScreen.GetComponent<MeshFilter>();
		rightfilter = rightSceen.GetComponent<MeshFilter>();
		LeftMesh = new Mesh();
		RightMesh = new Mesh();
		// Reading MeshFilter.mesh gives the renderer's own mesh instance, and keeping it here is
		// what lets the non-octahedron branch of ResetMesh restore it.
		LeftMesh = leftfilter.mesh;
		RightMesh = rightfilter.mesh;
		Init();
	}

	public virtual void ResetMesh()
	{
		Debug.Log("进入切换");
		// The shape follows the play setting's current mode, and MovieScreenMgr.SetCBMode calls
		// this again whenever that mode changes.
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentCBMode == ModelMode.CM_OCTAHEDRON)
		{
			Debug.Log("进入切换八面体");
			Octahedron octahedron = new Octahedron(1f, 1f);
			if (octahedron != null)
			{
				Debug.Log("ResetMesh otch");
				leftfilter.mesh = octahedron.Build();
				rightfilter.mesh = octahedron.Build();
			}
		}
		else
		{
			Debug.LogWarning("ResetMesh sphere");
			leftfilter.mesh = LeftMesh;
			rightfilter.mesh = RightMesh;
		}
	}

	public void SetNone()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		Debug.Log("====> renders = " + ((componentsInChildren != null) ? componentsInChildren.Length.ToString() : "null "));
		if (componentsInChildren != null && componentsInChildren.Length > 0)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				// Clears the texture on every renderer under this object, including its own, and
				// an empty array leaves nothing to do.
				componentsInChildren[i].material.SetTexture("_MainTex", null);
			}
		}
	}

	public virtual void Init()
	{
		MovieScreenMgr.Regist(space, FormatMode.FM_3DUD, this);
		rightSceen.gameObject.layer = LayerMask.NameToLayer("ScreenRight");
		leftScreen.gameObject.layer = LayerMask.NameToLayer("ScreenLeft");
		leftCamera = VrInterface.GetLeftCamera();
		rightCamera = VrInterface.GetRightCamera();
		base.gameObject.SetActive(false);
	}

	public void ActivateSelf()
	{
		base.gameObject.SetActive(true);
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
		Debug.LogWarning("test cinema pano UD");
		base.gameObject.SetActive(false);
		if (newTask_ != null)
		{
			newTask_.Stop();
		}
		// A mask of -1 sets every layer bit, which undoes the hiding done in _SetCameraState.
		leftCamera.cullingMask = -1;
		rightCamera.cullingMask = -1;
	}

	public void BindMediaPlayer(CinemaPlayer moviePlayer)
	{
		NotificationCenter.GetInstance().PostNotification(19, leftScreen.gameObject);
		NotificationCenter.GetInstance().PostNotification(16, null);
		if (moviePlayer != null)
		{
			CinemaPlayer cinemaPlayer = moviePlayer;
			if (cinemaPlayer != null)
			{
				cinemaPlayer.AndroidPlugin.m_TargetMaterial = new GameObject[2] { leftScreen.gameObject, rightSceen.gameObject };
				leftScreen.gameObject.SetActive(true);
				rightSceen.gameObject.SetActive(true);
				leftScreen.useLightProbes = false;
				leftScreen.receiveShadows = false;
				rightSceen.useLightProbes = false;
				rightSceen.receiveShadows = false;
				// Each eye samples half the frame height: with scale 0.5 the left eye reads v 0 to
				// 0.5, the bottom half, and the right eye, offset by 0.5, reads v 0.5 to 1, the
				// top half.
				leftScreen.material.mainTextureOffset = new Vector2(0f, 0f);
				leftScreen.material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
				rightSceen.material.mainTextureOffset = new Vector2(0f, 0.5f);
				rightSceen.material.SetTextureScale("_MainTex", new Vector2(1f, 0.5f));
				ModifyShader(leftScreen);
				ModifyShader(rightSceen);
				cinemaPlayer.AndroidPlugin.m_bSupportRockchip = true;
				cinemaPlayer.AndroidPlugin.m_bAutoPlay = true;
			}
			// This runs only when a player is given, so a null player leaves camera culling
			// unchanged.
			SetCameraState();
		}
	}

	public void SetCameraState()
	{
		newTask_ = newTask();
	}

	public Task newTask()
	{
		return new Task(_SetCameraState(), false, true);
	}

	private IEnumerator _SetCameraState()
	{
		// Waits until the end of the current frame before touching the cameras, then passes each
		// eye's camera the layer name of its own screen.
		yield return new WaitForEndOfFrame();
		CameraExtensions.LayerCullingHide(leftCamera, "ScreenLeft");
		CameraExtensions.LayerCullingHide(rightCamera, "ScreenRight");
	}

	public void MovieEnd()
	{
		leftScreen.material.color = Color.black;
		rightSceen.material.color = Color.black;
	}
}
