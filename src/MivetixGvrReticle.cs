/*
 * Gaze reticle drawn as a ring mesh. Gaze callbacks set target angles and distance, and Update
 * eases the drawn diameters toward them into the material. When autoGazeClick is on and the target
 * has an IPointerClickHandler in its parents, a timed coroutine redraws the ring as an arc filling
 * from empty to full, and OnGazeStay reports a click once it finishes. The gazing,
 * buttonGazeFinish and task fields carry this timing state; OnGazeExit resets them and OnDestroy
 * stops the task.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A reticle is a small dot in the middle of the screen which changes appearance based on
/// whether it is over an interactive object, presses, and wait time.
/// 
/// It performs the 'gaze' action, which is the screen-center version of clicking on interactive
/// objects.  It also relays this gaze action to the gazed-upon object so it can react accordingly.
/// 
/// GvrReticle 需要修改的地方有：
/// 1. reticleSegment = 20;
/// 2. reticleGrowthSpeed = 8;
/// 3. kReticleMinInnerAngle = 0f;
/// 4. kReticleMinOuterAngle = 0.5f;
/// 5. kReticleGrowthAngle = 1.5f;
/// 
/// Add a GvrReticle prefab to a GameObject to use it.
/// </summary>
[AddComponentMenu("GoogleVR/UI/MivetixReticle")]
[RequireComponent(typeof(Renderer))]
public class MivetixGvrReticle : MonoBehaviour, IGvrGazePointer
{
    /// <summary>
    /// Instance material from the Renderer, fetched in Start, which Unity runs before the first
    /// Update that writes to it.
    /// </summary>
    private Material materialComp;
    private GameObject targetObj;

    #region------------------define variable----------------------------------

    [Tooltip("Number of segments making the reticle circle.")]
    public int reticleSegments = 20;

    [Tooltip("Growth speed multiplier for the reticle/pointer.")]
    public float reticleGrowthSpeed = 8.0f;

    [Tooltip("whether trigger a button click by gaze click")]
    public bool autoGazeClick = false;

    [Tooltip("the time del=d to decide if a gaze is a click, count by seconds ")]
    public float autoGazeTime = 2.0f;
    private float defaultGazeTime = 4.0f;

    /// <summary>
    /// Angles are in degrees: an idle ring is a 0 to 0.5 degree band, and an interactive target
    /// widens it to 1.5 to 2 degrees (see SetGazeTarget).
    /// </summary>
    private const float kReticleMinInnerAngle = 0.0f;
    private const float kReticleMinOuterAngle = 0.5f;
    private const float kReticleGrowthAngle = 1.5f;

    private const float kReticleDistanceMin = 0.45f;
    private const float kReticleDistanceMax = 10.0f;

    /// <summary>
    /// Used as the vertex radius only when the mesh is built in Start, so later changes do not
    /// reshape it.
    /// </summary>
    [Tooltip("the radius of the Reticle, from 0 to 0.5")]
    public float Radius = 0.5f;

 
    /// <summary>
    /// Runs the current fill coroutine; it is replaced on each new timed gaze.
    /// </summary>
    private Task task;

    /// <summary>
    /// True while a timed gaze runs, or after it finishes when repeat is off; OnGazeStay starts a
    /// new timer only when this is false.
    /// </summary>
    private bool gazing = false;
    /// <summary>
    /// 是否允许重复点击
    /// </summary>
    public bool bAllowRepeatClick = false;
    #endregion

    #region private var
    // Current inner and outer angles of the reticle (pre-growth).
    private float reticleInnerAngle = 0.0f;
    private float reticleOuterAngle = 0.5f;
    private float reticleDistanceInMeters = 10.0f;
    private float reticleInnerDiameter = 0.0f;
    private float reticleOuterDiameter = 0.0f;

    private float fProgress = 1.0f;
    /// <summary>
    /// Set by the coroutine when the timer runs out and consumed by OnGazeStay, which turns it into
    /// a single true return.
    /// </summary>
    private bool buttonGazeFinish = false;
    /// <summary>
    /// Forces autoGazeClick on, overriding any value set in the inspector.
    /// </summary>
    void Awake()
    {
        autoGazeClick = true;
    }

    #endregion
    #region life scale
    void Start()
    {
        CreateReticleVertices();
        materialComp = gameObject.GetComponent<Renderer>().material;
    }

    void Update()
    {
        UpdateDiameters();
    }

    #region override IGvrGazePointer methods
    public void OnGazeEnabled()
    {

    }

    public void OnDestroy()
    {
        if (task != null) task.Stop();
    }

    public void OnGazeDisabled()
    {


    }
    #endregion
    #region override IGvrGazeResponder methods

    public void OnGazeStart(
            Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
    {
        SetGazeTarget(intersectionPosition, isInteractive);
    }
    #endregion

    /// <summary>
    /// 串行处理 ，通过Task实现，
    /// </summary>
    /// <returns>The target on button.</returns>
    /// <param name="target">Target.</param>
    IEnumerator GazeTargetOnButton(GameObject target, float seconds)
    {
        // Each frame adds Time.deltaTime and redraws the arc from GetParabolaValue until the
        // elapsed time reaches seconds.
        buttonGazeFinish = false;
        /// 启动一个计时器， 在指定时间后刷新电子元素消失进度
        float fElapsedTime = 0.0f;
        float fp = 0.0f;
        while (fElapsedTime < seconds)
        {
            fElapsedTime += Time.deltaTime;
            fp = GetParabolaValue(fElapsedTime, seconds);
            UpdateReticle(fp);
            yield return null;
        }
        // With repeat allowed, clearing gazing after the finish lets the next OnGazeStay start a
        // fresh timer.
        buttonGazeFinish = true;
        // 如果允许重复点击的话就要把 gaze 的flag 设置为 false
        if (bAllowRepeatClick) gazing = false;

    }

    /// <summary>
    /// Maps elapsed time x to (x*x)/(agt*agt), which rises slowly from 0 to 1; for example, agt 2
    /// and x 1 give 0.25. Each call also raises ValueChangeEvent with the result.
    /// </summary>
    float GetParabolaValue( float x, float agt)
    {
        float a = Mathf.Pow(agt, 2f) / 2;
        float b = a*2;
        float c = Mathf.Pow(x, 2f) / b;
        DispathValueChange(c);
        return c;
    }

    public Action<float> ValueChangeEvent;

    void DispathValueChange(float value)
    {
        if (ValueChangeEvent != null)
        {
            ValueChangeEvent(value);
        }
    }

    /// <summary>
    /// 刷新VR元素，传入的百分比
    /// </summary>
    void UpdateReticle(float fProgress)
    {
        int fp = reticleSegments;
        // Truncates to whole segments. For example, 20 segments at progress 0.3 draw 6 quads, each
        // two triangles between consecutive vertex pairs.
        fp = (int)(fp * fProgress);
        int numIndices = (fp + 1) * 3 * 2;
        indices = new int[numIndices];

        int vi = 0;
        int curIndex = 0;
        int c = 0;
        for (c = 0; c < fp; c++)
        {
            indices[curIndex++] = vi + 1;
            indices[curIndex++] = vi + 0;
            indices[curIndex++] = vi + 2;
            indices[curIndex++] = vi + 1;
            indices[curIndex++] = vi + 2;
            indices[curIndex++] = vi + 3;

            vi += 2;
        }

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        mesh.triangles = indices;
    }

    private int[] indices = null;

    public bool OnGazeStay(
            Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
    {
        bool gazeClicked = false;
        //通过gaze的方式点击
        IPointerClickHandler currButton = targetObject.GetComponentInParent<IPointerClickHandler>();
        // Without auto-click or a click handler in the target's parents, the reticle only tracks
        // the hit point and no click is reported.
        if (!autoGazeClick || currButton == null)
        {
            SetGazeTarget(intersectionPosition, isInteractive);
            return false;
        }
        else if (!gazing && currButton != null)
        {
            // Reports a gaze finished by the previous timer before the new timer clears the flag.
            gazeClicked = buttonGazeFinish;
            buttonGazeFinish = false;
            task = new Task( GazeTargetOnButton( targetObject, autoGazeTime ),false,true );
            gazing = true;
        }
        else
        {
            // The flag returns true once, on the first call after the timer ends, and is then
            // cleared. With repeat off, gazing stays true, so no further click happens until
            // OnGazeExit.
            if (buttonGazeFinish)
            {
                gazeClicked = true;
                buttonGazeFinish = false;
            }
        }
        return gazeClicked;
    }

    /// <summary>
    /// Last requested visibility, which Displayable reports even while the temporary override holds
    /// the renderer in another state.
    /// </summary>
    private bool isDisplay = true;
    /// <summary>
    /// 显示或隐藏VR 准星
    /// </summary>
    public void DisplayOrHideReticle(bool isShow)
    {
        // While the temporary control flag is set, only the stored state changes and the renderer
        // keeps what the temporary call set.
        if(!temporaryControlFlag)
            GetComponent<MeshRenderer>().enabled = isShow;
        isDisplay = isShow;
    }
    public bool Displayable
    {
        get
        {
            return isDisplay;
        }
    }
    private bool temporaryControlFlag = false;
    /// <summary>
    /// Sets the renderer directly; a true controlFlag stops DisplayOrHideReticle from changing the
    /// renderer until a later call passes false.
    /// </summary>
    public void TemporaryDisplayOrHideReticle(bool isShow,bool controlFlag)
    {
        temporaryControlFlag = controlFlag;
        GetComponent<MeshRenderer>().enabled = isShow;
    }
    public void OnGazeExit(Camera camera, GameObject targetObject)
    {
        gazing = false;
        buttonGazeFinish = false;

        if (task != null) task.Stop();
        // Restores the full ring, the idle angles and the far distance, so the next target starts
        // from a clean state.
        UpdateReticle(1.0f);
        reticleDistanceInMeters = kReticleDistanceMax;
        reticleInnerAngle = kReticleMinInnerAngle;
        reticleOuterAngle = kReticleMinOuterAngle;
    }

    public void OnGazeTriggerStart(Camera camera) { }

    public void OnGazeTriggerEnd(Camera camera) { }

    /// <summary>
    /// Radii come from fixed angles of 0 and 1.5 degrees as 2·tan(angle): inner 0 and outer about
    /// 0.052, whatever the current gaze.
    /// </summary>
    public void GetPointerRadius(out float innerRadius, out float outerRadius)
    {
        float innerAngleRadians = kReticleMinInnerAngle * Mathf.Deg2Rad;
        float outerAngleRadians = (kReticleMinInnerAngle + kReticleGrowthAngle) * Mathf.Deg2Rad;

        innerRadius = 2.0f * Mathf.Tan(innerAngleRadians);
        outerRadius = 2.0f * Mathf.Tan(outerAngleRadians);
    }
    #endregion
    // reticle相关处理
    /// <summary>
    /// 设定自动确认时间
    /// </summary>
    /// <param name="confirmTime"></param>
    public void SetConfirmTime(float confirmTime = -1f)
    {
        // Negative values, including the default -1, leave autoGazeTime unchanged.
        if (confirmTime < 0)
        {
        }
        else
        {
            autoGazeTime = confirmTime;
        }
    }

    /// <summary>
    /// 是否允许重复点击
    /// </summary>
    /// <param name="bAllow"></param>
    public void AllowRepeatClick(bool bAllow)
    {
        bAllowRepeatClick = bAllow;
    }

    #region private funs
    /// <summary>
    /// Builds the ring once from segments+1 vertex pairs at z 0 and z 1 on a circle of Radius. The
    /// last pair repeats the first at 2π so the strip closes; 20 segments give 42 vertices.
    /// </summary>
    void CreateReticleVertices()
    {
        Mesh mesh = new Mesh();

        if (gameObject.GetComponent<MeshFilter>() == null)
        {
            gameObject.AddComponent<MeshFilter>();
        }
        GetComponent<MeshFilter>().mesh = mesh;

        int segments = reticleSegments;
        int numVertices = (segments + 1) * 2;

        Vector3[] vertices = new Vector3[numVertices];

        int vi = 0;
        for (int si = 0; si <= segments; ++si)
        {
            // Bottom vertex.
            float angle = ((float)si / (float)(segments)) * Mathf.PI * 2.0f;

            float x = Mathf.Sin(angle)* Radius;
            float y = Mathf.Cos(angle) * Radius;

            vertices[vi++] = new Vector3(x, y, 0.0f);
            // Top vertex.
            vertices[vi++] = new Vector3(x, y, 1.0f);
        }

        int numIndices = (segments + 1) * 3 * 2;
        int[] indices = new int[numIndices];

        vi = 0;
        int curIndex = 0;
        for (int i = 0; i < segments; ++i)
        {
            indices[curIndex++] = vi + 1;
            indices[curIndex++] = vi + 0;
            indices[curIndex++] = vi + 2;
            indices[curIndex++] = vi + 1;
            indices[curIndex++] = vi + 2;
            indices[curIndex++] = vi + 3;

            vi += 2;
        }

        mesh.vertices = vertices;
        mesh.triangles = indices;
        mesh.RecalculateBounds();
    }

    /// <summary>
    /// Clamps distance and minimum angles, then converts each angle to a diameter as 2·tan(angle/2)
    /// and eases toward it by Time.deltaTime*reticleGrowthSpeed. For example, a 2-degree outer
    /// angle gives about 0.0349, and at 60 fps each frame closes about 13% of the gap.
    /// </summary>
    void UpdateDiameters()
    {
        reticleDistanceInMeters =
                Mathf.Clamp(reticleDistanceInMeters, kReticleDistanceMin, kReticleDistanceMax);
        if (reticleInnerAngle < 0.0f)
        {
            reticleInnerAngle = 0.0f;
        }
        if (reticleOuterAngle < 0.5f)
        {
            reticleOuterAngle = 0.5f;
        }
        float innerHalfAngleRadians = Mathf.Deg2Rad * reticleInnerAngle * 0.5f;
        float outerHalfAngleRadians = Mathf.Deg2Rad * reticleOuterAngle * 0.5f;
        float innerDiameter = 2.0f * Mathf.Tan(innerHalfAngleRadians);
        float outerDiameter = 2.0f * Mathf.Tan(outerHalfAngleRadians);

        reticleInnerDiameter = Mathf.Lerp(reticleInnerDiameter, innerDiameter, Time.deltaTime
                * reticleGrowthSpeed);
        reticleOuterDiameter = Mathf.Lerp(reticleOuterDiameter, outerDiameter, Time.deltaTime
                * reticleGrowthSpeed);

        // Diameters are multiplied by distance before going to the shader, along with the distance
        // itself.
        materialComp.SetFloat("_InnerDiameter", reticleInnerDiameter * reticleDistanceInMeters);
        materialComp.SetFloat("_OuterDiameter", reticleOuterDiameter * reticleDistanceInMeters);
        materialComp.SetFloat("_DistanceInMeters", reticleDistanceInMeters);
    }

    void SetGazeTarget(Vector3 target, bool interactive)
    {
        // The hit point is taken in the reticle's local space and its z becomes the distance; hits
        // nearer than 0.45 or farther than 10 sit at those limits.
        Vector3 targetLocalPosition = transform.InverseTransformPoint(target);

        reticleDistanceInMeters =
                Mathf.Clamp(targetLocalPosition.z, kReticleDistanceMin, kReticleDistanceMax);
        if (interactive)
        {
            reticleInnerAngle = kReticleGrowthAngle;
            reticleOuterAngle = kReticleGrowthAngle + 0.5f;
        }
        else
        {
            reticleInnerAngle = kReticleMinInnerAngle;
            reticleOuterAngle = kReticleMinOuterAngle;
        }
    }


    #endregion
}
