/*
 * Shows flat-format video on a single mesh in its configured space and can swap its sphere mesh
 * for a built octahedron. Awake saves the sphere mesh and runs Init, which shapes the mesh,
 * registers with MovieScreenMgr under FM_2D and hides the object. ActivateSelf shows it and sets
 * shader keywords, and BindMediaPlayer makes this object the player's only render target.
 */
using UnityEngine;
using RallaLia.UI;

public class CinemaPanoScreen : MonoBehaviour, IScreenInterface
{
	public SpaceMode space;

	public MeshRenderer cinemaScreen;

	private Mesh SphereMesh = null;

	public void Awake()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		SphereMesh = new Mesh();
		// The saved mesh is what the sphere branch of ResetMesh restores.
		SphereMesh = meshFilter.mesh;
		Init();
	}

	public void SetNone()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		Debug.Log("====> renders = " + ((componentsInChildren != null) ? componentsInChildren.Length.ToString() : "null "));
		if (componentsInChildren != null && componentsInChildren.Length > 0)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].material.SetTexture("_MainTex", null);
			}
		}
	}

	public void ResetMesh()
	{
		Debug.Log("进来了");
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		// Each mesh has its own orientation: the octahedron sets world rotation to (0, 180, 180),
		// while the sphere sets local rotation to (-90, 0, 0).
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentCBMode == ModelMode.CM_OCTAHEDRON)
		{
			Octahedron octahedron = new Octahedron(1f, 1f);
			if (octahedron != null)
			{
				Debug.Log("ResetMesh otch");
				meshFilter.mesh = octahedron.Build();
				base.transform.rotation = Quaternion.Euler(0f, 180f, 180f);
			}
		}
		else
		{
			Debug.LogWarning("ResetMesh sphere");
			meshFilter.mesh = SphereMesh;
			base.transform.localRotation = Quaternion.Euler(-90f, 0f, 0f);
		}
	}

	public void Init()
	{
		// ResetMesh runs before registration, so the mesh already matches the current mode when
		// the manager first sees this screen.
		ResetMesh();
		MovieScreenMgr.Regist(space, FormatMode.FM_2D, this);
		base.gameObject.SetActive(false);
	}

	public void ActivateSelf()
	{
		base.gameObject.SetActive(true);
		MeshRenderer meshRenderer = base.gameObject.GetComponent<MeshRenderer>();
		meshRenderer.material.EnableKeyword("android");
		meshRenderer.material.DisableKeyword("iphone");
	}

	public void SetVRMode(bool flag)
	{
		SetCameraState();
	}

	public void BindMediaPlayer(CinemaPlayer moviePlayer)
	{
		if (moviePlayer != null)
		{
			CinemaPlayer cinemaPlayer = moviePlayer;
			if (cinemaPlayer != null)
			{
				cinemaPlayer.AndroidPlugin.m_TargetMaterial = new GameObject[1] { base.gameObject };
				cinemaPlayer.AndroidPlugin.m_bSupportRockchip = true;
				cinemaPlayer.AndroidPlugin.m_bAutoPlay = true;
			}
		}
	}

	public void End()
	{
		if (base.gameObject != null)
		{
			base.gameObject.SetActive(false);
		}
		else
		{
			Debug.Log("game object is null!");
		}
	}

	public void SetCameraState()
	{
	}

	public void MovieEnd()
	{
		cinemaScreen.material.color = Color.black;
	}
}
