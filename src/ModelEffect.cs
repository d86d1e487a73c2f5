/*
 * Fades in the renderers under this object, then ramps a reflection effect and switches them to
 * one shared "VROne/ReflectModel" material, which is also appended to the DynamicReflectMap's
 * renderer. Awake collects the child renderers, picks _Type 2 or 1 from the reflect map's
 * LightFlag and starts AnimationAlpha. AnimationAlpha raises the _Color alpha and then starts
 * AnimationLerp. AnimationLerp sets _Type and ramps _NowTime before ChangeMaterial runs and
 * _action is invoked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class ModelEffect : MonoBehaviour
{
    public UnityAction _action = null;

    private Renderer[] renders = null;

    /// <summary>
    /// 2 when the reflect map reports lights on, otherwise 1; it stays 1 when no DynamicReflectMap
    /// exists.
    /// </summary>
    private int _Type = 1;

    private DynamicReflectMap reflect = null;

    // Use this for initialization
    void Awake()
    {
        renders = GetComponentsInChildren<Renderer>();
        Task newtask = new Task(AnimationAlpha(), false, true);
        reflect = FindObjectOfType<DynamicReflectMap>();

        if (null != reflect)
            _Type = reflect.LightFlag ? 2 : 1;
    }

    IEnumerator AnimationAlpha()
    {
        float now = Time.time;
        float alpha = 0;
        // Scaling by 0.8 makes alpha reach 1 after 1 / 0.8 = 1.25 seconds. The loop exits on that
        // frame without writing, so the last alpha set is below 1.
        while ((alpha = (Time.time - now) * 0.8f) < 1.0f)
        {
            for (int i = 0; i < renders.Length; ++i)
                renders[i].material.SetColor("_Color", new Color(1, 1, 1, alpha));
            yield return null;
        }
        Task newtask = new Task(AnimationLerp(), false, true);
    }

    IEnumerator AnimationLerp()
    {
        for (int i = 0; i < renders.Length; ++i)
        {
            renders[i].material.SetInt("_Type", _Type);
        }
        float now = Time.time;
        float now2 = 0;
        // The same 1.25-second timing as the fade, here driving _NowTime from 0 toward 1.
        while ((now2 = (Time.time - now) * 0.8f) < 1.0f)
        {
            for (int i = 0; i < renders.Length; ++i)
                renders[i].material.SetFloat("_NowTime", now2);
            yield return null;
        }
        ChangeMaterial();
        if (null != _action)
        {
            // The callback fires only after the material swap, so it sees the final materials.
            _action.Invoke();
        }
    }

    private void ChangeMaterial()
    {
        Material mat = new Material(Shader.Find("VROne/ReflectModel"));
        if (null != mat)
        {
            mat.SetInt("_Type", _Type);
            // Textures are read from the first renderer's current material before it is replaced
            // below, so renders must not be empty.
            mat.SetTexture("_WhiteTex", renders[0].material.GetTexture("_WhiteTex"));
            mat.SetTexture("_MainTex", renders[0].material.GetTexture("_BlackTex"));
            mat.SetColor("_Color", Color.white);
            mat.SetInt("_Type", _Type);
        }
        // Every child renderer gets the same Material instance.
        for (int i = 0; i < renders.Length; ++i)
            renders[i].material = mat;
        if (null != reflect)
        {
            Renderer render = reflect.gameObject.GetComponent<Renderer>();

            int materialLen = render.materials.Length;
            // The array is one slot longer; the existing materials are copied and mat is appended,
            // so the reflect renderer gains one more material. SetReflect then binds _ReflectTex
            // and the keyword to all of them, including mat.
            Material[] tmp = new Material[materialLen + 1];

            if (null != tmp)
            {
                System.Array.Copy(render.materials, tmp, materialLen);
                tmp[materialLen] = mat;
                render.materials = tmp;
                tmp = null;
            }

            reflect.SetReflect();
        }
    }
}
