/*
 * Overrides FindPosInScreen by mapping x and y to a direction through fixed linear formulas, then
 * dividing by that vector's length and multiplying by z times 500. Example: x 0.75, y 0.5 and z 1
 * give (0, 0, -500).
 */
using UnityEngine;

public class FindPosFive :FindPos {

    public override Vector3 FindPosInScreen(float x, float y, float z)
    {
        Vector3 posworld = Vector3.zero;
        Vector3 vetw = Vector3.zero;
        posworld.x= (x - 0.75f) * 4;
        posworld.y = (y - 0.5f) * 0.866f * 2;
        // For y between 0 and 1 this component has magnitude from 0.5 to 1.5, so the length used
        // as a divisor is never zero.
        posworld.z = (Mathf.Abs(y) - 0.5f) * 0.5f - 0.5f;
        posworld.z = posworld.z * 2.0f;

        // Only the local copy of z changes; the caller's value is untouched.
        z = z *= 500.0f;//视点对应的物理点

        vetw.x = posworld.x * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        vetw.y = posworld.y * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        vetw.z = posworld.z * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        Debug.LogWarning("vet.x = " + vetw.x + "  vet.y" + vetw.y + " vet.z" + vetw.z);
        return vetw;
    }
}
