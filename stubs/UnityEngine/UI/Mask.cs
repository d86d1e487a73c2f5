// Stand-in for the Unity engine: the masks, which clip what is drawn. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Mask : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }
}
