/*
 * String names for UI event types. Values differ in case ("click" against "Selected"), so any
 * comparison must use the exact text.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// eventType：事件类型，指操作行为
public class UEventType
{
    public static string NONE = "None";
    public static string CLICK = "click";
    public static string SELECTED = "Selected";
    public static string ITEM_CLICK = "ItemClick";

    public static string DOWN = "Down";
    public static string UP = "Up";
    public static string MOVE = "Move";
    public static string SUBMIT = "Submit";
    public static string ENTER = "enter";
    public static string EXIT = "exit";
}
