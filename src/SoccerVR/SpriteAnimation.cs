/*
 * Loops an Image's sprites in a coroutine: Play restarts the loop from the first sprite, and Stop
 * ends it and shows the first sprite again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SoccerVR
{
    /// <summary>
    /// Loops a row of sprites on the Image of this object while playing; Stop shows the first one.
    /// </summary>
    public class SpriteAnimation : MonoBehaviour
    {
        public Sprite[] sprites;
        public float frameTime = 0.05f;

        public void Play()
        {
            // A repeated Play would otherwise leave two loops setting the sprite at once.
            StopAllCoroutines();
            StartCoroutine(Playing());
        }

        public void Stop()
        {
            StopAllCoroutines();
            Image image = GetComponent<Image>();
            if (image != null && sprites != null && sprites.Length > 0)
                image.sprite = sprites[0];
        }

        IEnumerator Playing()
        {
            Image image = GetComponent<Image>();
            // With no Image or no sprites the loop ends at once, leaving the image as it is.
            if (image == null || sprites == null || sprites.Length == 0)
                yield break;
            // The index wraps, so with 3 sprites it runs 0, 1, 2, 0, and so on until the coroutine
            // is stopped.
            for (int i = 0; ; i = (i + 1) % sprites.Length)
            {
                image.sprite = sprites[i];
                yield return new WaitForSeconds(frameTime);
            }
        }
    }
}
