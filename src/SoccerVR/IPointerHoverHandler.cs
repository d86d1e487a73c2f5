/*
 * An event-system handler interface that declares no members, so it serves as a marker type.
 */
using UnityEngine.EventSystems;

namespace SoccerVR
{
    public interface IPointerHoverHandler : IEventSystemHandler
    {
    }
}
