/*
 * Swaps this object's mesh for a flat quad at a RectTransform's world corners and puts a hover
 * material on that rect's renderer. It can then restore both. Awake loads the hover material and
 * publishes the instance. SetRectMesh saves the current mesh before replacing it, and
 * RemoveRectMesh uses that saved mesh and target, so it must follow a SetRectMesh call.
 */
using UnityEngine;

public class MaskMesh : MonoBehaviour
{
    public static MaskMesh _instance;
	
	void Awake()
    {
        _instance = this;
        HoverMaterial = Singleton<VRResourceManager>.Instance.Load(RallaLia.ResourceDefine.Material_TextHover) as Material;
    }
	
	private Vector3[] GetCornersArray(RectTransform trans)
    {
        Vector3[] array = new Vector3[4];
        trans.GetWorldCorners(array);
        return array;
    }

    public Transform meshObj;
    private Material HoverMaterial;

    private Mesh originalMesh;//默认Mesh
    public Material originalMat;

    public void SetRectMesh(RectTransform rect)
    {
        meshObj = rect;

        originalMesh = GetComponent<MeshFilter>().mesh;
        GetComponent<MeshFilter>().mesh = CreateMesh();

        rect.GetComponent<MeshRenderer>().material = HoverMaterial;
    }

    public void RemoveRectMesh()
    {
        GetComponent<MeshFilter>().mesh = originalMesh;
        meshObj.GetComponent<MeshRenderer>().material = originalMat;
    }


    //生成Mesh
    Mesh CreateMesh()
    {
        Mesh m = new Mesh();//新建对象

        GetComponent<MeshFilter>().mesh = m;

        m.vertices = GetCornersArray(meshObj as RectTransform); //四个顶点 赋值

        int[] triangles = new int[6]; //两个三角形 6个点


        // Counter-clockwise 逆时针制定三角形
        int tid = 0;
        int trid = 0;
        // GetWorldCorners returns bottom-left, top-left, top-right and bottom-right, so triangles
        // 0-1-2 and 0-2-3 together cover the quad.
        triangles[trid++] = tid;
        triangles[trid++] = tid + 1;
        triangles[trid++] = tid + 2;
        triangles[trid++] = tid;
        triangles[trid++] = tid + 2;
        triangles[trid++] = tid + 3;

        m.triangles = triangles;
        return m;
    }
}
