/*
 * At start, mirrors the mesh's texture horizontally by replacing each U coordinate with 1 − U.
 */
using UnityEngine;

public class SphereMirror : MonoBehaviour {
	void Start () {
		var UVs = transform.GetComponent<MeshFilter>().mesh.uv;
		for (int i = 0; i < UVs.Length; ++i)
			UVs[i] = new Vector2(1-UVs[i].x, UVs[i].y);
		transform.GetComponent<MeshFilter>().mesh.uv = UVs;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
