/*
 * Shows left-right 3D video in the semisphere space, swapping between per-eye octahedron meshes
 * and the saved sphere meshes. Its Init registers under SM_SEMISPHERE and FM_3DLR and fetches the
 * eye cameras.
 */
using UnityEngine;
using RallaLia;
using RallaLia.UI;

public class CinemaSemisphereScreenLR : Cinema3DScreenLR
{
	public override void Init()
	{
		MovieScreenMgr.Regist(SpaceMode.SM_SEMISPHERE, FormatMode.FM_3DLR, this);
		leftCamera = VrInterface.GetLeftCamera();
		rightCamera = VrInterface.GetRightCamera();
		base.gameObject.SetActive(false);
	}

	public override void ResetMesh()
	{
		Debug.Log("进入切换");
		if (SynSingleton<MovieMgr>.getSingleton().CurrentPlaySetting.CurrentCBMode == ModelMode.CM_OCTAHEDRON)
		{
			Debug.Log("进入切换八面体");
			OCTAlogti oCTAlogti = new OCTAlogti();
			if (oCTAlogti != null)
			{
				Debug.Log("ResetMesh otch");
				leftfilter.mesh = oCTAlogti.BuildLeft();
				rightfilter.mesh = oCTAlogti.BuildRight();
				// The octahedron meshes take the full texture on both eyes, with offset 0 and
				// scale 1, plus the "oct" shader keyword.
				leftScreen.material.mainTextureOffset = new Vector2(0f, 0f);
				leftScreen.material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
				rightSceen.material.mainTextureOffset = new Vector2(0f, 0f);
				rightSceen.material.SetTextureScale("_MainTex", new Vector2(1f, 1f));
				leftScreen.material.EnableKeyword("oct");
				rightSceen.material.EnableKeyword("oct");
				base.transform.eulerAngles = new Vector3(0f, 0f, 0f);
			}
		}
		else
		{
			Debug.LogWarning("ResetMesh sphere");
			// This branch leaves texture offset and scale as they were, and only drops the keyword
			// and turns the object to (-90, -90, 0).
			leftfilter.mesh = LeftMesh;
			rightfilter.mesh = RightMesh;
			base.transform.eulerAngles = new Vector3(-90f, -90f, 0f);
			leftScreen.material.DisableKeyword("oct");
			rightSceen.material.DisableKeyword("oct");
		}
	}
}
