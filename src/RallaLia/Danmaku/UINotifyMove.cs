/*
 * Tweens its transform upward by speed times interval over interval seconds and kills its tweens
 * when disabled, so a reused object starts without a running tween.
 */
using UnityEngine;
using DG.Tweening;

namespace RallaLia.Danmaku
{
    public class UINotifyMove : MonoBehaviour
    {
        void OnDisable()
        {
            transform.DOKill();
        }

        public void DOMove(float ySpeed, float interval)
        {
            float newTargetY = transform.localPosition.y + ySpeed * interval;
            transform.DOLocalMoveY(newTargetY, interval);
        }
    }
}
