/*
 * Sets the Animator's isEnter flag when the pointer enters, and replays the Entry state when it
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Button3D : MonoBehaviour {
	public string animEnter;
	public string animExit;
	public Animator anim;

	public void OnPointerEnter() {
		Debug.Log ("OnPointerEnter");
		anim.SetBool ("isEnter", true);
	}

	public void OnPointerExit (PointerEventData eventData) {
		anim.Play ("Entry");
	}
}
