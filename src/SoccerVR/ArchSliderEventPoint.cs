using UnityEngine;
using UnityEngine.EventSystems;

namespace SoccerVR
{
    /// <summary>
    /// Class to Display EventPoints on ArchSlider
    /// Animation Events.
    /// </summary>
    public class ArchSliderEventPoint : MonoBehaviour, IPointerHoverHandler, IPointerExitHandler, CustomEvent.IHoverHandler
    {
        /// <summary>
        /// The type.
        /// </summary>
        public ArchEventLineWindow.ArchLineTypeEnum type;

        /// <summary>
        /// The detail window.
        /// </summary>
        [SerializeField]
        private GameObject DetailWindow;

        /// <summary>
        /// The event linewindow.
        /// </summary>
        private ArchEventLineWindow eventLinewindow;

        /// <summary>
        /// The detai position.
        /// </summary>
        private Vector3 DetailPosition = Vector3.zero;

        /// <summary>
        /// Call when Pointer Hover.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void OnHover(PointerEventData eventData)
        {
            // DetailWindow and eventLinewindow must be set, so init must run before the first
            // hover.
            DetailWindow.SetActive(true);
            eventLinewindow.OnHover(eventData, transform.position);
        }

        /// <summary>
        /// Call when Pointer exit.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void OnPointerExit(PointerEventData eventData)
        {
            DetailWindow.SetActive(false);
            eventLinewindow.OnPointerExit(eventData);
        }

        /// <summary>
        /// Init the specified window.
        /// </summary>
        /// <param name="window">The window.</param>
        public void init(ArchEventLineWindow window)
        {
            this.eventLinewindow = window;

            if (type == ArchEventLineWindow.ArchLineTypeEnum.Host)
            {
                // Host details go below the point and visitor details above it, so the two event
                // lines do not overlap.
                DetailPosition = Vector3.up * -80;
                DetailWindow.transform.localPosition = DetailPosition;
            }
            else
            {
                DetailPosition = Vector3.up * 80;
                DetailWindow.transform.localPosition = DetailPosition;
            }
        }

        /// <summary>
        /// Update this instance.
        /// </summary>
        void Update()
        {
            if (eventLinewindow)
            {
                if (eventLinewindow.OnGazeHoverWindow)
                {
                    // Undoes the point's zoom so the detail window keeps its size and offset while
                    // the point is magnified. For example, at zoom 2 the detail window gets scale
                    // 0.5.
                    DetailWindow.transform.localScale = Vector3.one * (1 / transform.localScale.x);
                    DetailWindow.transform.localPosition = DetailPosition * (1 / transform.localScale.x);
                }
                // Realigned every frame because zoom and offset move the point along the arc.
                eventLinewindow.ArchSliderCalc.SetAlignCircleTangent(transform);
            }
        }
    }
}
