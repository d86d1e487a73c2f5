using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays a row of sprites on the Image of this object, one every frameTime seconds.
/// </summary>
public class SpriteFrameAnimation : MonoBehaviour
{
    public Sprite[] sprites;
    public float frameTime = 0.05f;

    public void PlayReverse()
    {
        StopAllCoroutines();
        StartCoroutine(Playing(true));
    }

    IEnumerator Playing(bool reverse)
    {
        Image image = GetComponent<Image>();
        for (int i = 0; i < sprites.Length; i++)
        {
            image.sprite = sprites[reverse ? sprites.Length - 1 - i : i];
            yield return new WaitForSeconds(frameTime);
        }
    }
}
