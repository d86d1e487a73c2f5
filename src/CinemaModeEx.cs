/*
 * A Unity component for a screen-shape picker whose buttons are named Plane, Sphere and
 * SemiSphere. Unlike the format picker, its handlers request a mode by posting eSetScreenMode and
 * never write CurrentSpaceMode themselves. Each handler also highlights a button under the first
 * child, recenters the VR view and remembers the mode. Update re-posts the remembered mode on each
 * frame where the source is offline and the shared space mode differs. The component observes
 * eResetCinemaModeSelection from Awake until OnDestroy.
 */
using UnityEngine;

public class CinemaModeEx : MonoBehaviour
{
	/// <summary>
	/// Gates repeat presses; the value 3 matches no handler's check, so any button press goes
	/// through.
	/// </summary>
	uint		index = 0;
	string[] btnNames = { "Plane", "Sphere", "SemiSphere" };

	/// <summary>
	/// Stays SM_NOSET until a button is pressed, so Update stays idle until then.
	/// </summary>
	SpaceMode	SetDefaultMode = SpaceMode.SM_NOSET;
	
	bool		isOpenMovieSelection = false;

	void Awake()
	{
		// Removed again in OnDestroy; the two calls must stay paired.
		NotificationCenter.GetInstance().AddObsever(NotificationDefine.eResetCinemaModeSelection, OnSetToggleState);
		SpaceMode tempmode = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode;
		// Modes outside SM_Pano..SM_SEMISPHERE map to index 3 instead of being cast into a button
		// index.
		if((tempmode > SpaceMode.SM_SEMISPHERE) || ( tempmode < SpaceMode.SM_Pano))
		{
			index = 3;
		}
		else
		{
			index = (uint)tempmode;
		}
	}

	public void OnPanoPlay()
	{
		if (index != 1)
		{
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eSetScreenMode, SpaceMode.SM_Pano);
			// SM_Pano highlights the "Sphere" button.
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[1]);
			index = 1;
			RallaLia.VrInterface.Recenter();
			SetDefaultMode = SpaceMode.SM_Pano;
		}
	}

	public void On2DPlay()
	{
		if (index != 0)
		{
			// SM_DEFAULT highlights the "Plane" button.
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eSetScreenMode, SpaceMode.SM_DEFAULT);
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[0]);
			index = 3;
			RallaLia.VrInterface.Recenter();
			SetDefaultMode = SpaceMode.SM_DEFAULT;
		}
	}

	void OnDestroy()
	{
		NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.eResetCinemaModeSelection, OnSetToggleState);
	}

	public void OnOpenComment()
	{
		NotificationCenter.GetInstance().PostNotification(NotificationDefine.eCommentShow, null);
	}

	public void OnSemishperePlay()
	{
		if (index != 2)
		{
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eSetScreenMode, SpaceMode.SM_SEMISPHERE);
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[2]);
			index = 2;
			RallaLia.VrInterface.Recenter();
			SetDefaultMode = SpaceMode.SM_SEMISPHERE;
		}
	}

	void	OnEnable()
	{
		SpaceMode tempmode = SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentSpaceMode;
		// Out-of-range modes fall back to highlighting "Plane"; in-range modes index btnNames by
		// their integer value.
		if ((tempmode > SpaceMode.SM_SEMISPHERE) || (tempmode < SpaceMode.SM_Pano))
		{
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[0]);
		}
		else
		{
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[(uint)tempmode]);
		}
	}

	void	RevertMovieSelection()
	{
	}

	void	OnSetToggleState(object msg)
	{
		RevertMovieSelection();
	}
	void	Update()
	{
		// The button name is picked by casting the remembered mode, the same mapping OnEnable
		// uses.
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_OFFLINE)
		{
			if (SetDefaultMode != SpaceMode.SM_NOSET)
			{
				if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentSpaceMode != SetDefaultMode)
				{
					NotificationCenter.GetInstance().PostNotification(NotificationDefine.eSetScreenMode, SetDefaultMode);
					UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[(uint)SetDefaultMode]);
					index = (uint)SetDefaultMode;
					RallaLia.VrInterface.Recenter();
				}
			}
		}
	}

}
