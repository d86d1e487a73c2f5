/*
 * Empty MonoBehaviour with no fields or callbacks; attaching it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PluginScript : MonoBehaviour
{
}
