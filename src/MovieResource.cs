/*
 * Loads the scene prefab for a space mode through the VR resource manager, and holds a test video
 * URL under the project's data folder.
 */
using UnityEngine;
using RallaLia;

public class MovieResource{
	public static UnityEngine.GameObject LoadSpace (SpaceMode spaceMode) {
		switch(spaceMode)
		{
		case SpaceMode.SM_HOME:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.HomeTheater);
		case SpaceMode.SM_OUTDOOR:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.Outdoor);
		case SpaceMode.SM_Pano:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.Pano);
		case SpaceMode.SM_SEMISPHERE:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.SemiPano);
		case SpaceMode.SM_DEFAULT:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.DefaultCinema);
		case SpaceMode.SM_IMAX:
			return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.IMAX);
		}
		// Modes without a case, such as the gallery, fall back to the home theater.
		return (GameObject)VRResourceManager.Instance.Load (AutoResourceDefine.HomeTheater);
	}
	public static string EditorMovieURL = "file://"+Application.dataPath+"/Test/ed_1024_512kb.mp4";
}
