/*
 * Holds a global flag that AdFinishScene reads and resets at start.
 */
using UnityEngine;


public class HtcAdData
{
    public static bool IsWait = false;
}
