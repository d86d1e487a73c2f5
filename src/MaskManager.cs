/*
 * Builds a quad in front of the head camera, sized as in ISceneManager but with a different shader
 * in render queue 3100, and shows it at once. Show and HideMask toggle it afterward, so both need
 * Start to have created the renderer.
 */
using UnityEngine;

public class MaskManager : MonoBehaviour
{

    GameObject destation = null;
    GameObject UIRoot = null;
    Transform Head = null;

    MeshRenderer render = null;

    void Awake()
    {
        destation = RallaLia.VrInterface.GetMain();
    }

    public void HideMask()
    {
        render.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // The mask hangs under the head rather than this object, so it is destroyed here
        // explicitly.
        if (!!render)
        {
            GameObject.Destroy(render.gameObject);
            render = null;
        }
    }

    void Start()
    {
        // GetChild(0) throws if the main rig has no child, and the quad gets no renderer if the
        // head has no camera child.
        Head = destation.transform.GetChild(0);
        GameObject __mask = new GameObject("ScreenMask", new[] { typeof(MeshFilter) });
        __mask.transform.parent = Head;
        __mask.transform.localPosition = Vector3.forward;
        __mask.transform.localRotation = Quaternion.identity;
        if (Head.transform.childCount > 0)
        {
            Transform __camera = Head.transform.GetChild(0);
            if (!!__camera)
            {
                Camera __front = __camera.GetComponent<Camera>();
                if (!!__front)
                {
                    float __d = Mathf.Atan(__front.fieldOfView * 0.5f) + 1.0f;
                    MeshFilter __filter = __mask.GetComponent<MeshFilter>();
                    __filter.mesh = new Mesh();
                    __filter.mesh.vertices = new Vector3[]
                    {
                        new Vector3(-__d, -__d, 0f),
                        new Vector3(-__d, __d, 0f),
                        new Vector3(__d, __d, 0f),
                        new Vector3(__d, -__d, 0f)
                    };
                    __filter.mesh.triangles = new int[] { 0, 1, 2, 2, 3, 0 };
                    __filter.mesh.uv = new Vector2[]
                    {
                            new Vector2(0,0),
                            new Vector2(0,1),
                            new Vector2(1,1),
                            new Vector2(1,0),
                    };
                    render = __mask.AddComponent<MeshRenderer>();
                    render.material = new Material(Shader.Find("VROne/ScreenMaskTran"));
                    // Queue 3100 draws after Unity's default transparent queue of 3000, so the
                    // quad covers ordinary transparent geometry.
                    render.material.renderQueue = 3100;
                    render.gameObject.SetActive(true);
                }
            }
        }
    }

    public void Show()
    {
        render.gameObject.SetActive(true);
    }

}
