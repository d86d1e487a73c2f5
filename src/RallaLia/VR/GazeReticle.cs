/*
 * Drives a dwell-to-click gaze reticle: a ring mesh on this object plus a small centre dot on a
 * child, both sized through shader properties from the hit distance. The gaze input module calls
 * the IGazePointer callbacks. OnGazeStart picks the dwell time from the target's tag, and
 * OnGazeStay starts a coroutine that fills the ring over that time. Once the coroutine finishes,
 * OnGazeStay returns true a single time to report the click. The fields gazing, task and
 * buttonGazeFinish are shared by OnGazeStay, the coroutine and OnGazeExit, which resets them,
 * while Update applies the distance and angles to both materials every frame.
 */
namespace RallaLia.VR
{

    using System.Collections;
    using UnityEngine;
    using UnityEngine.EventSystems;

    [RequireComponent(typeof(Renderer))]
    public class GazeReticle : MonoBehaviour, IGazePointer
    {
        public int reticleSegments = 20;
        public float reticleGrowthSpeed = 8;

        public bool autoGazeClick = false;//设置自动凝视点击
        public float autoGazeTime = 2;

        private Material materialComp;
        private float reticleInnerAngle = 0;
        private float reticleOuterAngle = 0.5f;
        private float reticleDistanceInMeters = 3f;
        private float reticleInnerDiameter = 0;
        private float reticleOuterDiameter = 0;
        private GameObject targetObj;

        private const float kReticleMinInnerAngle = 0;
        private const float kReticleMinOuterAngle = 0.5f;
        /// <summary>
        /// Used in two ways: as the inner angle in degrees of an interactive reticle, and in
        /// OnGazeStart as the 1.5 s dwell time.
        /// </summary>
        private const float kReticleGrowthAngle = 1.5f;
        private const float kReticleDistanceMin = 0.45f;
        private const float kReticleDistanceMax = 3f;

        private Material CenterReticleMaterial;
        private GameObject CenterReticle = null;

        private float fProgress = 1f;  //缩放过程
        bool buttonGazeFinish = false;

        public float Radius = 0.5f;  //半径
        /// <summary>
        /// The running fill coroutine, or null; while it is non-null a countdown is in progress and
        /// no other can start.
        /// </summary>
        private Coroutine task;
        /// <summary>
        /// Stays true after a countdown ends unless repeat clicks are allowed, so one dwell gives
        /// one click until the gaze leaves.
        /// </summary>
        private bool gazing = false;
        /// <summary>
        /// Above half the raw progress the fill speeds up; GazingTargetAnimation shows the
        /// resulting timing.
        /// </summary>
        private float accelerateThreshold = 0.5f;
        private float accelerateScale = 3f;

        public static string strTagGazeTime1_5s = "GazeTime1.5s";
        public static string strTagGazeTime2s = "GazeTime2s";
        public static string strTagGazeTime4s = "GazeTime4s";
        public static string strTagIgnoreReticle = "ToolCollider";
        private float defaultGazeTime = 2;
        public bool bAllowRepeatClick = false;

        int[] indices = null;

		/// <summary>
		/// Stored so that Start can apply a visibility that was chosen before the child dot
		/// existed.
		/// </summary>
		private bool isDisplay = true;		//是否显示准心

        void Awake()
        {
            // Forces dwell clicking on, overriding any inspector value.
            autoGazeClick = true;
        }

        // Use this for initialization
        void Start()
        {
            CreateReticleVertices();

            materialComp = gameObject.GetComponent<Renderer>().material;
            gameObject.GetComponent<MeshRenderer>().sortingLayerName = "GlobalUI";

            // The centre dot is a child at the reticle's origin with the same layer and sorting
            // layer, so it moves and draws together with the ring.
            CenterReticle = new GameObject();
            CenterReticle.transform.SetParent(transform);
            CenterReticle.transform.localPosition = Vector3.zero;
            CenterReticle.transform.localRotation = Quaternion.identity;
            CenterReticle.AddComponent<MeshRenderer>();
            // Copies the material, so the dot diameters set below leave the ring's material
            // unchanged.
            CenterReticle.GetComponent<Renderer>().material = new Material(gameObject.GetComponent<Renderer>().material);
            CenterReticleMaterial = CenterReticle.GetComponent<Renderer>().material;
            CenterReticleMaterial.SetFloat("_InnerDiameter", 0.0f);
            CenterReticleMaterial.SetFloat("_OuterDiameter", 0.03f);
            // Adding ReticleCenter builds the dot's ring mesh in that component's Awake.
            CenterReticle.AddComponent<ReticleCenter>();
            CenterReticle.layer = gameObject.layer;
            CenterReticle.GetComponent<MeshRenderer>().sortingLayerName = "GlobalUI";

			DisplayOrHideReticle (isDisplay);
        }

        void OnEnable()
        {
            // Enabling registers this reticle as the module's gaze pointer and as the manager's
            // reticle.
            GazeInputModule.gazePointer = this;

            Singleton<MivetixInputManager>.Instance.reticle = this;
        }

        void OnDisable()
        {
            // Clears the module's pointer only if it still points at this reticle, so a pointer
            // that registered later stays in place.
            if (GazeInputModule.gazePointer == this)
            {
                GazeInputModule.gazePointer = null;
            }
        }

        // Update is called once per frame
        void Update()
        {
            UpdateDiameters();
        }

        public void OnGazeEnabled()
        {
        }
        public void OnDestroy()
        {
            if (task != null)
            {
                StopCoroutine(task);
                task = null;
            }
        }

        public void OnGazeDisabled()
        {
        }

        public void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
        {
            // Objects with this tag still move the reticle but never open it as interactive.
            if (targetObject.tag == strTagIgnoreReticle)
                isInteractive = false;
            SetGazeTarget(intersectionPosition, isInteractive);

            // A local flag, reset to false for each new target and then copied into the field by
            // AllowRepeatClick.
            bool bAllowRepeatClick = false;
            if (targetObject.tag == strTagGazeTime1_5s)
            {
                // kReticleGrowthAngle holds 1.5, which gives this tag its 1.5 s dwell; this is the
                // only tag that allows repeat clicks.
                SetConfirmTime(kReticleGrowthAngle);
                bAllowRepeatClick = true;
            }
            else if (targetObject.tag == strTagGazeTime2s)
            {
                SetConfirmTime(2);
            }
            else if (targetObject.tag == strTagGazeTime4s)
            {
                SetConfirmTime(4);
            }
            else
            {
                SetConfirmTime(defaultGazeTime);
            }

            AllowRepeatClick(bAllowRepeatClick);
        }

        IEnumerator GazingTargetAnimation(GameObject target, float seconds)
        {
            float elapsedTime = 0f;
            float fProgress = 0.0f;
            // Starts with 0.1 s already counted, so the fill begins slightly advanced.
            elapsedTime += 0.1f;
            while (elapsedTime < seconds)
            {
                elapsedTime += Time.deltaTime;
                fProgress = elapsedTime / seconds;
                //加速
                if (fProgress > accelerateThreshold)
                {
                    // Past the threshold, the excess is added three more times: raw 0.6 becomes
                    // 0.6 + 0.1 * 3 = 0.9, and raw 0.625 reaches 1. A 2 s dwell therefore
                    // completes at 1.25 s counted, about 1.15 s after the coroutine starts.
                    fProgress += (fProgress - accelerateThreshold) * accelerateScale;
                }
                // Capping at 1 and setting elapsedTime to the end makes this frame the last pass
                // of the loop.
                if (fProgress > 1)
                {
                    fProgress = 1;
                    elapsedTime = seconds;
                }

                UpdateReticle(fProgress);
                yield return null;
            }
            // OnGazeStay picks this flag up and turns it into a single true return.
            buttonGazeFinish = true;
            if (bAllowRepeatClick)
            {
                // Clearing gazing lets OnGazeStay start another countdown on the same target for
                // the next click.
                gazing = false;
            }

            //重置
            task = null;
        }

        private void UpdateReticle(float fProgress)
        {

            int segments = reticleSegments;
            //按百分比计算，边缘随动
            segments = (int)(segments * fProgress);
            // Example: progress 0.5 with 20 segments gives 10 segments and a 66-entry array, of
            // which 60 entries are filled and 6 stay 0. Progress 1 fills 120 of 126.
            int numIndices = ((segments + 1) * 3) * 2;
            // A new array is allocated on every call, including every frame of the fill.
            indices = new int[numIndices];
            int curIndex = 0;
            int index = 0;
            for (int seg = 0; seg < segments; ++seg)
            {
                // create indices to make the triangles
                indices[index++] = curIndex + 1;
                indices[index++] = curIndex;
                indices[index++] = curIndex + 2;
                indices[index++] = curIndex + 1;
                indices[index++] = curIndex + 2;
                indices[index++] = curIndex + 3;
                curIndex += 2;
            }
            // Writes into the mesh created by CreateReticleVertices; the vertices stay fixed and
            // only the triangle list changes.
            Mesh mesh = GetComponent<MeshFilter>().mesh;
            mesh.triangles = indices;

        }

        public bool OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
        {
            bool bButtonGazeFinish = false;

            var trigger = targetObject.GetComponentInParent<IPointerClickHandler>();
            bool isTriggerable = true;
            // Objects with this tag keep a full ring sized as interactive and never count down or
            // click.
            if (targetObject.tag == strTagIgnoreReticle)
            {
                isTriggerable = false;
                isInteractive = false;
                UpdateReticle(1.0f);
                SetGazeTarget(intersectionPosition, true);
                return false;
            }
            // Without dwell clicking, or when neither the object nor any parent has a click
            // handler, the reticle only follows the hit.
            if (!autoGazeClick || trigger == null)
            {
                SetGazeTarget(intersectionPosition, isInteractive);
            }
            else if (isTriggerable && !gazing && trigger != null && task == null)
            {
                // A countdown starts only when none is running and gazing is clear. In this branch
                // and the next, SetGazeTarget is not called, so the distance stays at its
                // OnGazeStart value.
                task = StartCoroutine(GazingTargetAnimation(targetObject, autoGazeTime));
                gazing = true;
            }
            else
            {
                // While a countdown runs this returns false; after it finishes, the flag is
                // consumed so true comes back once. With repeat clicks allowed the flag is still
                // set when the next countdown starts, so the true arrives on the call after that
                // start.
                if (buttonGazeFinish)
                {
                    bButtonGazeFinish = true;
                    buttonGazeFinish = false;
                }
            }
            return bButtonGazeFinish;
        }

        public void OnGazeExit(Camera camera, GameObject targetObject)
        {
            // Resets all dwell state and stops any countdown so the next target starts from zero,
            // then restores the full ring.
            gazing = false;
            //重置
            buttonGazeFinish = false;
            if (task != null)
            {
                StopCoroutine(task);
                task = null;
            }
            UpdateReticle(1.0f);
            // The distance returns to the 3 m maximum and the ring to its small non-interactive
            // size.
            reticleDistanceInMeters = kReticleDistanceMax;
            reticleInnerAngle = kReticleMinInnerAngle;
            reticleOuterAngle = kReticleMinOuterAngle;
        }

        public void OnGazeTriggerStart(Camera camera)
        {
        }

        public void OnGazeTriggerEnd(Camera camera)
        {

        }

        /// <summary>
        /// The inner radius is 2 * tan(0) = 0, and the outer radius is 2 * tan(1.5°) ≈ 0.052.
        /// </summary>
        public void GetPointerRadius(out float innerRadius, out float outerRadius)
        {
            float startDegrees = kReticleMinInnerAngle;
            float endDegrees = kReticleGrowthAngle * Mathf.Deg2Rad;
            innerRadius = 2.0f * Mathf.Tan(startDegrees);
            outerRadius = 2.0f * Mathf.Tan(endDegrees);
        }

        /// <summary>
        /// A negative time, as in the default argument, selects the 2 s default.
        /// </summary>
        public void SetConfirmTime(float confirmTime = -1)
        {
            if (confirmTime < 0)
            {
                autoGazeTime = defaultGazeTime;
            }
            else
            {
                autoGazeTime = confirmTime;
            }
        }

        public void AllowRepeatClick(bool bAllow)
        {
            bAllowRepeatClick = bAllow;
        }
        private void CreateReticleVertices()
        {
            Mesh mesh = new Mesh();
            // Reuses an existing MeshFilter or adds one, then replaces its mesh.
            if (gameObject.GetComponent<MeshFilter>() == null)
            {
                gameObject.AddComponent<MeshFilter>();
            }
            GetComponent<MeshFilter>().mesh = mesh;

            int segments = reticleSegments;
            int numVertices = (segments + 1) * 2;//顶点
            Vector3[] vertices = new Vector3[numVertices];//顶点

            int curVertex = 0;

            for (int poly = 0; poly <= segments; ++poly)
            {
                float rad = ((float)poly / (float)segments) * (Mathf.PI * 2.0f);
                // With Radius 0.5 the vertices sit on a circle of diameter 1.
                float x = Mathf.Sin(rad) * Radius;  //生成小球
                float y = Mathf.Cos(rad) * Radius;

                vertices[curVertex++] = new Vector3(x, y, 0.0f);
                vertices[curVertex++] = new Vector3(x, y, 1.0f);
            }

            // Uses the same index layout as UpdateReticle: room for segments + 1 quads is
            // allocated, but only segments are filled, leaving six zero entries.
            int numIndices = ((segments + 1) * 3) * 2;
            int[] indices = new int[numIndices];

            int curIndex = 0;
            int i = 0;
            for (int seg = 0; seg < segments; ++seg)
            {
                // create indices to make the triangles
                indices[i++] = curIndex + 1;
                indices[i++] = curIndex;
                indices[i++] = curIndex + 2;
                indices[i++] = curIndex + 1;
                indices[i++] = curIndex + 2;
                indices[i++] = curIndex + 3;

                curIndex += 2;
            }

            mesh.vertices = vertices;
            mesh.triangles = indices;

            mesh.RecalculateBounds();
        }


        // Updates the reticle and drawing shader diameters according to the current input.
        private void UpdateDiameters()
        {
            // Limits the distance to 0.45–3 m before it scales any diameter.
            reticleDistanceInMeters = Mathf.Clamp(reticleDistanceInMeters, kReticleDistanceMin, kReticleDistanceMax);

            // Clamp inner and outer angles to their minimum values.
            if (reticleInnerAngle < kReticleMinInnerAngle)
            {
                reticleInnerAngle = kReticleMinInnerAngle;
            }

            if (reticleOuterAngle < kReticleMinOuterAngle)
            {
                reticleOuterAngle = kReticleMinOuterAngle;
            }

            // Calculate inner and outer reticle diameters.
            float kDegreesToRadians = Mathf.PI / 180.0f;
            // Angle to width at 1 m is 2 * tan(angle / 2). An interactive 2° outer angle gives
            // about 0.035, which becomes about 0.105 at 3 m after the distance multiply below.
            float innerHalfRad = kDegreesToRadians * reticleInnerAngle * 0.5f;
            float outerHalfRad = kDegreesToRadians * reticleOuterAngle * 0.5f;
            float innerDiameter = 2.0f * Mathf.Tan(innerHalfRad);
            float outerDiameter = 2.0f * Mathf.Tan(outerHalfRad);


            // Animate radius growth.
            reticleInnerDiameter = Mathf.Lerp(
                    reticleInnerDiameter, innerDiameter, Time.deltaTime * reticleGrowthSpeed);

            // Eases toward the target by deltaTime * 8 per frame, about 13 % at 60 fps.
            reticleOuterDiameter = Mathf.Lerp(
                    reticleOuterDiameter, outerDiameter, Time.deltaTime * reticleGrowthSpeed);

            materialComp.SetFloat("_InnerDiameter", reticleInnerDiameter * reticleDistanceInMeters);
            materialComp.SetFloat("_OuterDiameter", reticleOuterDiameter * reticleDistanceInMeters);
            materialComp.SetFloat("_DistanceInMeters", reticleDistanceInMeters);

            // The dot's material exists only after Start has run; its outer diameter grows with
            // distance and reaches 0.03 at 3 m.
            if (CenterReticleMaterial != null)
            {
                CenterReticleMaterial.SetFloat("_OuterDiameter", 0.01f * reticleDistanceInMeters);
                CenterReticleMaterial.SetFloat("_DistanceInMeters", reticleDistanceInMeters);
            }
        }

        private void SetGazeTarget(Vector3 target, bool interactive)
        {

            // Local z is the hit's depth along this object's forward axis, and the clamp keeps it
            // within 0.45–3 m.
            Vector3 targetLocalPosition = transform.InverseTransformPoint(target);

            reticleDistanceInMeters = Mathf.Clamp(targetLocalPosition.z, kReticleDistanceMin, kReticleDistanceMax);

            // Interactive hits open the ring to 1.5°–2°; other hits shrink it to a 0.5° dot.
            if (interactive)
            {
                reticleInnerAngle = kReticleGrowthAngle;
                reticleOuterAngle = 2.0f;
            }
            else
            {
                reticleInnerAngle = kReticleMinInnerAngle;
                reticleOuterAngle = kReticleMinOuterAngle;
            }
        }

		public void DisplayOrHideReticle(bool isShow){
			// Expects a MeshRenderer on this object; the child is skipped when Start has not yet
			// created it.
			this.gameObject.GetComponent<MeshRenderer> ().enabled = isShow;
			if (CenterReticle != null)
				CenterReticle.GetComponent<MeshRenderer> ().enabled = isShow;
			isDisplay = isShow;
		}

		public bool Displayable{
			get {
				return isDisplay;
			}
		}
    }
}
