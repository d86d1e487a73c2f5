// Stand-in for CurvedUI: the raycaster of a curved canvas. Nothing is drawn here, so it has no curved surface to cast rays on.
using UnityEngine;

public class CurvedUIRaycaster : MonoBehaviour
{
}
