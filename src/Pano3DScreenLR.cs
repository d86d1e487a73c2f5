/*
 * Left-right 3D screen for the panorama space, registered under SM_Pano and FM_3DLR by its Init.
 */
using RallaLia;

public class Pano3DScreenLR : Cinema3DScreenLR
{
	public override void Init()
	{
		MovieScreenMgr.Regist(SpaceMode.SM_Pano, FormatMode.FM_3DLR, this);
		leftCamera = VrInterface.GetLeftCamera();
		rightCamera = VrInterface.GetRightCamera();
		base.gameObject.SetActive(false);
	}
}
