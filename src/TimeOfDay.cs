/*
 * Cross-fades a scene between day and night by driving shader values on the shared materials of
 * this object's Renderer and fading the _TintColor alpha of the children of Day and Night.
 * ClickYuanQuan starts one transition at a time through a Task coroutine, and ChangeDay snaps to
 * the final state when it ends. The same component handles a few scene clicks: returning through
 * ISceneManager, muting a radio, and a rim highlight that sets _Type to 4 and later restores it.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ISceneManager))]
public class TimeOfDay : MonoBehaviour
{

    /// <summary>
    /// 切换时间
    /// </summary>
    public float Speed = 0.1f;
    public GameObject Day = null;
    public GameObject Night = null;
    public GameObject[] HideObjects = null;

    private Renderer render = null;
    private bool dayFlag;
    /// <summary>
    /// Cached shader ID of "_Type", set in Awake.
    /// </summary>
    private int TypeHandle = 0;
    private Task mTask = null;
    private int m_Type = 0;

    public bool DayFlag
    {
        get
        {
            return dayFlag;
        }
        set
        {
            dayFlag = value;
        }
    }

    void Awake()
    {
        render = GetComponent<Renderer>();
        TypeHandle = Shader.PropertyToID("_Type");
    }

    public void Init()
    {
        if (render)
        {
            dayFlag = true;
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                // sharedMaterials changes the material assets themselves, so every renderer that
                // uses them is affected, not just this one.
                render.sharedMaterials[i].SetFloat(TypeHandle, 2f);
            }
        }
    }

    /// <summary>
    /// 点击切换按钮
    /// </summary>
    /// <param name="p"></param>
    public void ClickYuanQuan(GameObject p)
    {
        //播放音效
        AudioManager.Instance.PlaySound(RallaLia.ResourceDefine.Audio_EnvioronChange);
        ObjectSounds sounds = p.GetComponent<ObjectSounds>();
        if (sounds)
        {
            sounds.OnPlaySound();
        }
        // A new transition is started only when none is running. The current dayFlag decides the
        // direction.
        if (mTask == null || !mTask.Running) mTask = new Task(ChangeDayCoroutine(dayFlag),false,true);
    }


    /// <summary>
    /// 更换昼夜
    /// </summary>
    /// <param name="flag"></param>
    public void ChangeDay(bool flag)
    {
        for (int j = 0; j < HideObjects.Length; j++)
        {
            HideObjects[j].SetActive(flag);
        }
        for (int i = 0; i < render.sharedMaterials.Length; i++)
        {
            // Writes _Type 2 when flag is false and 3 when it is true.
            render.sharedMaterials[i].SetFloat(TypeHandle, flag==false? 2-(0) : 2+(1));
        }
        // flag true ends with Night and HideObjects active and Day inactive; flag false is the
        // reverse.
        Day.SetActive(!flag);
        Night.SetActive(flag);
    }

    /// <summary>
    /// 回巢
    /// </summary>
    /// <param name="p"></param>
    public void Clickflybear(GameObject p)
    {
        GetComponent<ISceneManager>().LoadPosition();
    }

    /// <summary>
    /// 点击收音机
    /// </summary>
    /// <param name="p"></param>
    public void ClickRadio(GameObject p)
    {

        ObjectSounds sounds = p.GetComponent<ObjectSounds>();
        if (sounds)
        {
            sounds.OnPlaySound();
        }

        // Assumes the AudioSource is on the first child of the clicked object.
        AudioSource source = p.transform.GetChild(0).GetComponent<AudioSource>();
        source.mute = !source.mute;
    }


    /// <summary>
    /// 物体进入边缘模式
    /// </summary>
    /// <param name="obj"></param>
    public void ObjectRimUp(GameObject obj)
    {
        Renderer[] m_Renders = obj.GetComponentsInChildren<Renderer>();
        foreach (var render in m_Renders)
        {   
            Material temp = render.material;
            // Only one previous value is kept: with several renderers, the last one read is what
            // ObjectRimOff writes back to all of them.
            m_Type = temp.GetInt("_Type");
            temp.SetInt("_Type", 4);
        }
    }

    public void ObjectRimOff(GameObject obj)
    {
        Renderer[] m_Renders = obj.GetComponentsInChildren<Renderer>();
        foreach (var render in m_Renders)
        {
            Material temp = render.material;
            temp.SetInt("_Type", m_Type);
        }
    }

    /// <summary>
    /// 昼夜交替
    /// </summary>
    /// <param name="flag">true白天false晚上</param>
    IEnumerator ChangeDayCoroutine(bool flag)
    {
        if (render)
        {
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                render.sharedMaterials[i].SetFloat(TypeHandle, 0);
            }
            // Both groups must be active during the cross-fade so both can be seen.
            if (!Day.activeSelf)
            {
                Day.SetActive(true);
            }
            if (!Night.activeSelf)
            {
                Night.SetActive(true);
            }
            int id = Shader.PropertyToID("_NowTime");
            int id2 = Shader.PropertyToID("_TintColor");

            float startTime = Time.time;
            float t = 0;

            // t is elapsed seconds times Speed. With Speed 0.1 the loop lasts about 10 seconds,
            // and ChangeDay then snaps to the exact end state.
            while ((t = (Time.time - startTime) * Speed) <= 1f)
            {
                for (int i = 0; i < render.sharedMaterials.Length; i++)
                {
                    render.sharedMaterials[i].SetFloat(id, !flag ? 1 - t : t);
                }
                for (int j = 0; j < Day.transform.childCount; j++)
                {
                    Transform child = Day.transform.GetChild(j);
                    if (child)
                    {
                        Renderer r = child.GetComponent<Renderer>();
                        r.material.SetColor(id2, !flag ? new Color(1, 1, 1, t) : new Color(1, 1, 1, 1 - t));
                    }
                }
                for (int j = 0; j < Night.transform.childCount; j++)
                {
                    Transform child = Night.transform.GetChild(j);
                    if (child)
                    {
                        Renderer r = child.GetComponent<Renderer>();
                        // Multiplying the whole Color by 0.5 also halves RGB. For example, t = 1
                        // gives (0.5, 0.5, 0.5, 0.5).
                        r.material.SetColor(id2, !flag ? new Color(1, 1, 1, 1 - t)*0.5f : new Color(1, 1, 1, t)*0.5f);
                    }
                }
                yield return null;
            }
            ChangeDay(flag);
            // When flag was true (day), this ends the day-to-night fade, so DayFlag becomes false
            // and the next click fades back to day.
            DayFlag = !flag;
        }
    }
}
