using UnityEngine;


/// <summary>
/// Render queue.
/// 确保两个UI的顺序
/// </summary>
[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour
{
    public enum SortLayer
    {
        Layer0,
        Layer1,
        Layer2,
        Layer3,
        Layer4,
        Layer5,
        Layer6,
        Layer7,
        Layer8,
        Layer9,
        Layer10,
    }
    
    public SortLayer layer = SortLayer.Layer0;
    public int renderQueue = 3000;
    public bool runOnlyOnce = true;
    public bool applyToChild = false;
    
    private Renderer curRenderer     = null;
    private Renderer[] childRenderers = null;
    
    void Start()
    {
        curRenderer = GetComponent<Renderer>();
        // Children are gathered when there is at least one; with none, childRenderers
        // stays null. GetComponentsInChildren also returns this
        // object's own renderer.
        if (transform.childCount > 0) {
            childRenderers = gameObject.GetComponentsInChildren<Renderer>();
        }
        // Force the 1st update call if the renderer exists.
        if (curRenderer != null)
            Update();
    }
    
    void Update()
    {
        if (curRenderer != null && curRenderer.sharedMaterial != null) {
            // sortingOrder is the enum ordinal, from 0 for Layer0 to 10 for Layer10.
            curRenderer.sortingOrder       = (int)layer;
            // This sets the shared material, so every renderer using that material gets this
            // queue; children only get sortingOrder.
            curRenderer.sharedMaterial.renderQueue = renderQueue;
        }
        
        if (applyToChild && childRenderers != null) {
            for (int i = 0; i < childRenderers.Length; ++i) {
                childRenderers[i].sortingOrder = (int)layer;
            }
        }
        
        // We don't need it running any more.
        if (runOnlyOnce && Application.isPlaying) {
            enabled = false;
        }
    }

    /// <summary>
    /// This applies at once, so it still takes effect after runOnlyOnce has disabled the component.
    /// </summary>
    public void SetLayer(SortLayer layer, int queue)
    {
        this.layer       = layer;
        renderQueue      = queue;
        
        if (curRenderer != null && curRenderer.sharedMaterial != null) {
            curRenderer.sortingOrder       = (int)layer;
            curRenderer.sharedMaterial.renderQueue = renderQueue;
        }
        
        if (applyToChild && childRenderers != null) {
            for (int i = 0; i < childRenderers.Length; ++i) {
                childRenderers[i].sortingOrder = (int)layer;
            }
        }
    }
}
