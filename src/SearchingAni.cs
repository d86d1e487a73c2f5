/*
 * Loops a searching animation started in Awake. The circle turns 180 degrees every second at
 * constant speed, and five bars grow and shrink in height, both without end.
 */
using UnityEngine;
using DG.Tweening;

public class SearchingAni : MonoBehaviour {

    public Transform Circle;
    public RectTransform[] Lines;

    void Awake()
    {
        var tw = Circle.DOLocalRotate(new Vector3(0f, 0f, 180f), 1.0f);
        tw.SetEase(Ease.Linear);
        tw.SetLoops(-1);

        // Lines needs at least five entries. Bars 0 to 4 reach heights 18, 26, 35, 26 and 18, with
        // durations in the same symmetric pattern, so the middle bar is tallest and slowest.
        DOTween.To(() => Lines[0].sizeDelta, x => Lines[0].sizeDelta = x, new Vector2(6, 18), 0.4f).SetLoops(-1,LoopType.Yoyo);
        DOTween.To(() => Lines[1].sizeDelta, x => Lines[1].sizeDelta = x, new Vector2(6, 26), 0.8f).SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => Lines[2].sizeDelta, x => Lines[2].sizeDelta = x, new Vector2(6, 35), 1.0f).SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => Lines[3].sizeDelta, x => Lines[3].sizeDelta = x, new Vector2(6, 26), 0.8f).SetLoops(-1, LoopType.Yoyo);
        DOTween.To(() => Lines[4].sizeDelta, x => Lines[4].sizeDelta = x, new Vector2(6, 18), 0.4f).SetLoops(-1, LoopType.Yoyo);
    }

}
