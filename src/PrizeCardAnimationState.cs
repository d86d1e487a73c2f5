/*
 * Relays the card animation's finish event to TreatureBoxController1's matching method.
 */
using DG.Tweening;
using UnityEngine;


public class PrizeCardAnimationState : MonoBehaviour {
    public void CardAnimationFinsh()//绑定动画调用的函数
    {
        TreatureBoxController1.GetInstance().CardAnimationFinsh();
    }
}
