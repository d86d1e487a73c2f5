/*
 * A pointer-driven close control. Hovering scales it from 0.2 to 0.25 and leaving restores 0.2. A
 * click asks TreatureBoxController1 to destroy everything with smoke, then destroys this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


//关闭宝盒
public class CloseBox : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler,IPointerExitHandler
{

    //关闭宝盒
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("关闭宝盒！");

        //开始对地球做操作，然后移除箱子
        TreatureBoxController1.GetInstance().DestroyAllWithSmoke();

        Destroy(this.gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale=new Vector3(0.2f,0.2f,0.2f);

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);

    }
}
