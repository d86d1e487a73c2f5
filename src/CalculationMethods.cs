using UnityEngine;

/// <summary>
/// Small number and vector helpers.
/// </summary>
public static class CalculationMethods
{
    /// <summary>
    /// Whole part of a non-negative value, as used for elapsed seconds.
    /// </summary>
    public static int ToInt(float value)
    {
        return (int)value;
    }

    public static Vector3 ModifyY(Vector3 v, float y)
    {
        return new Vector3(v.x, y, v.z);
    }
}
