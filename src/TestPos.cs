/*
 * Maps the hover point over bgTransform to a fraction of that rect's width and writes it to
 * movSlider, so hovering moves the slider.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class TestPos : MonoBehaviour, CustomEvent.IHoverHandler
{
    private Camera mainCamera_;
    public Transform bgTransform;
    public Slider movSlider;


    void Start()
    {
        // This camera is only a fallback; OnHover replaces it with the event camera whenever one
        // is given.
        mainCamera_ = RallaLia.VrInterface.GetMainCamera();
        //增加准心管理
        SynSingleton<RecticleManager>.Instance.AddGameObject(this.gameObject);
    }

    void Update()
    {
    }

    public void OnHover(PointerEventData eventData)
    {
        RectTransform r1 = bgTransform as RectTransform;

        Camera eventCamera = eventData.enterEventCamera;
        if (eventCamera != null)
        {
            mainCamera_ = eventCamera;
        }

        // A hover outside the rect, or a failed conversion below, leaves the slider as it is.
        if (RectTransformUtility.RectangleContainsScreenPoint(r1, eventData.position, mainCamera_) == false)//判断了视窗类型(pc,hmd)
        {
            return;
        }

        Vector2 outValue = new Vector2(0, 0);
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(r1, eventData.position, mainCamera_, out outValue) == false)
        {
            return;
        }
        Rect rect1 = r1.rect;
        // In trial mode the fraction is compared with GetTrySeeTime(), so positions at or beyond
        // that fraction are ignored.
        if (SynSingleton<MovieMgr>.Instance.GetIsTrySee() && ((outValue.x - rect1.x) / rect1.width >= SynSingleton<MovieMgr>.Instance.GetTrySeeTime()))
        {
            return;
        }
        
        // Measured from the rect's left edge: with rect x -200 and width 400, local x 100 gives
        // (100 + 200) / 400 = 0.75.
        float value = (outValue.x - rect1.x) / rect1.width;

        movSlider.value = value;
    }
}
