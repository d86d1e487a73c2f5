/*
 * Turns vertical mouse motion into scrolling of a UIScrollView3D. Awake wraps the assigned scroll
 * view and registers three handlers with the shared CameraOperation. Update pumps that object each
 * frame, and OnDestroy releases its handlers. Only the move handler acts: it passes the Mouse Y
 * axis on when the reported button is 0.
 */
using UnityEngine;

public class UIOperation : MonoBehaviour {
    public UIScrollView3D scrollView = null;
    private Vector3 opt = Vector3.zero;
    private Vector3 npt = Vector3.zero;

    private VR_UI_SYSTEM.UIScrollViewOperation operation = null;
    
    void Awake()
    {
        operation = new VR_UI_SYSTEM.UIScrollViewOperation(scrollView);
        VR_UI_SYSTEM.CameraOperation.getInstance().AddOperationFunc(OnMouseDown);
        VR_UI_SYSTEM.CameraOperation.getInstance().AddOperationFunc(OnMouseUp);
        VR_UI_SYSTEM.CameraOperation.getInstance().AddOperationFunc(OnMouseMove);
    }

    public void OnMouseDown(int Button, Vector3[] points)
    {
    }
    public void OnMouseMove(int Button, Vector3[] points)
    {
        if(Button == 0)
            operation.Move(Input.GetAxis("Mouse Y"));
    }
    public void OnMouseUp(int Button, Vector3[] points)
    {
    }

    void Update()
    {
        VR_UI_SYSTEM.CameraOperation.getInstance().OnUpdate();
    }
    void OnDestroy()
    {
        VR_UI_SYSTEM.CameraOperation.getInstance().ReleaseOperationFunc();
    }
}
