/*
 * Plays the press sound on every click and the bounce sound on every pointer enter, with no
 * interactable check. The AudioManager singleton is fetched once in Start and reused by both
 * handlers.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;



public class SoundResponser : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
{
    AudioManager audioManager;

    void Start()
    {
        audioManager = Singleton<AudioManager>.Instance;
    }

    #region IPointerClickHandler implementation

    public void OnPointerClick(PointerEventData eventData)
    {
        audioManager.PlaySound(RallaLia.ResourceDefine.Audio_PressDown);
    }

    #endregion

    #region IPointerEnterHandler implementation

    public void OnPointerEnter(PointerEventData eventData)
    {
        audioManager.PlaySound(RallaLia.ResourceDefine.Audio_Bounce);
    }

    #endregion
}
