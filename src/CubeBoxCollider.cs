/*
 * Acts as the default gaze target while it exists. A click first closes the selection page if it
 * is open, ignores clicks over UI, and otherwise forwards the click to Posmanager and toggles the
 * main window through the bottom bar.
 */
using UnityEngine;
using RallaLia.VR;
using UnityEngine.EventSystems;

public class CubeBoxCollider : MonoBehaviour, IPointerClickHandler
{
    public CinemaWindowEx cinemawindow;
    public CinemaBottomBarEx bottomBar;
    public MovieSceneSelectionPage pageWindow;
    public Posmanager mpos;
    public void Start()
    {
        GazeInputModule.defaultTarget = gameObject;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (pageWindow.gameObject.activeSelf)
        {
            pageWindow.Hide();
            return;
        }
        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        mpos.OnPointerClick(eventData);

        if (cinemawindow.gameObject.activeSelf)
        {
            bottomBar.CloseMainWindow();
        }
        else
        {
            bottomBar.OpenMainWindow();
        }
    }

    private void OnDestroy()
    {
        // Clears the default target so the gaze module keeps no reference to a destroyed object.
        GazeInputModule.defaultTarget = null;
    }
}
