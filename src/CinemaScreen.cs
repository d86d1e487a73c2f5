/*
 * Shows flat 2D video on a single renderer with no mesh switching. It registers in Start rather
 * than Awake and then hides itself. BindMediaPlayer announces its object through the notification
 * center before making it the player's only render target.
 */
using UnityEngine;

public class CinemaScreen : MonoBehaviour, IScreenInterface
{
	public MeshRenderer cinemaScreen;

	public SpaceMode space;

	private void Start()
	{
		Init();
	}

	/// <summary>
	/// This method is left empty, so a mode change forwarded by MovieScreenMgr.SetCBMode has no
	/// effect on this screen.
	/// </summary>
	public void ResetMesh()
	{
	}

	public void SetNone()
	{
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		if (componentsInChildren != null && componentsInChildren.Length > 0)
		{
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				componentsInChildren[i].material.SetTexture("_MainTex", null);
			}
		}
	}

	public void Init()
	{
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
		NotificationCenter.GetInstance().PostNotification(19, base.gameObject);
		NotificationCenter.GetInstance().PostNotification(16, null);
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
		base.gameObject.SetActive(false);
	}

	public void SetCameraState()
	{
	}

	public void MovieEnd()
	{
		// Darkens the material of the assigned renderer once playback ends.
		cinemaScreen.material.color = Color.black;
	}
}
