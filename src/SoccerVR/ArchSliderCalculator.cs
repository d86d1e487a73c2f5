using System;
using System.Collections.Generic;
using UnityEngine;

namespace SoccerVR
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Class to calculate the coordiate and millisecond frequency with user gaze and roll.
    /// </summary>
    public class ArchSliderCalculator : MonoBehaviour
    {
        public Vector2 SizeVector;

        /// <summary>
        /// The degree to radian rate.
        /// </summary>
        private readonly float _RadRate = 0.017453292f;

        /// <summary>
        /// The angle of view covered by the arch.
        /// </summary>
        public float AngleFOV = 90f;

        /// <summary>
        /// The radius from center to circle point.
        /// </summary>
        public float Radius = 500f;

        /// <summary>
        /// The total milliseconds for handler to Slice.
        /// </summary>
        public TimeSpan TotalDuation = TimeSpan.FromMilliseconds(1);

        /// <summary>
        /// The start time for sequence.
        /// </summary>
        public TimeSpan StartTime = TimeSpan.FromMilliseconds(1);

        /// <summary>
        /// The outer Gaze radius in user view.
        /// </summary>
        public float GazeRadius = 2.0f;

        /// <summary>
        /// The maximum zoom factor.
        /// </summary>
        public float MaxZoomFactor = 2.0f;

        /// <summary>
        /// The force factor accroding to distance to eventpoint;
        /// </summary>
        public float ForceFactor = 1.0f;

        /// <summary>
        /// The outer rate from center to edge of screen.
        /// </summary>
        public float GazeOuterRadiusRate = .3f;

        /// <summary>
        /// The outer rate from center to edge of screen.
        /// </summary>
        public float GazeCoreRadiusRate = .1f;

        /// <summary>
        /// The radius rate with AngleFOV to calculate the buttom radius.
        /// </summary>
        private float stringRadiusRate = 0.0f;

        /// <summary>
        /// The arch offset;
        /// </summary>
        public float ArchOffset = 0.1f;

        /// <summary>
        /// The gizmo anchor location.
        /// </summary>
        [SerializeField]
        private List<Vector3> gizmoPointLocation = new List<Vector3>();

        /// <summary>
        /// The gizmo color.
        /// </summary>
        public Color32 color = Color.white;

        /// <summary>
        /// The vertical split factor
        /// </summary>
        public int SplitFactor = 8;


        /// <summary>
        /// Inits the specified total duration.
        /// </summary>
        /// <param name="totalDuration">The total duration.</param>
        /// <param name="archOffset">The arch offset.</param>
        public void OnInit(TimeSpan totalDuration, float archOffset)
        {
            this.TotalDuation = totalDuration;
            this.ArchOffset = archOffset;
            // Cosine of half the arc angle; with AngleFOV 90 this is about 0.707, so the circle
            // centre sits about 0.707 * Radius below the local origin, and the arc ends meet the
            // chord through the origin.
            this.stringRadiusRate = Mathf.Cos(AngleFOV * .5f * _RadRate);
            // circlePoint is static, so every calculator instance shares the centre set by the
            // most recent OnInit or gizmo draw, and CalculateRateFromPoint reads that shared
            // value.
            circlePoint = new Vector3(0, - stringRadiusRate * Radius, 0);
        }

        // Use this for initialization
        void Start()
        {
        }

        /// <summary>
        /// Editor-only preview. It rebuilds the anchor points and recomputes circlePoint on every
        /// draw, so selecting one calculator in the editor overwrites the shared centre.
        /// </summary>
        void OnDrawGizmosSelected()
        {
            Gizmos.color = color;
            this.SetGizmoAnchor();

            this.stringRadiusRate = Mathf.Cos(this.AngleFOV * .5f * this._RadRate);
            circlePoint = new Vector3(0, - stringRadiusRate * Radius, 0);
            Gizmos.DrawSphere(circlePoint + this.transform.position, 10);

            // Needs at least three points, so the line is drawn only when SplitFactor is 2 or
            // more.
            if (this.gizmoPointLocation.Count > 2)
            {
                for (int i = 1; i < gizmoPointLocation.Count; i++)
                {
                    Gizmos.DrawLine(CalcuteRotationXAxis(gizmoPointLocation[i - 1] + transform.position), CalcuteRotationXAxis(gizmoPointLocation[i] + transform.position));
                }
            }
        }

        /// <summary>
        /// Caclute Rotation x angle
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        private Vector3 CalcuteRotationXAxis(Vector3 x)
        {
            // Tilts a point about the X axis by the local X angle: y becomes y*cos, and y*sin is
            // added to z. x is kept as it is.
            return new Vector3(x.x, x.y * Mathf.Cos(transform.localEulerAngles.x * _RadRate), x.y * Mathf.Sin(transform.localEulerAngles.x * _RadRate) + x.z);
        }

        /// <summary>
        /// Sets the gizmo anchor location.
        /// </summary>
        private void SetGizmoAnchor()
        {
            this.gizmoPointLocation.Clear();
            float diameter = this.Radius * 2;
            float distancePerSplit = diameter / SplitFactor;
            // SplitFactor + 1 points cover both ends. With SplitFactor 8 the rates run 0, 0.125,
            // ... 1.
            for (int i = 0; i < SplitFactor + 1; i++)
            {
                Vector2 localPosition = Vector2.zero;
                float xlength = i * distancePerSplit;
                float rate = xlength / diameter;
                this.gizmoPointLocation.Add(this.GetPositionFromRate(rate));
            }
        }

        /// <summary>
        /// Gets the position from currentTime By using total duration;
        /// </summary>
        /// <param name="time">The time.</param>
        /// <returns></returns>
        public Vector3 GetPositionFromCurrentTime(TimeSpan time)
        {
            // Zero duration would divide by zero below, so the origin is returned instead.
            if (TotalDuation == TimeSpan.Zero)
            {
                return Vector3.zero;
            }
            else
            {
                // The rate is not clamped, so a time past TotalDuation gives a rate above 1 and a
                // point beyond the arc end.
                return this.GetPositionFromRate((float)(time.TotalMilliseconds / TotalDuation.TotalMilliseconds));
            }
        }


        public Vector3 GetCirclePoint()
        {
            return circlePoint;
        }

        /// <summary>
        /// Gets the position from rate of circle.
        /// </summary>
        /// <param name="SliderRate">The slider rate.</param>
        /// <returns></returns>
        public Vector3 GetPositionFromRate(float SliderRate)
        {
            // Maps 0..1 onto ArchOffset..1. With ArchOffset 0.1, rate 0 gives 0.1 and rate 0.5
            // gives 0.55.
            var SliderRateWithOffset = SliderRate * (1 - ArchOffset) + ArchOffset;
            Vector3 localPosition = Vector3.zero;
            var AngleRate = this.AngleFOV / 180f;
            // x spans AngleFOV/180 of the diameter, centred on 0. With AngleFOV 90 and Radius 500,
            // x runs from -250 to 250.
            localPosition.x = (SliderRateWithOffset * AngleRate * Radius * 2);
            localPosition.x -= (AngleRate * Radius);
            // Circle height sqrt(R² - x²), shifted down by the centre offset. With R 500 and x 0
            // this is 500 - 353.6, about 146.4 above the origin.
            localPosition.y = FastSquareRootFloat(Radius * Radius - (localPosition.x * localPosition.x)) + circlePoint.y;
            return localPosition;
        }

        /// <summary>
        /// Calculates the rate from point ,the center of circle.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public static float CalculateRateFromPoint(Vector3 point)
        {
            // Uses the static centre, so the result depends on whichever calculator set
            // circlePoint last.
            var tangent = (point - circlePoint).normalized;
            // Both vectors have unit length, so the dot is cos θ and the distance is 2·sin(θ/2).
            // The ratio is therefore not linear in angle. It is 0 when the point is straight above
            // the centre, and the result is then 0.5.
            float dot = Vector3.Dot(tangent, Vector3.left) / Vector3.Distance(tangent, Vector3.left);
            // Maps the value so that points to the left give a low rate and points to the right
            // give a high rate.
            return (-dot * 0.5f + 0.5f);
        }

        /// <summary>
        /// Calculates the arch distance.
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <returns></returns>
        public float OnCalculatePointerArchDistance(Vector3 pos)
        {
            var tan = GetPointTangent(pos);
            return Vector3.Distance(pos, tan);
        }
        
        /// <summary>
        /// Calutes the event point offset.
        /// </summary>
        /// <param name="gazePosition">The gaze position.</param>
        /// <param name="EventPoints">The event points.</param>
        public void OnCalcuteEventPointOffset(Vector3 gazePosition, ArchEventPointData EventPoints)
        {
            // if in GazeRadius, Get Force offset.
            // Caclute infomation
            var archPointRate = CalculateRateFromPoint(EventPoints.ArchPosition);
            // The gaze position is made relative to this transform, but it is not divided by scale
            // here, unlike OnCalculatePointZoom.
            var HitPointGaze = gazePosition - transform.position;
            var gazeRate = CalculateRateFromPoint(HitPointGaze);
            var distance = Mathf.Abs(archPointRate - gazeRate);

            // Only event points within GazeOuterRadiusRate of the gaze rate are pushed. Points
            // farther out keep their previous OffsetRate.
            if (distance < GazeOuterRadiusRate)
            {
                float center_target = 0.0f;
                if (archPointRate - gazeRate > 0)
                {
                    center_target = 1;
                }
                float shiftSign = 1.0f;
                if (archPointRate - gazeRate < 0)
                {
                    shiftSign = -1.0f;
                }
                var eventDistance = Mathf.Abs(center_target - gazeRate);
                float zoomRate = Mathf.Clamp(1 - eventDistance, 0.5f, 1.0f);
                var playerEventsDistance = Mathf.Clamp(distance, GazeCoreRadiusRate, GazeOuterRadiusRate);

                // The push is scaled by frame time, so its speed does not depend on frame rate. A
                // nearer point (distance clamped to the core rate) is pushed harder, for example
                // by 1 - 0.1 = 0.9 per second, and away from the gaze.
                float offsetRate = Time.smoothDeltaTime * 1.0f * (1 - playerEventsDistance) * shiftSign;
                // Clamped so the shifted rate stays on the arc.
                EventPoints.OffsetRate = Mathf.Clamp(archPointRate + offsetRate, 0, 1);
            }
        }

        /// <summary>
        /// Zoom the calculate point.
        /// </summary>
        /// <param name="gazePosition">The gaze position.</param>
        /// <param name="EventPoints">The event points.</param>
        public void OnCalculatePointZoom(Vector3 gazePosition, ArchEventPointData EventPoints)
        {
            var archPointRate = CalculateRateFromPoint(EventPoints.transform.localPosition);
            var HitPointGaze = gazePosition - transform.position;
            // Divided by the uniform X scale so the gaze point is in the same unscaled space as
            // the event point's localPosition.
            var gazeRate = CalculateRateFromPoint(HitPointGaze / transform.lossyScale.x);
            var distance = Mathf.Abs(archPointRate - gazeRate);

            if (distance < GazeOuterRadiusRate)
            {
                // Clamp power that near center.
                float Power = Mathf.Clamp(distance * 2, 0, this.GazeOuterRadiusRate);
                // With GazeOuterRadiusRate 0.3, a distance of 0 gives 1.2, and the ratio becomes
                // 2.2. At a distance of 0.15 or more it is 0, and the ratio becomes 1.
                float ZoomDistanceRatio = 4.0f * (this.GazeOuterRadiusRate - Power);
                EventPoints.ZoomRatio = 1.0f + ZoomDistanceRatio;
            }
            else
            {
                EventPoints.ZoomRatio = 1.0f;
            }
        }

        /// <summary>
        /// Sets the align circle tangent.
        /// </summary>
        /// <param name="tran">The tran.</param>
        /// <param name="offset">The offset.</param>
        public void SetAlignCircleTangent(Transform tran, float offset = 0f)
        {
            var dir = (tran.localPosition - circlePoint).normalized;
            // The sign of Vector3.Angle is lost, so it is set from the side: points left of centre
            // get a positive tilt and points right of centre a negative one.
            var teat = tran.localPosition.x < 0 ? 1 : -1;
            var SlideAngle = teat * Vector3.Angle(Vector3.up, dir);
            // forward is set first so the element faces the same way as the slider, and then the
            // local Z rotation overrides the roll.
            tran.forward = transform.forward;
            // The offset lets a caller add a fixed turn; the video indicator passes 90.
            tran.localEulerAngles = Vector3.forward * (SlideAngle + offset);
        }

        /// <summary>
        /// Calculates the tangent on arch.
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <returns></returns>
        private Vector3 GetPointTangent(Vector3 pos)
        {
            float ratio = Mathf.Abs(pos.y) / Vector3.Distance(pos, transform.localPosition);
            float height = ratio * Radius * (AngleFOV / 180);
            // This is ±1 and becomes NaN when pos.x equals Radius, because it divides 0 by 0.
            float sign = Mathf.Abs(pos.x - Radius) / (pos.x - Radius);
            // This divides by pos.y, so a point on the horizontal line through the origin gives an
            // infinite or NaN result.
            var x_pos = sign * ((pos.x * height) / pos.y);
            return new Vector3(x_pos, height, transform.localPosition.z);
        }

        /// <summary>
        /// Rates x position in range space.
        /// </summary>
        /// <param name="x1">The top range value.</param>
        /// <param name="x2">The buttom range value.</param>
        /// <returns></returns>
        private float MeanNormalization(float x1, float x2)
        {
            float mean = (x1 + x2) / 2;
            return (x1 - mean) / Mathf.Abs(x1 - x2);
        }

        /// <summary>
        /// Fasts the square root float.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        public unsafe static float FastSquareRootFloat(float number)
        {
            int i;
            float x2, y;
            x2 = number * 0.5F;
            y = number;
            i = *(int*)&y;
            // An approximate inverse square root by bit reinterpretation. Two Newton steps refine
            // it, and multiplying by the input turns it into sqrt(number). It needs an unsafe
            // context.
            i = 0x5f3759df - (i >> 1);  //32位
            y = *(float*)&i;
            y = y * (1.5F - (x2 * y * y));
            y = y * (1.5F - (x2 * y * y));
            // A negative or zero input does not give a usable root, so callers must keep |x| at or
            // below Radius.
            return number * y;
        }

        /// <summary>
        /// Shared across all instances and reset by OnInit or OnDrawGizmosSelected of any instance.
        /// </summary>
        private static Vector3 circlePoint = Vector3.zero;
    }
}
