/*
 * Renders the "ScreenLeft" layer, seen from this object toward a light source, into a 2D texture
 * and binds it to the object's materials as _ReflectTex. While enabled, the component listens for
 * LightOn, LightOff and InitAnim. InitAnim carries the light-source GameObject and creates the
 * hidden camera and texture on its first call. LightFlag records the last light state: LightOn
 * stops the camera and hides screenlight, while LightOff restores both. Each of them runs a
 * one-second _NowTime ramp under "typezero" that settles on "typetwo" when the lights are on and
 * "typeone" when they are off. OnApplicationPause follows the same rules, and SetReflect re-binds
 * the texture and keyword after ModelEffect appends a material.
 */
using System.Collections;
using UnityEngine;

public class DynamicReflectMap : MonoBehaviour
{
    private RenderTexture rtex = null;
    private Camera cam = null;
    private Renderer render = null;

    [HideInInspector]
    public bool LightFlag = false;

    public GameObject screenlight = null;

    void Awake()
    {
        // The renderer is cached once here. If it is missing, InitLightSource creates no texture,
        // and the animation skips every keyword and float write.
        render = GetComponent<Renderer>();
    }

    void OnEnable()
    {
        // Subscriptions follow enable and disable, so a disabled component gets no notifications;
        // OnDisable removes exactly these three handlers.
        NotificationCenter.GetInstance().AddObsever(NotificationType.LightOn, LightOn);
        NotificationCenter.GetInstance().AddObsever(NotificationType.LightOff, LightOff);
        NotificationCenter.GetInstance().AddObsever(NotificationType.InitAnim, InitLightSource);
    }

    void OnDisable()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationType.LightOn, LightOn);
        NotificationCenter.GetInstance().RemoveObsever(NotificationType.LightOff, LightOff);
        NotificationCenter.GetInstance().RemoveObsever(NotificationType.InitAnim, InitLightSource);
    }

    /// <summary>
	/// 当从后台和前台切换时执行的函数
	/// </summary>
	/// <param name="pause"></param>
	void OnApplicationPause(bool pause)
    {
        Debug.Log("OnApplicationPause ");
        if (cam == null) return;
        if (pause)
        {
            // On pause the camera is stopped and its target released; on resume both are restored
            // when the lights are off, matching LightOff.
            cam.enabled = false;
            cam.targetTexture = null;
            if (screenlight) screenlight.SetActive(false);
        }
        else if (!LightFlag)
        {
            cam.enabled = true;
            if (rtex) cam.targetTexture = rtex;
            if (screenlight) screenlight.SetActive(true);
        }
    }

    void InitLightSource(object msg)
    {
        // The message must be the light-source GameObject; the explicit cast fails for any other
        // type.
        GameObject go = (GameObject)msg;
        GameObject lightsource = go;
        // Only the first InitAnim builds the camera; later calls leave the camera, its aim and the
        // texture unchanged.
        if (!cam)
        {
            GameObject go02 = new GameObject("DynamicReflectMap_Camera", typeof(Camera));
            if (null != go02)
            {
                go02.hideFlags = HideFlags.HideAndDontSave;
                go02.transform.position = transform.position;
                // The camera's forward axis points from this object toward the light source.
                go02.transform.rotation = Quaternion.LookRotation(lightsource.transform.position - transform.position);

                cam = go02.GetComponent<Camera>();
                cam.farClipPlane = 50;
                cam.nearClipPlane = 0.0001f;
                cam.backgroundColor = Color.black;
                cam.clearFlags = CameraClearFlags.Depth;
                cam.cullingMask = 1 << LayerMask.NameToLayer("ScreenLeft");
                // The camera is created disabled and with no target. It starts rendering into rtex
                // only after LightOff, or a resume with LightFlag false, enables it and attaches
                // the texture.
                cam.enabled = false;
            }

            // The texture is made only in the same call that creates the camera, and only if a
            // renderer exists. Otherwise rtex stays null and LightOff enables the camera with no
            // target texture.
            if (!rtex && render)
            {
                rtex = new RenderTexture(1, 1, 0);
                rtex.hideFlags = HideFlags.HideAndDontSave;
                rtex.isPowerOfTwo = true;
                rtex.useMipMap = true;
                rtex.format = RenderTextureFormat.ARGB32;
                rtex.filterMode = FilterMode.Bilinear;
                rtex.wrapMode = TextureWrapMode.Repeat;

                for (int i = 0; i < render.sharedMaterials.Length; i++)
                {
                    render.sharedMaterials[i].SetTexture("_ReflectTex", rtex);
                }

                // Selects the keyword that matches the current light state, so a later
                // InitAnim-created setup shows "typetwo" if the lights were already on.
                TurnOnTheKey(LightFlag ? "typetwo" : "typeone");
            }
        }
    }

    public void SetReflect()
    {
        if (render && rtex)
        {
            for (int i = 0; i < render.sharedMaterials.Length; i++)
            {
                render.sharedMaterials[i].SetTexture("_ReflectTex", rtex);
            }

            TurnOnTheKey(LightFlag ? "typetwo" : "typeone");
        }
    }

    void OnDestroy()
    {
        if (null != rtex) Destroy(rtex);
        if (null != cam) Destroy(cam.gameObject);
    }

    void LightOn(object msg)
    {
        if (cam != null)
        {
            cam.enabled = false;
            cam.targetTexture = null;
            if (screenlight) screenlight.SetActive(false);
            // LightFlag is set before the ramp starts, so ShaderLightAnimation reads the new state
            // for its direction and its final keyword.
            LightFlag = true;
            Task newTask = new Task(ShaderLightAnimation(), false, true);
        }
    }

    void LightOff(object msg)
    {
        if (cam != null)
        {
            cam.enabled = true;
            if (rtex) cam.targetTexture = rtex;
            if (screenlight) screenlight.SetActive(true);
            LightFlag = false;
            // Lights off: the camera renders into rtex again and the ramp runs from 1 down to 0.
            Task newTask = new Task(ShaderLightAnimation(), false, true);
        }
    }

    private void TurnOnTheKey(string name)
    {
        for (int j = 0; j < render.sharedMaterials.Length; ++j)
        {
            render.sharedMaterials[j].DisableKeyword("typezero");
            render.sharedMaterials[j].DisableKeyword("typeone");
            render.sharedMaterials[j].DisableKeyword("typetwo");
            render.sharedMaterials[j].DisableKeyword("typethree");
        }
        for (int j = 0; j < render.sharedMaterials.Length; ++j)
        {
            render.sharedMaterials[j].EnableKeyword(name);
        }
    }

    IEnumerator ShaderLightAnimation()
    {
        int nowTimeID = Shader.PropertyToID("_NowTime");
        Renderer renders = GetComponent<Renderer>();
        if (renders)
        {
            TurnOnTheKey("typezero");
        }
        float nowtime = 0; float nowCountTime;
        // LightFlag is read on every frame rather than captured, so a change while a ramp runs
        // reverses its direction from that frame on.
        while ((nowtime += Time.smoothDeltaTime) <= 1.0f)
        {
            nowCountTime = LightFlag ? nowtime : 1 - nowtime;
            if (renders)
            {
                for (int i = 0; i < renders.sharedMaterials.Length; ++i) renders.sharedMaterials[i].SetFloat(nowTimeID, nowCountTime);
            }
            yield return null;
        }
        if (renders)
        {
            // The final keyword again comes from LightFlag at the end of the ramp: "typetwo" means
            // the lights are on, "typeone" means they are off.
            TurnOnTheKey(LightFlag ? "typetwo" : "typeone");
        }
    }
}
