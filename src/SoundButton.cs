/*
 * Plays interface sounds for a Button through the AudioManager singleton: a press sound on click,
 * and on pointer enter a sound chosen by style. Both handlers stay silent while the button is not
 * interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent (typeof (UnityEngine.UI.Button))]
public class SoundButton : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
	#region Variables
	
	public EnterStyle style = EnterStyle.Hover;
	
	///The cached version of the button
	protected Button button;
	
	#endregion
	
	// Use this for initialization
	void Awake ()
	{
		// Cached once in Awake, so the handlers rely on the Button that RequireComponent keeps on
		// this object.
		button = GetComponent<Button> ();
	}
	
	#region IPointerClickHandler implementation
	
	public void OnPointerClick (PointerEventData eventData)
	{
        if (button.IsInteractable()) {
			Singleton<AudioManager>.Instance.PlaySound(RallaLia.ResourceDefine.Audio_PressDown);
		}
    }
	
	#endregion
	
	#region IPointerEnterHandler implementation
	
	public void OnPointerEnter (PointerEventData eventData)
	{
		if(button.IsInteractable()){
			// Hover plays the hover sound and Bounce plays the bounce sound; the enum has only
			// these two values.
			if(style==EnterStyle.Bounce){
				Singleton<AudioManager>.Instance.PlaySound(RallaLia.ResourceDefine.Audio_Bounce);
			}else if(style==EnterStyle.Hover){
				Singleton<AudioManager>.Instance.PlaySound(RallaLia.ResourceDefine.Audio_Hover);
			}
		}
	}
	
	#endregion
	
	#region Enumerations
	
	///The sound style to play when the pointer is entered
	public enum EnterStyle{
		Hover,
		Bounce
	}
	
	#endregion
}
