/*
 * Drives a gaze pointer drawn in one of two ways: as a procedural ring mesh with a laser model,
 * or, when a LineRenderer is assigned, as a line with a sprite reticle. The gaze input module
 * calls the IGazePointer callbacks with each hit, and SetGazeTarget stores the distance to the hit
 * point. Every frame, Update turns that distance and the ring angles into shader diameters, laser
 * length and sprite scale. In line mode a looping DOTween scale sequence makes the sprite pulse
 * over clickable targets, and it is paused while a trigger is held. Start must run before the gaze
 * callbacks, because it builds the mesh, caches the material and creates the sequence.
 */
namespace RallaLia.VR
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using System.Collections.Generic;
    using DG.Tweening;

    [RequireComponent(typeof(Camera))]
    public class GazeLaser : MonoBehaviour, IGazePointer
    {
        /// <summary>
        /// Number of arc steps in the ring mesh; the mesh holds (segments + 1) * 2 vertices, which
        /// is 42 for the default 20.
        /// </summary>
        public int reticleSegments = 20;
        /// <summary>
        /// Multiplies Time.deltaTime to give the Lerp factor that eases the drawn diameters toward
        /// their targets each frame.
        /// </summary>
        public float reticleGrowthSpeed = 8f;

        public Transform lazerModel;
        [SerializeField]
        LineRenderer mLineRenderer;
        [SerializeField]
        GameObject mSpriteReticle;//图标

		Material materialComp;
		Renderer MeshRender;
        private float reticleInnerAngle = 0.0f;
        private float reticleOuterAngle = 0.5f;
        /// <summary>
        /// Distance from the pointer to the current hit; UpdateDiameters uses it to scale the
        /// diameters, the laser length and the sprite size.
        /// </summary>
        private float reticleDistanceInMeters = 2.8f;//准星在激光笔中远的距离
        private float reticleInnerDiameter = 0.0f;
        private float reticleOuterDiameter = 0.0f;

        private const float kReticleMinInnerAngle = 0.0f;
        private const float kReticleMinOuterAngle = 0.5f;
        private const float kReticleGrowthAngle = 0.0f;
        /// <summary>
        /// Read from the input manager on every access, so OnGazeExit picks up whatever the current
        /// default laser length is.
        /// </summary>
        private float kReticleDistanceMax { get { return Singleton<MivetixInputManager>.Instance.LaserDistanceDefault; } }
        private const float kReticleDistanceMin = 0.05f;//准心

        Mesh mesh = null;
        MeshFilter meshFilter = null;

        float gazeStart = 0f;
        bool isTriggering = false;
        /// <summary>
        /// Objects with this tag never start the pulse in OnGazeStay.
        /// </summary>
        const string strTagIgnoreReticle = "ToolCollider";
        readonly List<Vector3> vertices = new List<Vector3>();
        readonly List<int> indices = new List<int>();
        readonly List<int> progressIndices = new List<int>();
        /// <summary>
        /// Index count last sent to the mesh by UpdateProgress; it starts at 0, which is below any
        /// real count (at least 6), so the first call always uploads.
        /// </summary>
        int lastIndicesCount = 0;

        /// <summary>
        /// Created once in Start; afterwards it is only paused and resumed, never rebuilt.
        /// </summary>
        Sequence reticleBeatSequence;
        /// <summary>
        /// The laser does not use gaze timing, so this method and AllowRepeatClick do nothing here.
        /// </summary>
        public void SetConfirmTime(float confirmTime = -1)
        {

        }

        public void AllowRepeatClick(bool bAllow)
        {

        }

        /// <summary>
        /// True when no LineRenderer is assigned; every mode branch in this class keys on it.
        /// </summary>
        bool UseNativeReticle { get { return mLineRenderer == null; } }

        /// <summary>
        /// Activating registers this object as the module's gaze pointer and as the manager's
        /// laser; deactivating only hides the visuals and leaves those references in place.
        /// </summary>
        public void TurnActivete(bool active)
        {
            if (active)
            {
                GazeInputModule.gazePointer = this;

                Singleton<MivetixInputManager>.Instance.laser = this;
            }

            if (UseNativeReticle)
            {
                lazerModel.gameObject.SetActive(active);
                GetComponent<MeshRenderer>().enabled = active;
            }
            else
            {
                mLineRenderer.enabled = active;
                // The line tapers from 1 cm wide at the pointer to 5 mm at the hit point.
                mLineRenderer.startWidth = 0.01f;
                mLineRenderer.endWidth = 0.005f;
            }

        }

        // Use this for initialization
        void Start()
        {

            CreateReticleVertices();

            // Renderer.material returns this renderer's own material instance, so the diameter
            // values set each frame affect only this pointer.
            MeshRender = gameObject.GetComponent<Renderer>();
            MeshRender.sortingLayerName = "GlobalUI";
            materialComp = MeshRender.material;

            // One pulse cycle lasts 4 s: grow to 0.06 over 1 s, shrink to 0.04 over 2 s, then
            // settle at 0.05 over 1 s. SetLoops(-1) repeats it without end, and SetId tags it with
            // an id.
            reticleBeatSequence = DOTween.Sequence();
            reticleBeatSequence.Append(mSpriteReticle.transform.DOScale(0.06f, 1f));
            reticleBeatSequence.Append(mSpriteReticle.transform.DOScale(0.04f, 2f));
            reticleBeatSequence.Append(mSpriteReticle.transform.DOScale(0.05f, 1f));
            reticleBeatSequence.SetId("ReticleBeat").SetLoops(-1);

            if (!UseNativeReticle)
            {
                // 0.05 matches the scale the pulse ends on, so a fresh cycle starts without a
                // jump.
                mSpriteReticle.transform.localScale = Vector3.one * 0.05f;
                mSpriteReticle.GetComponent<SpriteRenderer>().sortingLayerName = "GlobalUI";
                mLineRenderer.sortingLayerName = "GlobalUI";
            }

        }

        // Update is called once per frame
        void Update()
        {
            UpdateDiameters();
        }

        public void OnGazeEnabled()
        {
            // Only the native ring mesh is switched here; line mode shows and hides its sprite in
            // the gaze callbacks.
            if (MeshRender && UseNativeReticle) MeshRender.enabled = true;
        }

        public void OnGazeDisabled()
        {
            if (MeshRender && UseNativeReticle) MeshRender.enabled = false;
        }

        public void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
        {
            SetGazeTarget(intersectionPosition, isInteractive);
            if (!UseNativeReticle)
            {
                // Clears any press left over from a previous target, so the pulse may start again
                // in OnGazeStay.
                isTriggering = false;

                mSpriteReticle.SetActive(true);
                mSpriteReticle.transform.position = intersectionPosition;
                mSpriteReticle.transform.localScale = Vector3.one * 0.05f;
            }
        }

        public bool OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition, bool isInteractive)
        {
            SetGazeTarget(intersectionPosition, isInteractive);
            // Keeps the ring whole; after the first upload UpdateProgress returns at once, because
            // the index count does not change.
            UpdateProgress(1.0f);
            if (!UseNativeReticle)
            {
                // A click handler on the hit object or on any of its parents makes the object a
                // pulse candidate.
                var trigger = targetObject.GetComponentInParent<IPointerClickHandler>();
                bool isTriggerable = true;
                if (targetObject.tag == strTagIgnoreReticle)
                {
                    isTriggerable = false;
                    isInteractive = false;

                }
                // Starts the pulse only when it is not already running and no trigger is held, so
                // the press feedback is not overridden.
                if (isTriggerable && trigger != null && !DOTween.IsTweening(reticleBeatSequence) && !isTriggering)
                {
                    reticleBeatSequence.Play();
                }
                mSpriteReticle.transform.position = intersectionPosition;
            }
            // Always false, so the laser never signals a completed gaze click to the caller.
            return false;
        }

        public void OnGazeExit(Camera camera, GameObject targetObject)
        {
            // When the gaze leaves a target, the laser falls back to the manager's default length
            // and the ring returns to its minimum angles.
            reticleDistanceInMeters = kReticleDistanceMax;
            reticleInnerAngle = kReticleMinInnerAngle;
            reticleOuterAngle = kReticleMinOuterAngle;
            if (!UseNativeReticle && mSpriteReticle)
            {
                isTriggering = false;

                mSpriteReticle.SetActive(false);
                reticleBeatSequence.Pause();
            }
        }

        public void OnGazeTriggerStart(Camera camera)
        {
            if (!UseNativeReticle && mSpriteReticle)
            {
                reticleBeatSequence.Pause();
                // Shrinks the sprite to 0.03 over 0.3 s as press feedback; while isTriggering is
                // set, OnGazeStay does not restart the pulse.
                mSpriteReticle.transform.DOScale(0.03f, 0.3f).SetAutoKill();
                isTriggering = true;
            }
        }

        public void OnGazeTriggerEnd(Camera camera)
        {
            if (!UseNativeReticle && mSpriteReticle)
            {
                // Resumes the paused pulse.
                reticleBeatSequence.Play();
                isTriggering = false;
            }
        }

        /// <summary>
        /// Both constants are 0 and tan(0) is 0, so both radii come out as 0.
        /// </summary>
        public void GetPointerRadius(out float innerRadius, out float outerRadius)
        {
            float startDegrees = kReticleMinInnerAngle;
            float endDegrees = kReticleGrowthAngle * Mathf.Deg2Rad;
            innerRadius = 2.0f * Mathf.Tan(startDegrees);
            outerRadius = 2.0f * Mathf.Tan(endDegrees);
        }

        #region 过程动画

        /// <summary>
        /// Creates the vertices for the Reticle mesh.
        /// </summary>
        private void CreateReticleVertices()
        {
            mesh = new Mesh();
            meshFilter = gameObject.AddComponent<MeshFilter>();
            meshFilter.mesh = mesh;
            // Create the reticle's vertices.

            var segments = reticleSegments;

            // Each of the segments + 1 angles gets a vertex pair at z = 0 and z = 1. The extra
            // angle lands at 2π, the same position as 0, so the ring closes.
            var numVertices = (segments + 1) * 2;
            vertices.Clear();
            vertices.AddRange(new Vector3[numVertices]);

            int i = 0;
            for (int poly = 0; poly <= segments; ++poly)
            {
                float rad = (poly / (float)segments) * (Mathf.PI * 2.0f);
                float x = Mathf.Sin(rad);
                float y = Mathf.Cos(rad);

                vertices[i++] = new Vector3(x, y, 0.0f);
                vertices[i++] = new Vector3(x, y, 1.0f);
            }

            // The list is sized for segments + 1 quads, but the loop fills only segments * 6
            // entries. For 20 segments that is 120 of 126, and the last six stay 0.
            var numIndices = ((segments + 1) * 3) * 2;
            indices.Clear();
            indices.AddRange(new int[numIndices]);

            var curIndex = 0;
            i = 0;
            for (int seg = 0; seg < segments; ++seg)
            {
                // Two triangles join this angle's pair (curIndex, curIndex + 1) to the next pair
                // (curIndex + 2, curIndex + 3), forming one quad of the ring.
                indices[i++] = curIndex + 1;
                indices[i++] = curIndex;
                indices[i++] = curIndex + 2;
                indices[i++] = curIndex + 1;
                indices[i++] = curIndex + 2;
                indices[i++] = curIndex + 3;

                curIndex += 2;
            }

            mesh.SetVertices(vertices);
            mesh.SetTriangles(indices, 0);
            mesh.RecalculateBounds();
        }
        /// <summary>
        /// Updates the triangles of the existing Reticle mesh to the given progress.
        /// </summary>
        /// <param name="fProgress">The progress 0-1.</param>
        private void UpdateProgress(float fProgress)
        {
            // Example: progress 0.5 with 20 segments gives 10 segments and 66 indices, so the
            // first 66 entries of the full list are copied.
            fProgress = Mathf.Clamp01(fProgress);
            var segments = reticleSegments;
            segments = (int)(segments * fProgress);

            var numIndices = ((segments + 1) * 3) * 2;
            // Skips the mesh upload when the count is unchanged, so calling this every frame with
            // the same progress does no mesh work.
            if (numIndices == lastIndicesCount) return;
            lastIndicesCount = numIndices;
            progressIndices.Clear();
            // The Count bound stops a count larger than the full list from reading past its end.
            for (var i = 0; i < numIndices && i < indices.Count; i++)
            {
                progressIndices.Add(indices[i]);
            }
            mesh.SetTriangles(progressIndices, 0);
        }

        /// <summary>
        /// Updates the reticle and drawing shader diameters according to the current input.
        /// </summary>
        private void UpdateDiameters()
        {
            // Clamp inner and outer angles to their minimum values.
            if (reticleInnerAngle < kReticleMinInnerAngle)
            {
                reticleInnerAngle = kReticleMinInnerAngle;
            }

            if (reticleOuterAngle < kReticleMinOuterAngle)
            {
                reticleOuterAngle = kReticleMinOuterAngle;
            }

            // Turns each angle into a width at 1 m using 2 * tan(angle / 2). For the 0.5° outer
            // angle that is about 0.0087, which becomes about 0.024 after multiplying by the 2.8 m
            // starting distance.
            float kDegreesToRadians = (Mathf.PI / 180.0f);
            float innerHalfRad = kDegreesToRadians * reticleInnerAngle * 0.5f;
            float outerHalfRad = kDegreesToRadians * reticleOuterAngle * 0.5f;
            float innerDiameter = 2.0f * Mathf.Tan(innerHalfRad);
            float outerDiameter = 2.0f * Mathf.Tan(outerHalfRad);


            // Animate radius growth.
            reticleInnerDiameter = Mathf.Lerp(reticleInnerDiameter, innerDiameter, Time.deltaTime * reticleGrowthSpeed);
            // Each frame moves the value a fraction deltaTime * speed of the way to its target. At
            // 60 fps and speed 8 that is about 13 %, so changes ease in rather than jump.
            reticleOuterDiameter = Mathf.Lerp(reticleOuterDiameter, outerDiameter, Time.deltaTime * reticleGrowthSpeed);

            materialComp.SetFloat("_InnerDiameter", reticleInnerDiameter * reticleDistanceInMeters);
            materialComp.SetFloat("_OuterDiameter", reticleOuterDiameter * reticleDistanceInMeters);
            materialComp.SetFloat("_DistanceInMeters", reticleDistanceInMeters);

            if (lazerModel)
            {
                // The laser model's X scale is the hit distance minus the model's local z offset,
                // divided by 30; for 2.8 m and an offset of 0.1 that gives 0.09.
                lazerModel.SetScaleX((reticleDistanceInMeters - lazerModel.transform.localPosition.z) / 30f);
            }
            if (mLineRenderer)
            {
                // The line runs from the pointer along its forward axis for the hit distance; it
                // does not end at the hit position itself.
                mLineRenderer.SetPosition(0, transform.position + transform.forward * 0.0f);
                mLineRenderer.SetPosition(1, transform.position + transform.forward * reticleDistanceInMeters);

                // Scaling the sprite's parent by 0.3 * distance (0.84 at 2.8 m) makes the sprite
                // grow with distance.
                mSpriteReticle.transform.parent.localScale = Vector3.one * 0.3f * reticleDistanceInMeters;
            }
        }
        private void SetGazeTarget(Vector3 target, bool interactive)
        {
            Vector3 targetLocalPosition = target;

            // Straight-line world distance from the pointer to the hit, used without clamping;
            // both branches below set the angles to their minimums.
            reticleDistanceInMeters = Vector3.Distance(this.transform.position, targetLocalPosition);

            if (interactive)
            {
                reticleInnerAngle = kReticleMinInnerAngle;
                reticleOuterAngle = kReticleMinOuterAngle;
            }
            else
            {
                reticleInnerAngle = kReticleMinInnerAngle;
                reticleOuterAngle = kReticleMinOuterAngle;
            }
        }

        #endregion

        public void OnGazeToggle()
        {
			// Flips the renderer's current enabled state, whichever mode is active.
			MeshRender.enabled = !MeshRender.enabled;
        }
    }
}
