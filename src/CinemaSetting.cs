/*
 * Runs the cinema settings panels: three first-layer windows (quality, sound, glossy),
 * second-layer windows beneath them, and a title window. Each Open… method toggles its panel and
 * returns whether the panel ended up shown, so the caller can highlight the matching button.
 * Opening a panel activates this object, hides the other first-layer panels, slides the panel up
 * from a lowered position and fades its Image in. After every change CheckHaveLayelWindow
 * recomputes whether the title is visible, and disabling this object closes the first-layer
 * panels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class CinemaSetting : MonoBehaviour
{

    public GameObject movieQuality;
    public GameObject movieSound;
    public GameObject glossySetting;
    public GameObject movieBrightness;
    public GameObject cinemaProperty;
    public GameObject formatAndMode;
    public GameObject MovieTitleWindow;

    void OpenSelf()
    {
        transform.gameObject.SetActive(true);  
    }

    /// <summary>
    /// Hides the title only when one of formatAndMode, movieBrightness or cinemaProperty and one of
    /// the three first-layer windows are active at the same time. Any other combination, including
    /// nothing open, shows it.
    /// </summary>
    public void CheckHaveLayelWindow()
    {
        if(formatAndMode.gameObject.activeSelf || movieBrightness.gameObject.activeSelf || cinemaProperty.gameObject.activeSelf)
        {
            if (movieQuality.gameObject.activeSelf || movieSound.gameObject.activeSelf || glossySetting.gameObject.activeSelf)
            {
                MovieTitleWindow.SetActive(false);
                return;
            }
        }
        MovieTitleWindow.SetActive(true);
    }

    /// <summary>
    /// Hides all three first-layer windows before showing gm, so opening any of them replaces the
    /// one already shown.
    /// </summary>
    void ShowFirstLayerWindow(GameObject gm)
    {
        movieQuality.SetActive(false);
        movieSound.SetActive(false);
        glossySetting.SetActive(false);
        gm.SetActive(true);   
    }

    /// <summary>
    /// Swaps between movieBrightness and formatAndMode; cinemaProperty is left as it is.
    /// </summary>
    void ShowSecondLayerWindow(GameObject gm)
    {
        movieBrightness.SetActive(false);
        formatAndMode.SetActive(false);  
        gm.SetActive(true);   
    }

    #region 巨幕基本界面

    public bool OpenMovieQualityWindow()
    {
        if (!movieQuality.gameObject.activeSelf)
        {
            OpenSelf();
            ShowFirstLayerWindow(movieQuality);
            // Drops the panel 50 units and then tweens it back to where it started over 0.3 s:
            // with y = 10 it is set to -40 and moves back to 10.
            movieQuality.transform.localPosition = new Vector3(movieQuality.transform.localPosition.x,movieQuality.transform.localPosition.y-50,movieQuality.transform.localPosition.z);
            movieQuality.transform.DOLocalMoveY(movieQuality.transform.localPosition.y + 50, 0.3f);
            MoveWindowAlpha(movieQuality.gameObject);
            CheckHaveLayelWindow();
            return true;
        }
        else
        {
            movieQuality.gameObject.SetActive(false);
            CheckHaveLayelWindow();
            return false;
        }
    }

    /// <summary>
    /// Sets the Image fully transparent, then tweens it to opaque white over 0.3 s; objects without
    /// an Image are left alone.
    /// </summary>
    public void MoveWindowAlpha(GameObject gm)
    {
        if (null != gm && null != gm.transform.GetComponent<Image>())
        {
            gm.transform.GetComponent<Image>().color = new Color(255, 255, 255, 0.0f);
            gm.transform.GetComponent<Image>().DOColor(Color.white, 0.3f);
        }
    }

    public bool OpenMovieSoundWindow()
    {
        OpenSelf();
        if (!movieSound.gameObject.activeSelf)
        {
            ShowFirstLayerWindow(movieSound);
            movieSound.transform.localPosition = new Vector3(movieSound.transform.localPosition.x, movieSound.transform.localPosition.y - 50, movieSound.transform.localPosition.z);
            movieSound.transform.DOLocalMoveY(movieSound.transform.localPosition.y + 50, 0.3f);
            MoveWindowAlpha(movieSound.gameObject);
            CheckHaveLayelWindow();
            return true;
        }
        else
        {
            // When the sound panel is already open it stays shown; only the title is rechecked and
            // false is returned.
            CheckHaveLayelWindow();
            return false;
        }
    }

    public bool OpenGlossySettingWindow()
    {
        // Outside offline source mode the glossy panel also brings up movieBrightness as its
        // second-layer window; in offline mode only the glossy panel itself opens, sliding from
        // 200 units lower.
        if(MovieMgr.getSingleton().CurrentPlaySetting.CurrentSourceMode != SourceMode.SM_OFFLINE)
        {
            if (!glossySetting.gameObject.activeSelf)
            {
                OpenSelf();
                ShowFirstLayerWindow(glossySetting);
                glossySetting.transform.localPosition = new Vector3(glossySetting.transform.localPosition.x, glossySetting.transform.localPosition.y - 200, glossySetting.transform.localPosition.z);
                glossySetting.transform.DOLocalMoveY(glossySetting.transform.localPosition.y + 200, 0.3f);
                MoveWindowAlpha(glossySetting.gameObject);
                ShowSecondLayerWindow(movieBrightness);
                CheckHaveLayelWindow();
                return true;
            }
            else
            {
                glossySetting.gameObject.SetActive(false);
                CheckHaveLayelWindow();
                return false;
            }
        }
        else
        {
            if (!glossySetting.gameObject.activeSelf)
            {
                OpenSelf();
                ShowFirstLayerWindow(glossySetting);
                glossySetting.transform.localPosition = new Vector3(glossySetting.transform.localPosition.x, glossySetting.transform.localPosition.y - 200, glossySetting.transform.localPosition.z);
                glossySetting.transform.DOLocalMoveY(glossySetting.transform.localPosition.y + 200, 0.3f);
                MoveWindowAlpha(glossySetting.gameObject);
                CheckHaveLayelWindow();
                return true;
            }
            else
            {
                glossySetting.gameObject.SetActive(false);
                CheckHaveLayelWindow();
                return false;
            }
        }
       
    }

    #endregion

    /// <summary>
    /// Each assigned first-layer panel is hidden and second-layer windows are not touched. With no
    /// first-layer panel left active, the check that follows shows the title again.
    /// </summary>
    public void CloseSettingWindow()
    {
        if (movieSound != null)
        {
            movieSound.SetActive(false);   
        }

        if (glossySetting != null)
        {
            glossySetting.SetActive(false);
        }
        if (movieQuality != null)
        {
            movieQuality.SetActive(false);
        }
        CheckHaveLayelWindow();
    }

    /// <summary>
    /// Closes the first-layer panels whenever this object is disabled, for example when
    /// CinemaWindowEx hides it on playback start.
    /// </summary>
    void OnDisable()
    {
        CloseSettingWindow();
    }
}
