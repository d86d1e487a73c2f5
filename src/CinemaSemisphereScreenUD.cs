/*
 * Top-bottom 3D screen for the semisphere space, whose Init registers and fetches cameras but
 * assigns no screen layers.
 */
using UnityEngine;
using RallaLia;

public class CinemaSemisphereScreenUD : Cinema3DScreenUD
{
	public override void Init()
	{
		MovieScreenMgr.Regist(SpaceMode.SM_SEMISPHERE, FormatMode.FM_3DUD, this);
		leftCamera = VrInterface.GetLeftCamera();
		rightCamera = VrInterface.GetRightCamera();
		base.gameObject.SetActive(false);
	}
}
