/*
 * Moves the player rig and the UI root between two anchor objects in paths, at index 0 or 1,
 * behind a fade quad attached in front of the head camera. Start builds the quad. It then either
 * restores the position and day flag from a SceneNode taken from the shared ObjectCache, or makes
 * a new node. OnDestroy writes the current state back into that node and returns it to the cache
 * for the next instance. LoadPosition runs the LoadScene coroutine, which fades, swaps the anchor,
 * flips Position, toggles the two object groups and fades back.
 */
#define DEBUG_TESTCASE_SCROLL_LOADING
#define DEBUG_TESTCASE_CHANGEPOSITION
using UnityEngine;
using System.Collections;

/// <summary>
/// State handed from one manager instance to the next through ObjectCache; ISceneManager writes
/// only Position and DayFlag.
/// </summary>
public class SceneNode
{
    public SceneNode()
    {

    }

    public int Position = 0;

    public bool DayFlag = false;

    public bool IsInHouse = false;
}


[RequireComponent(typeof(TimeOfDay))]
public class ISceneManager : MonoBehaviour
{
    // 这个场景中的位置
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int position;
    /// <summary>
    /// Index into paths, kept at 0 or 1 because transitions flip it with 1 - Position, so paths
    /// needs at least two entries.
    /// </summary>
    public int Position
    {
        get
        {
            return position;
        }

        set
        {
            position = value;
        }
    }

    GameObject destation = null;
    GameObject UIRoot = null;

    public GameObject[] paths = null;

    public GameObject[] needBeHidedWhenInHouse = null;
    public GameObject[] needBeHidedWhenOutDoor = null;

    public float Speed = 4.0f;

    Transform Head = null;

    MeshRenderer render = null;

    Task mTask = null;

    SceneNode node = null;

    /// <summary>
    /// Position is set before Start, so a scene with no cached node begins from index 1.
    /// </summary>
    void Awake()
    {
        Position = 1;
        destation = RallaLia.VrInterface.GetMain();
        UIRoot = GameObject.FindObjectOfType<VRPlayer>().gameObject;
    }

    void OnDestroy()
    {
        TimeOfDay tsm = this.GetComponent<TimeOfDay>();
        // State is saved only when Start produced a node and TimeOfDay exists; the enqueued node
        // is what the next instance's Start dequeues.
        if (node != null && (null != tsm))
        {
            node.Position = Position;
            node.DayFlag = tsm.DayFlag;
            ObjectCache<SceneNode>.getSingleton().Enqueue(node);
        }

        // !! applies Unity's Object bool conversion twice, giving true only for a live,
        // undestroyed object; the mask is parented under the head, so it is destroyed here
        // explicitly.
        if(!!render)
        {
            GameObject.Destroy(render.gameObject);
            render = null;
        }
    }

    void Start()
    {
        int __count = destation.transform.childCount;
        if (__count > 0)
        {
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
                        // Half-size of the quad; fieldOfView is in degrees, so 60 gives Atan(30) ≈
                        // 1.54 plus 1, about 2.54, a quad roughly 5.1 units wide one unit ahead of
                        // the head.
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
                        render.sharedMaterial = new Material(Shader.Find("VROne/ScreenMask"));
                        // These keywords are global and affect every shader using them; the mask
                        // then stays hidden until a transition.
                        Shader.EnableKeyword("BLACK_OFF");
                        Shader.DisableKeyword("BLACK_ON");
                        render.gameObject.SetActive(false);
                    }
                }
            }
        }

        TimeOfDay tsm = this.GetComponent<TimeOfDay>();

        // A null result means no earlier instance saved state, so a new node is made and TimeOfDay
        // initialized; otherwise the saved day flag and position are restored.
        node = ObjectCache<SceneNode>.getSingleton().Dequeue();
        if (node == null)
        {
            if ((node = new SceneNode()) != null)
                node.Position = Position;

            if (null != tsm)
                tsm.Init();

            if (!!destation && paths!=null&&paths.Length>0&&!!paths[Position])
                ChangePosition(paths[1 - Position]);
        }
        else
        {
            if (null != tsm)
            {
                if (node != null)
                {
                    tsm.DayFlag = node.DayFlag;
                    Position = node.Position;
                    if (!!destation && paths != null && paths.Length > 0 && !!paths[Position])
                        ChangePosition(paths[1 - Position]);
                }
                tsm.ChangeDay(!tsm.DayFlag);
            }
        }
        
        HideObjectsByPosition();
    }

    /// <summary>
    /// Calls are ignored while an earlier transition task is still running, so repeated requests
    /// cannot start overlapping fades.
    /// </summary>
    public void LoadPosition()
    {
        if (!!destation && paths != null && paths.Length > 0 && !!paths[Position])
            if (mTask == null || !mTask.Running)
                mTask = new Task(LoadScene(paths[Position]), false, true);
    }

    /// <summary>
    /// Both the camera rig and the UI root are reparented to the anchor's origin with fixed yaws of
    /// -12 and 140 degrees before Recenter is called.
    /// </summary>
    public void ChangePosition(GameObject p)
    {
        destation.transform.parent = p.transform;

        destation.transform.localPosition = Vector3.zero;
        destation.transform.localRotation = Quaternion.Euler(0, -12f, 0);

        UIRoot.transform.parent = p.transform;
        UIRoot.transform.localPosition = Vector3.zero;
        UIRoot.transform.localRotation = Quaternion.Euler(0, 140, 0);

        RallaLia.VrInterface.Recenter();
    }

    /// <summary>
    /// Four phases, each lasting 1/Speed seconds (0.25 s at the default 4): _time rises 0 to 1
    /// under BLACK_OFF, rises again under BLACK_ON, falls under BLACK_ON after the move, then falls
    /// under BLACK_OFF. Needs render from Start.
    /// </summary>
    IEnumerator LoadScene(GameObject p)
    {
        render.gameObject.SetActive(true);
        
        int __id = Shader.PropertyToID("_time");
        float __last = Time.time;
        float __percent = 0;
        Shader.EnableKeyword("BLACK_OFF");
        Shader.DisableKeyword("BLACK_ON");
        while ((__percent = (Time.time - __last) * Speed) <= 1.0f)
        {
            render.sharedMaterial.SetFloat(__id, __percent);
            yield return null;
        }

        Shader.EnableKeyword("BLACK_ON");
        Shader.DisableKeyword("BLACK_OFF");
        __last = Time.time;
        while ((__percent = (Time.time - __last) * Speed) <= 1.0f)
        {
            render.sharedMaterial.SetFloat(__id, __percent);
            yield return null;
        }

        // The move, index flip and group toggle happen at the midpoint, between the second and
        // third phases.
        ChangePosition(p);
        Position = 1 - Position;
        HideObjectsByPosition();
        __last = Time.time;
        while ((__percent = (Time.time - __last) * Speed) <= 1.0f)
        {
            render.sharedMaterial.SetFloat(__id, 1.0f - __percent);
            yield return null;
        }

        destation.transform.position = p.transform.position;
        Shader.EnableKeyword("BLACK_OFF");
        Shader.DisableKeyword("BLACK_ON");

        __last = Time.time;
        while ((__percent = (Time.time - __last) * Speed) <= 1.0f)
        {
            render.sharedMaterial.SetFloat(__id, 1.0f - __percent);
            yield return null;
        }

        render.gameObject.SetActive(false);
    }

    /// <summary>
    /// Position 1 enables needBeHidedWhenOutDoor and disables needBeHidedWhenInHouse, and 0 does
    /// the reverse; null entries are skipped, but a null array throws.
    /// </summary>
    private void HideObjectsByPosition()
    {
        for(int __i = 0; __i < needBeHidedWhenOutDoor.Length; __i++)
        {
            if(null != needBeHidedWhenOutDoor[__i])
            {
                needBeHidedWhenOutDoor[__i].SetActive(Position == 1);
            }
        }

        for(int __i = 0; __i < needBeHidedWhenInHouse.Length; __i++)
        {
            if (null != needBeHidedWhenInHouse[__i])
            {
                needBeHidedWhenInHouse[__i].SetActive(Position == 0);
            }
        }
    }
}
