/*
 * In Start, puts the assigned material on this renderer and carries over the main texture of the
 * material it had. GetCornersArray returns the RectTransform's four world-space corners.
 */
using UnityEngine;

public class TextMeshOperator : MonoBehaviour {
    public Material nowMat;
    Material loadedMat;
	// Use this for initialization
	void Start () {
        loadedMat = GetComponent<MeshRenderer>().material;
        nowMat.mainTexture = loadedMat.mainTexture;
        GetComponent<MeshRenderer>().material = nowMat;
	}
	
	// Update is called once per frame
	void Update () {

	}

    public Vector3[] GetCornersArray()
    {
        Vector3[] array = new Vector3[4];
        GetComponent<RectTransform>().GetWorldCorners(array);
        return array;
    }

}
