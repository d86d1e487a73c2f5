/*
 * Keeps a static registry that maps a space and a format to one screen and tracks which screen is
 * current. Screens add themselves through Regist. Start subscribes handlers that forward VR mode,
 * movie end, model type, reset and screen-switch notifications to the current screen, and Clear
 * empties the registry and unsubscribes them. SetActiveScreen looks up the space last given to
 * SetActiveSpace, which is SM_DEFAULT until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovieScreenMgr
{
	private static SpaceMode S_SpaceMode = SpaceMode.SM_DEFAULT;

	private static FormatMode S_CurrentIndex = FormatMode.FM_2D;

	private static IScreenInterface S_CurrentScreen = null;

	/// <summary>
	/// Maps space to format to screen, and a later Regist with the same pair replaces the earlier
	/// screen.
	/// </summary>
	private static Dictionary<SpaceMode, Dictionary<FormatMode, IScreenInterface>> S_screenList_ = new Dictionary<SpaceMode, Dictionary<FormatMode, IScreenInterface>>();

	public static void Start()
	{
		NotificationCenter.GetInstance().AddObsever(17, SwitchVRMode);
		NotificationCenter.GetInstance().AddObsever(38, MovieEnd);
		NotificationCenter.GetInstance().AddObsever(NotificationDefine.CHANGE_MODEL_TYPE, SetCBMode);
		NotificationCenter.GetInstance().AddObsever(NotificationDefine.eShowCustomScreen, SwitchScreen);
		NotificationCenter.GetInstance().AddObsever(10, ResetScreen);
	}

	public static void SwitchVRMode(object msg)
	{
		// Unboxing throws if the message is not a bool.
		bool vrMode = (bool)msg;
		Debug.Log("SwitchVRMode" + vrMode);
		if (S_CurrentScreen != null)
		{
			S_CurrentScreen.SetVRMode(vrMode);
		}
	}

	public static void ResetScreen(object msg)
	{
		if (S_CurrentScreen != null)
		{
			S_CurrentScreen.SetNone();
		}
	}

	public static void Regist(SpaceMode sm, FormatMode fm, IScreenInterface screen)
	{
		Dictionary<FormatMode, IScreenInterface> screens;
		if (!S_screenList_.TryGetValue(sm, out screens))
		{
			screens = new Dictionary<FormatMode, IScreenInterface>();
			S_screenList_[sm] = screens;
		}
		screens[fm] = screen;
		// Each registration ends the previous current screen and makes the new one current. For
		// example, if A registers and then B registers, A.End runs and B becomes current.
		if (S_CurrentScreen != null)
		{
			S_CurrentScreen.End();
		}
		Debug.Log("Regist screen" + S_CurrentScreen + sm + fm + screen);
		S_CurrentScreen = screen;
	}

	public static void SetCBMode(object msg)
	{
		// The cast checks the message type, but the mode is not passed on, because ResetMesh reads
		// it from the play setting.
		ModelMode modelMode = (ModelMode)msg;
		if (S_CurrentScreen != null)
		{
			S_CurrentScreen.ResetMesh();
		}
	}

	private static void MovieEnd(object msg)
	{
		if (S_CurrentScreen != null)
		{
			S_CurrentScreen.MovieEnd();
		}
	}

	public static void SwitchScreen(object msg)
	{
		FormatMode fm = (FormatMode)msg;
		Debug.LogWarning("SwitchScreen" + fm);
		SetActiveScreen(fm);
	}

	public static void SetActiveSpace(SpaceMode sm)
	{
		S_SpaceMode = sm;
	}

	public static void SetActiveScreen(FormatMode fm)
	{
		Debug.LogWarning("SetActiveScreen" + S_CurrentIndex + ":" + fm + S_SpaceMode);
		Dictionary<FormatMode, IScreenInterface> screens;
		// For example, after Regist(SM_Pano, FM_3DUD, s) and SetActiveSpace(SM_Pano),
		// SetActiveScreen(FM_3DUD) finds s. A missing space or format only logs and keeps the
		// current screen.
		if (!S_screenList_.TryGetValue(S_SpaceMode, out screens))
		{
			Debug.Log("no such space registered!  " + S_SpaceMode);
			return;
		}
		IScreenInterface screen;
		if (!screens.TryGetValue(fm, out screen))
		{
			Debug.Log("no such screen registered!  " + fm);
			return;
		}
		// Activates the new screen before ending the old one; the old one is not ended when it is
		// the same screen.
		screen.ActivateSelf();
		S_CurrentIndex = fm;
		if (S_CurrentScreen != null && S_CurrentScreen != screen)
		{
			S_CurrentScreen.End();
		}
		S_CurrentScreen = screen;
	}

	public static IScreenInterface GetCurrentActiveScreen()
	{
		return S_CurrentScreen;
	}

	public static void BindMovieScreen(CinemaPlayer moviePlayer)
	{
		Debug.Log("BindMovieScreen::" + S_CurrentIndex + "S_CurrentScreen=" + S_CurrentScreen);
		if (S_CurrentScreen != null)
		{
			// Shows the current screen before binding the player to it, and nothing happens when
			// no screen is current.
			S_CurrentScreen.ActivateSelf();
			S_CurrentScreen.BindMediaPlayer(moviePlayer);
		}
	}

	public static void Clear()
	{
		foreach (KeyValuePair<SpaceMode, Dictionary<FormatMode, IScreenInterface>> item in S_screenList_)
		{
			item.Value.Clear();
		}
		S_screenList_.Clear();
		// S_SpaceMode is not reset here, so a later SetActiveScreen still uses the last space that
		// was set.
		S_CurrentIndex = FormatMode.FM_2D;
		S_CurrentScreen = null;
		NotificationCenter.GetInstance().RemoveObsever(17, SwitchVRMode);
		NotificationCenter.GetInstance().RemoveObsever(38, MovieEnd);
		NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.CHANGE_MODEL_TYPE, SetCBMode);
		NotificationCenter.GetInstance().RemoveObsever(NotificationDefine.eShowCustomScreen, SwitchScreen);
		NotificationCenter.GetInstance().RemoveObsever(10, ResetScreen);
	}
}
