using UnityEngine;

public class RenderQueueOperator : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // 3100 draws this material after the default transparent queue, which is 3000.
        GetComponent<Renderer>().material.renderQueue = 3100;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
