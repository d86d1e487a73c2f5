/*
 * A UTriggerBase subclass that adds no handlers or overrides of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UTriggerDrag : UTriggerBase
{
}
