/*
 * Top-bottom 3D screen for the panorama space; the base Awake runs this Init, which registers
 * under SM_Pano.
 */
using UnityEngine;
using RallaLia;

public class Pano3DScreenUD : Cinema3DScreenUD
{
	private Mesh SphereMesh = null;

	public override void Init()
	{
		MovieScreenMgr.Regist(SpaceMode.SM_Pano, FormatMode.FM_3DUD, this);
		leftCamera = VrInterface.GetLeftCamera();
		rightCamera = VrInterface.GetRightCamera();
		base.gameObject.SetActive(false);
	}
}
