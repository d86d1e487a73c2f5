/*
 * Starts one DOTween tween per configured entry when the object wakes, moving, rotating, scaling
 * or fading that entry's transform over its duration. Each AnimControlItem carries the target, the
 * tween kind and the end value: pos is used by the move, rotate and scale tweens, and f by the
 * fade. Entries without a transform are skipped.
 */
using UnityEngine;
using DG.Tweening;
using RallaLia.UI;

/// <summary>
/// 动画控制器
/// </summary>

public class AnimController : MonoBehaviour
{
    [System.Serializable]
    public class AnimControlItem
    {
        public enum AnimName
        {
            TweenMove,
            TweenRotate,
            TweenScale,
            TweenFade
        }
        [HideInInspector]
        public float f;
        [HideInInspector]
        public Vector3 pos;

        public float duration;
        public float delay;
        public AnimName anim;
        public Transform trans;

        /// <summary>
        /// The constructor runs Reset, so an item created in code starts with a one-second
        /// duration, no target and zero end values.
        /// </summary>
        public AnimControlItem() { Reset(); }
        public void Reset()
        {
            duration = 1;
            delay = 0;
            trans = null;
            f = 0;
            pos = Vector3.zero;
        }
    }

    public AnimControlItem[] animList;

    void Awake()
    {
        for (int i = 0; i < animList.Length; i++)
        {
            Transform trans = animList[i].trans;
            if(trans==null)
            {
                continue;
            }
            switch(animList[i].anim)
            {
                case AnimControlItem.AnimName.TweenFade:
					// The fade runs on the renderer's shared material, so every object that uses
					// that material fades as well; a target with no Renderer or no material gets
					// no tween.
					Renderer r = trans.GetComponent<Renderer>();
					if (r != null && r.sharedMaterial)
                        r.sharedMaterial.DOFade(animList[i].f, animList[i].duration);
                    break;
                case AnimControlItem.AnimName.TweenMove:
                    trans.DOMove(animList[i].pos, animList[i].duration);
                    break;
                case AnimControlItem.AnimName.TweenRotate:
                    trans.DORotate(animList[i].pos, animList[i].duration);
                    break;
                case AnimControlItem.AnimName.TweenScale:
                    trans.DOScale(animList[i].pos, animList[i].duration);
                    break;
            }
        }
    }
    void Update()
    {

    }
}
