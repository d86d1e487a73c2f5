/*
 * Makes this object follow the head's yaw. While enabled, a coroutine ticks every 0.1 s. Each tick
 * eases the rotation toward the head's Y angle and disables enabled MeshColliders on direct
 * children, unless the pointer is over the object. It also reopens the reticle whenever it is
 * hidden. Pointer enter pauses following and pointer exit resumes it; OnDisable stops the
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

using UnityEngine.UI;

public class RotateCameraCurvel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private GameObject head;
    private Vector3 rotDegree;
    private bool IsOperate;
    private float smoothing = 50f;
    private Coroutine updateRoutine;

    private void Awake()
    {
        // The head object is fetched once here and reused on every tick.
        head = RallaLia.VrInterface.GetHead();
    }

    void OnEnable()
    {
        // Following restarts on each enable, even if the pointer was over the object when it was
        // disabled.
        IsOperate = true;
        updateRoutine = StartCoroutine(MoveUpdateAnimator());
    }

    void OnDisable()
    {
        if (updateRoutine != null)
        {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }
    }

    IEnumerator MoveUpdateAnimator()
    {
        while (true)
        {
            if (IsOperate)
            {
                DoUpdate();
            }
            if (!MovieMgr.Instance.CurrentUserData.recticle.GetRecticleShow)
            {
                MovieMgr.Instance.CurrentUserData.recticle.OpenRecticle();
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void DoUpdate()
    {
        rotDegree = head.transform.rotation.eulerAngles;
        // Keeps only yaw so the object turns around the vertical axis without tilting.
        rotDegree.x = rotDegree.z = 0;
        // Time.deltaTime is the last frame's time, not the 0.1 s tick. At 60 fps, 0.0167 * 50 is
        // about 0.83, so each tick covers most of the gap; Lerp clamps values over 1 to a full
        // snap.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(rotDegree), Time.deltaTime * smoothing);
        // Only direct children are checked, not deeper descendants.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (null != transform.GetChild(i).GetComponent<MeshCollider>() && transform.GetChild(i).GetComponent<MeshCollider>().enabled)
            {
                transform.GetChild(i).GetComponent<MeshCollider>().enabled = false;
            }
        }
    }

    public void OnPointerEnter(PointerEventData data)
    {
        IsOperate = false;
    }


    public void OnPointerExit(PointerEventData data)
    {
        IsOperate = true;
    }
}
