/*
 * Deactivates its own GameObject on Awake, keeping it hidden from load.
 */
using UnityEngine;
using UnityEngine.UI;


public class HtcAdSwitch : MonoBehaviour {

    GameObject Obj;
	// Use this for initialization
	void Awake () {
        Obj = gameObject;
        gameObject.SetActive(false);
	}
}
