/*
 * Builds a ring mesh in Awake, 20 segments and radius 0.5 by default, with the same vertex and
 * index layout as the reticle ring, so the object has geometry as soon as the component is added.
 * When GazeReticle adds it, that object's material diameters control what is drawn.
 */
using UnityEngine;
/// <summary>
/// 准星中心物体用于脚本判断准星未命中时，提供一个命中物体。
/// </summary>
public class ReticleCenter : MonoBehaviour 
{
	public int reticleSegments = 20;
	public float Radius = 0.5f;  //半径

	void Awake()
	{
		// Awake runs inside AddComponent on an active object, so the mesh exists before the adding
		// code continues.
		CreateReticle();
	}
	private void CreateReticle()
	{
		Mesh mesh = new Mesh();
		if (gameObject.GetComponent<MeshFilter>() == null) {
			gameObject.AddComponent<MeshFilter>();
		}
		GetComponent<MeshFilter>().mesh = mesh;

		int segments = reticleSegments;
		int numVertices = (segments + 1) * 2;//顶点
		Vector3[] vertices = new Vector3[numVertices];//顶点

		int curVertex = 0;

		for (int poly = 0; poly <= segments; ++poly) {
			float rad = ((float)poly / (float)segments) * (Mathf.PI * 2.0f);
			float x = Mathf.Sin(rad) * Radius;  //生成小球
			float y = Mathf.Cos(rad) * Radius;

			vertices[curVertex++] = new Vector3(x, y, 0.0f);
			vertices[curVertex++] = new Vector3(x, y, 1.0f);
		}

		// Room for segments + 1 quads; the loop fills segments of them, 120 of 126 entries by
		// default, and the rest stay 0.
		int numIndices = ((segments + 1) * 3) * 2;
		int[] indices = new int[numIndices];

		int curIndex = 0;
		int i = 0;
		for (int seg = 0; seg < segments; ++seg) {
			// create indices to make the triangles
			indices[i++] = curIndex + 1;
			indices[i++] = curIndex;
			indices[i++] = curIndex + 2;
			indices[i++] = curIndex + 1;
			indices[i++] = curIndex + 2;
			indices[i++] = curIndex + 3;

			curIndex += 2;
		}

		mesh.vertices = vertices;
		mesh.triangles = indices;

		mesh.RecalculateBounds();
	}
}
