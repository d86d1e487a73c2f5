/*
 * Shows 2D video on a single mesh in its configured space, switching between the saved sphere mesh
 * and a built octahedron without changing rotation. Awake saves the sphere, and Init shapes the
 * mesh, registers under FM_2D with MovieScreenMgr and hides the object. The manager later
 * activates it and binds a player, which draws into this object alone.
 */
using UnityEngine;
using RallaLia.UI;

public class CinemaSemisphereScreen : MonoBehaviour, IScreenInterface
{
	public MeshRenderer cinemaScreen;

	public SpaceMode space;

	private Mesh SphereMesh = null;

	public void Awake()
	{
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		SphereMesh = new Mesh();
		// Saved so that the sphere branch of ResetMesh can restore it.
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
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		Debug.Log("进入切换");
		// MovieScreenMgr.SetCBMode runs this again whenever the model type changes, and the mode
		// itself is read from the play setting rather than from the notification.
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentCBMode == ModelMode.CM_OCTAHEDRON)
		{
			Debug.Log("进入切换八面体");
			Octahedron octahedron = new Octahedron(1f, 1f);
			if (octahedron != null)
			{
				Debug.Log("ResetMesh otch");
				meshFilter.mesh = octahedron.Build();
			}
		}
		else
		{
			Debug.LogWarning("ResetMesh sphere");
			meshFilter.mesh = SphereMesh;
		}
	}

	public void Init()
	{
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
		// Deactivates only while the object still exists; otherwise it does nothing and logs
		// nothing.
		if (null != base.gameObject)
		{
			base.gameObject.SetActive(false);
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
