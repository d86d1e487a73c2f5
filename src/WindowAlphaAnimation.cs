/*
 * Fades a window's CanvasGroup in whenever it is enabled and tells the parent's CinemaBottomBarEx
 * whether the pointer is over it. Pointer enter and exit events report this directly. Update also
 * polls the gaze target every sixth frame and matches names to decide in or out, so the bar gets a
 * state even without events.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using RallaLia.VR;

public class WindowAlphaAnimation : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private  CinemaBottomBarEx mCb;
    public CanvasGroup m_WindowCanvas;
    private PointerEventData pointerData;

    private string PointName;

    private bool IsChild;

    public void Awake()
    {
        m_WindowCanvas = this.transform.GetComponent<CanvasGroup>();
        // Needs a parent; Update also reads transform.parent.name.
        mCb = transform.parent.GetComponent<CinemaBottomBarEx>();
        pointerData = new PointerEventData(EventSystem.current);
    }

    private void OnEnable()
    {
        StartCoroutine(WindowAplhaMove());
    }


    IEnumerator WindowAplhaMove()
    {
        float time = Time.time;
        m_WindowCanvas.alpha = 0;
       
        while ((Time.time - time) < 1.0f)
        {
            // Lerp(0, 1, dt × 2) is just 2 × dt, so at 60 fps alpha rises about 0.033 a frame and
            // reaches 1 after roughly half a second; the loop stops after one second and pins
            // alpha at 1.
            m_WindowCanvas.alpha += Mathf.Lerp(0, 1.0f, Time.deltaTime * 2.0f);
            yield return 1;
        }
      
        m_WindowCanvas.alpha = 1;
    }

    public void OnPointerEnter(PointerEventData data)
    {
        if (null != mCb)
        {
            mCb.OnPointerIn();
        }
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (null != mCb)
        {
            mCb.OnPointerOut();
        }
    }

    void Update()
    {
        if (Time.frameCount % 6 != 0)
        {
            return;
        }
        if (null != GazeInputModule.raycatingTarget && null != GazeInputModule.raycatingTarget.transform.parent)
        {
            PointName = GazeInputModule.raycatingTarget.transform.parent.name;
            // Targets under a parent whose name contains Close or Open count as "Controls".
            if (PointName.Contains("Close") || PointName.Contains("Open"))
            {
                PointName = "Controls";
            }
            if (EventSystem.current.currentSelectedGameObject != this.gameObject)
            {
                IsChild = false;
                // Only direct children and the parent are compared; for example, a gaze target
                // whose parent is "CloseBtn" matches a child named "ControlsPanel".
                for (int i = 0; i < this.transform.childCount; i++)
                {
                    if (this.transform.GetChild(i).name.Contains(PointName))
                    {
                        IsChild = true;
                        break;
                    }
                }
                if (transform.parent.name.Contains(PointName))
                {
                    IsChild = true;
                }
                if (!IsChild)
                {
                    if (null != mCb)
                    {
                        mCb.OnPointerOut();
                    }
                }
                else
                {
                    if (null != mCb)
                    {
                        mCb.OnPointerIn();
                    }
                }
            }
            else
            {
                // The currently selected object is always treated as pointed at.
                if (null != mCb)
                {
                    mCb.OnPointerIn();
                }
            }
        }
        else
        {
            // With no gaze target, or one without a parent, the bar is told the pointer left.
            if (null != mCb)
            {
                mCb.OnPointerOut();
            }
        }
    }
}
