namespace UnityEngine.EventSystems
{
    /// <summary>
    /// The pointer event that a gaze click sends to IGazePointerClickHandler.
    /// </summary>
    public class GazePointerClickEventData : PointerEventData
    {
        public GazePointerClickEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
