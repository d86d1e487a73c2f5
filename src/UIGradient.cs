/*
 * On Awake, builds a material from the VROne/UIGradient shader with the assigned texture and
 * applies it to this object's Image, if there is one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGradient : MonoBehaviour {
    public Texture texture = null;
    Image image = null;
    Material material = null;
    void Awake()
    {
        if (null == material)
        {
            material = new Material(Shader.Find("VROne/UIGradient"));
            material.mainTexture = texture;
        }
        if (null != (image = gameObject.GetComponent<Image>()))
        {
            image.material = material;
        }
    }
}
