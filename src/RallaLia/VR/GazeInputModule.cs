/*
 * Each Process call raycasts once with a single reused pointer event and picks the target. It
 * updates Unity's enter and exit state, then forwards gaze start, stay and exit and the trigger
 * presses to the static gazePointer. The result of OnGazeStay can become a click. Static fields
 * share the pointer, the current target and the fallback target with other code. gazeTarget
 * remembers the previous frame's target, so start and exit fire only when the target changes.
 */
namespace RallaLia.VR
{
    using UnityEngine;
    using UnityEngine.EventSystems;

    /// <summary>
    /// Drives gazePointer from the gaze target: the raycasters' nearest hit, or defaultTarget when
    /// nothing is hit. The target is clicked when the pointer reports a finished gaze or the
    /// trigger (mouse button 0) is released; handlers of IPointerClickHandler and
    /// IGazePointerClickHandler both receive the click.
    /// </summary>
    public class GazeInputModule : BaseInputModule
    {
        public static IGazePointer gazePointer;
        public static GameObject raycatingTarget;
        public static float defaultGazeTime = 2f;
        public static GameObject defaultTarget;

        static readonly ExecuteEvents.EventFunction<IGazePointerClickHandler> gazeClickHandler =
            (handler, eventData) => handler.OnPointerClick(ExecuteEvents.ValidateEventData<GazePointerClickEventData>(eventData));

        GazePointerClickEventData pointerData;
        GameObject gazeTarget;

        public override void ActivateModule()
        {
            base.ActivateModule();
            if (gazePointer != null) gazePointer.OnGazeEnabled();
        }

        public override void DeactivateModule()
        {
            base.DeactivateModule();
            if (gazePointer != null)
            {
                if (gazeTarget != null) gazePointer.OnGazeExit(Camera.main, gazeTarget);
                gazePointer.OnGazeDisabled();
            }
            // Passing null as the new target makes Unity send pointer-exit to every object the
            // pointer had entered.
            if (pointerData != null) HandlePointerExitAndEnter(pointerData, null);
            gazeTarget = raycatingTarget = null;
        }

        public override void Process()
        {
            if (pointerData == null) pointerData = new GazePointerClickEventData(eventSystem);
            eventSystem.RaycastAll(pointerData, m_RaycastResultCache);
            RaycastResult hit = FindFirstRaycast(m_RaycastResultCache);
            m_RaycastResultCache.Clear();
            GameObject target = hit.gameObject != null ? hit.gameObject : defaultTarget;
            Camera camera = hit.module != null ? hit.module.eventCamera : Camera.main;
            Vector3 point = hit.gameObject != null ? hit.worldPosition : target != null ? target.transform.position : Vector3.zero;
            // A target is interactive when it or a parent handles IPointerClickHandler; an object
            // with only a gaze click handler does not count.
            bool interactive = target != null && ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) != null;

            pointerData.pointerCurrentRaycast = hit;
            raycatingTarget = target;
            HandlePointerExitAndEnter(pointerData, target);

            bool click = false;
            if (gazePointer != null)
            {
                // OnGazeStay runs only from the second frame on the same target, so a gaze click
                // can never happen on the first frame of a new target.
                if (target != gazeTarget)
                {
                    if (gazeTarget != null) gazePointer.OnGazeExit(camera, gazeTarget);
                    if (target != null) gazePointer.OnGazeStart(camera, target, point, interactive);
                }
                else if (target != null)
                    click = gazePointer.OnGazeStay(camera, target, point, interactive);

                if (Input.GetMouseButtonDown(0)) gazePointer.OnGazeTriggerStart(camera);
                if (Input.GetMouseButtonUp(0)) gazePointer.OnGazeTriggerEnd(camera);
            }
            gazeTarget = target;

            // A trigger release clicks even without a gazePointer and even on the frame the target
            // changed. When defaultTarget is set, a release that hits nothing clicks
            // defaultTarget.
            if ((click || Input.GetMouseButtonUp(0)) && target != null)
            {
                pointerData.pointerPress = target;
                ExecuteEvents.ExecuteHierarchy(target, pointerData, ExecuteEvents.pointerClickHandler);
                ExecuteEvents.ExecuteHierarchy(target, pointerData, gazeClickHandler);
            }
        }
    }
}
