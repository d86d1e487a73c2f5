/*
 * Empty MonoBehaviour with no fields or methods; it adds no behaviour.
 */
using UnityEngine;

namespace SoccerVR
{
	public class VipInteract : MonoBehaviour
	{
	}
}
