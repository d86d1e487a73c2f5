/*
 * Fades this object's CanvasGroup in, holds it, fades it out and then invokes OnComplete. Start
 * caches the group and runs StartEffect, which sets alpha to 0, tweens it to 1, waits, and tweens
 * it back to 0. With the defaults, 0.5 + 1 + 0.5, the sequence lasts 2 seconds.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class ShowDuration : MonoBehaviour {

    public float fInDuration = 0.5f;
    public float fStayDuration = 1f;
    public float fOutDuration = 0.5f;
    public System.Action OnComplete;

    private CanvasGroup canvasGroup;

    public void Start() {
        canvasGroup = GetComponent<CanvasGroup>();
        StartCoroutine(StartEffect());
    }

    IEnumerator StartEffect() {
        canvasGroup.alpha = 0;
        yield return DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 1, fInDuration).WaitForCompletion();

        yield return new WaitForSeconds(fStayDuration);

        yield return
            DOTween.To(() => canvasGroup.alpha, x => canvasGroup.alpha = x, 0, fOutDuration).WaitForCompletion();

        OnComplete.Invoke();

    }
}
