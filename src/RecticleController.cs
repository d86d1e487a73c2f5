/*
 * Wraps the VR reticle and registers itself as an exception handler. Construction adds it to
 * MovieException's handler list, and End removes it and clears MovieHelper's refresh callback.
 * SetExceptionMode hides the reticle for any error and shows it again on EI_NOERROR.
 */
using UnityEngine;
using RallaLia;
#region RecticleController

public class RecticleController:IExceptionHandler{
	int referenceCnt;
	public RecticleController()
	{
		referenceCnt = 0;
		node = this;
		Init ();
	}

	public bool exceptionMode {
		get { return exceptionMode_; }
		set { exceptionMode_ = value; }
	}
	private bool exceptionMode_;

	private IExceptionHandler node;

	private GameObject recticle;

	private void SetMode(bool exception) {
		
		exceptionMode = exception;

		// Failures from the VR layer are logged rather than thrown, and the flag above is already
		// set.
		try {
			VRUtil.DisplayOrHideReticle (!exception);
		}
		catch (System.Exception e) {
			Debug.Log ("SetMode" + e);
		}
	}

	public void CloseRecticle(){
		VRUtil.DisplayOrHideReticle (false);
	}

	public void OpenRecticle(){
		VRUtil.DisplayOrHideReticle (true);
	}

	public bool GetRecticleShow{
		get{ 
			return VRUtil.ReticleDisplayable ();
		}
	}

	public void End(){
		MovieException.Instance.exceptionHandlers.Remove (this);
		MovieHelper.mCallFresh = null;
	}

	public void Init(){
		MovieException.Instance.exceptionHandlers.Add (this);
	}

	public void SetExceptionMode(ErrorInfo error){
		if (error == ErrorInfo.EI_NOERROR) {
			exceptionMode = false;
			SetMode (exceptionMode);
		} else { 
			exceptionMode = true;
			SetMode (exceptionMode);
		}
	}
}

#endregion
