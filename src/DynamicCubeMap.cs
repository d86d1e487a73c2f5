/*
 * Renders this object's surroundings into a cubemap every frame and feeds it to the object's
 * materials. It also animates those materials between shader keyword states when the lights
 * switch. Start builds a hidden, disabled camera at the object's position that sees only the
 * "CubeMap" layer, plus a cubemap render texture. It binds the texture and the eyePosition
 * object's position to every shared material and selects "typetwo". LateUpdate then re-renders the
 * texture each frame. LightOn and LightOff notifications run a one-second _NowTime ramp under
 * "typezero" that ends on "typetwo" or "typeone". OnDestroy unsubscribes and destroys the texture
 * and camera.
 */
using System.Collections;
using UnityEngine;

public class DynamicCubeMap : MonoBehaviour
{
    private RenderTexture rtex = null;
    private Camera cam = null;
    private GameObject eyePosition = null;
    private Renderer render = null;

    void Start()
    {
        // The eye position is written into the materials only once in Start, so moving this object
        // later does not update them.
        eyePosition = GameObject.Find("eyePosition");
        if (!cam)
        {
            GameObject go = new GameObject("DynamicCubeMap_Camera", typeof(Camera));
            if (null != go)
            {
                go.hideFlags = HideFlags.HideAndDontSave;
                go.transform.position = transform.position;
                go.transform.rotation = Quaternion.identity;

                cam = go.GetComponent<Camera>();
                cam.farClipPlane = 50;
                cam.nearClipPlane = 0.0001f;
                cam.backgroundColor = Color.black;
                cam.clearFlags = CameraClearFlags.Depth;
                // The camera stays disabled so it never renders by itself; only the
                // RenderToCubemap call in LateUpdate draws with it.
                cam.enabled = false;
                cam.cullingMask = 1 << LayerMask.NameToLayer("CubeMap");
            }
            if (!rtex)
            {
                // The texture is configured here, before its first use in LateUpdate, while its
                // cubemap and format settings can still be changed.
                rtex = new RenderTexture(1, 1, 0);
                rtex.hideFlags = HideFlags.HideAndDontSave;
                rtex.isCubemap = true;
                rtex.isPowerOfTwo = true;
                rtex.useMipMap = false;
                rtex.filterMode = FilterMode.Bilinear;
                rtex.wrapMode = TextureWrapMode.Clamp;

                render = GetComponent<Renderer>();

                int id1 = Shader.PropertyToID("_ReflectTex");
                int id2 = Shader.PropertyToID("_eyeVector");
                for (int i = 0; i < render.sharedMaterials.Length; ++i)
                {
                    render.sharedMaterials[i].SetTexture(id1, rtex);
                    render.sharedMaterials[i].SetVector(id2, eyePosition.transform.position);
                }

                TurnOnTheKey("typetwo");
            }
        }

        NotificationCenter.GetInstance().AddObsever(NotificationType.LightOn, LightOn);
        NotificationCenter.GetInstance().AddObsever(NotificationType.LightOff, LightOff);
    }

    /// <summary>
    /// Disables all four type keywords on every shared material and then enables only name. If name
    /// is one of the four, exactly one stays active; the enable loop must run after the disable
    /// loop or name would be switched off again.
    /// </summary>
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

    void LateUpdate()
    {
        // Face mask 63 has bits 0 to 5 set, so all six cube faces are re-rendered on every frame.
        cam.RenderToCubemap(rtex, 63);
    }

    void OnDestroy()
    {
        NotificationCenter.GetInstance().RemoveObsever(NotificationType.LightOn, LightOn);
        NotificationCenter.GetInstance().RemoveObsever(NotificationType.LightOff, LightOff);

        if (null != rtex) Destroy(rtex);
        if (null != cam) Destroy(cam.gameObject);
    }

    void LightOn(object msg)
    {
        Task newTask = new Task(ShaderLightAnimation(true), false, true);
    }

    void LightOff(object msg)
    {
        Task newTask = new Task(ShaderLightAnimation(false), false, true);
    }

    IEnumerator ShaderLightAnimation(bool flag)
    {
        int nowTimeID = Shader.PropertyToID("_NowTime");
        Renderer renders = GetComponent<Renderer>();
        TurnOnTheKey("typezero");
        float nowtime = 0; float nowCountTime;
        // Elapsed time accumulates from Time.deltaTime; at 60 fps the loop runs about 60 frames.
        // The step that passes 1.0 ends the loop unwritten, so the last value sent is just under 1
        // (or just above 0 when turning off).
        while ((nowtime += Time.deltaTime) <= 1.0f)
        {
            // Turning on ramps _NowTime from 0 up to 1; turning off ramps it from 1 down to 0.
            nowCountTime = flag ? nowtime : 1 - nowtime;
            for (int i = 0; i < renders.sharedMaterials.Length; ++i) renders.sharedMaterials[i].SetFloat(nowTimeID, nowCountTime);
            yield return null;
        }
        TurnOnTheKey(flag ? "typetwo" : "typeone");
    }
}
