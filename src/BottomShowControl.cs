using UnityEngine;
using UnityEngine.UI;

public class BottomShowControl : MonoBehaviour {

    public GameObject normal_obj;
    public GameObject disable_obj; 

    /// <summary>
    /// Exactly one of the two objects is shown: normal when enabled, disabled otherwise.
    /// </summary>
    public void SetPageEnable(bool enable){
        Debug.Log("enable is "+ enable);
        normal_obj.SetActive(enable);
        disable_obj.SetActive(!enable);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
