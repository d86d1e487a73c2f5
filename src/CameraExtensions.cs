using UnityEngine;

public static class CameraExtensions
{
    /// <summary>
    /// Takes the named layer out of the camera's culling mask, so the camera no longer draws it.
    /// </summary>
    public static void LayerCullingHide(this Camera cam, string layer)
    {
        cam.cullingMask &= ~(1 << LayerMask.NameToLayer(layer));
    }
}
