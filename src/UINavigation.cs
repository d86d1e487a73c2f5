/*
 * Marks its object as the main canvas and attaches a CanvasGroup to its Canvas. On Start it
 * instantiates the navigation prefab as a child and activates it. The private Reset recenters the
 * VR view.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINavigation : Singleton<UINavigation>
{
    private GameObject resetButtonObject;
    private Button resetButton;
    public CanvasGroup canvasGroup;
    void Awake()
    {
        this.enabled = true;
        // The MainCanvas tag must exist in the project's tag list, or this assignment fails.
        this.tag = "MainCanvas";
        // Needs a Canvas on this object or on a child; the new CanvasGroup goes onto that Canvas's
        // object.
        canvasGroup = (GetComponentInChildren(typeof(Canvas)) as Canvas).gameObject.AddComponent<CanvasGroup>();
    }

    #region button响应
    public void Start()
    {
        resetButtonObject = Instantiate(Singleton<VRResourceManager>.Instance.Load(RallaLia.ResourceDefine.UI_NAVIGATION) as GameObject);
        resetButtonObject.transform.SetParent(transform);
        resetButton = resetButtonObject.GetComponentInChildren<Button>();
        resetButtonObject.SetActive(true);
    }
    public void OnDestroy()
    {
    }
    private void Reset(object msg)
    {
        RallaLia.VrInterface.Recenter();
    }
    #endregion
}
