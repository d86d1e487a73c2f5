/*
 * A Unity component that drives a three-button video format picker, with buttons named 2D, 3DLR
 * and 3DUD. A button press acts only if its choice differs from the tracked index. It then writes
 * the format into MovieMgr's shared play setting, posts eShowCustomScreen with that format,
 * rebinds the CinemaPlayer screen, highlights the matching button under the first child and
 * recenters the VR view. Start and OnEnable resync the index from the shared setting. Update
 * replays the last button choice while the source is offline.
 */
using UnityEngine;

public class CinemaFormatEx : MonoBehaviour {
	
	/// <summary>
	/// Active button index (0 for 2D, 1 for 3DLR, 2 for 3DUD, as the handlers set it); pressing the
	/// already active button does nothing.
	/// </summary>
	uint			currIndex = 0;
	/// <summary>
	/// Looked up as child names under the first child; OnEnable and Update index this array by
	/// casting a FormatMode, so its order must match the enum's integer values.
	/// </summary>
	string[]	btnNames = { "2D", "3DLR", "3DUD" };
	/// <summary>
	/// Stays FM_NOSET until a button is pressed, which keeps Update from acting.
	/// </summary>
	FormatMode	SetDefaultFormat = FormatMode.FM_NOSET;
	
	// Use this for initialization
	void	Start () {
		// Seeds the index from the shared setting, so the first press of the format already in use
		// is ignored.
		currIndex = (uint)SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode;
	}

	public void	On3DLRBtn()
	{
		if (currIndex != 1)
		{
			currIndex = 1;
			
			SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentFormatMode = FormatMode.FM_3DLR;
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eShowCustomScreen, FormatMode.FM_3DLR);
			Singleton_Des<CinemaPlayer>.Instance.RebindScreen();
			
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[1]);
			
			RallaLia.VrInterface.Recenter();

			// Remembered so that Update can restore this choice if the shared setting changes
			// later while playing offline.
			SetDefaultFormat = FormatMode.FM_3DLR;
		}
	}
	public void	On3DUDBtn()
	{
		if (currIndex != 2)
		{
			currIndex = 2;
		
			SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentFormatMode = FormatMode.FM_3DUD;
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eShowCustomScreen, FormatMode.FM_3DUD);
			Singleton_Des<CinemaPlayer>.Instance.RebindScreen();

			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[2]);
			
			RallaLia.VrInterface.Recenter();

			SetDefaultFormat = FormatMode.FM_3DUD;
		}
	}
	
	public void	On2DBtn()
	{
		if (currIndex != 0)
		{
			currIndex = 0;
			
			SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentFormatMode = FormatMode.FM_2D;
			NotificationCenter.GetInstance().PostNotification(NotificationDefine.eShowCustomScreen, FormatMode.FM_2D);
			Singleton_Des<CinemaPlayer>.Instance.RebindScreen();
			
			UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[0]);
			
			RallaLia.VrInterface.Recenter();

			SetDefaultFormat = FormatMode.FM_2D;
			
		}
	}

	public void	OnDestroy()
	{
	}

	public	void		OnEnable()
	{
		// The highlight follows the shared setting rather than currIndex, so it matches whatever
		// the setting holds when the panel reappears.
		UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[(int)(SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode)]);
		currIndex = (uint)SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode;
	}

	void		Update()
	{
		// For offline sources, a shared format that differs from the last button choice gets the
		// full button sequence replayed with that choice; for example, after 3DUD is pressed and
		// the setting becomes 2D, the next frame restores 3DUD.
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentSourceMode == SourceMode.SM_OFFLINE)
		{
			if (SetDefaultFormat != FormatMode.FM_NOSET)
			{
				if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentFormatMode != SetDefaultFormat)
				{
					currIndex = (uint)SetDefaultFormat;
					
					SynSingleton<MovieMgr>.Instance.CurrentPlaySetting.CurrentFormatMode = SetDefaultFormat;
					NotificationCenter.GetInstance().PostNotification(NotificationDefine.eShowCustomScreen, SetDefaultFormat);

					Singleton_Des<CinemaPlayer>.Instance.RebindScreen();

					UnityAssisstant.SetGroupBtnState_New(this.transform.GetChild(0), btnNames[(uint)SetDefaultFormat]);

					RallaLia.VrInterface.Recenter();
				}
			}
		}
	}
}
