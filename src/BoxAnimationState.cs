/*
 * Forwards Animator clip events to the matching TreatureBoxController1 singleton methods.
 */
using UnityEngine;


public class BoxAnimationState : MonoBehaviour
{
    public void ChangeBelt()//绑定动画调用的函数，换布包动画
    {
        TreatureBoxController1.GetInstance().ChangeBoxBelt(true);
    }

    public void IsBoxOpen()//绑定动画调用函数，告知动画结束
    {
        TreatureBoxController1.GetInstance().IsBoxOpen();
    }

}
