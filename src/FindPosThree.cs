/*
 * Overrides FindPosInScreen by mapping y to the x axis and x to the z axis through fixed linear
 * formulas, then dividing by that vector's length and multiplying by z times 500. Example: x 0.25,
 * y 0.5 and z 1 give (-500, 0, 0).
 */
using UnityEngine;

public class FindPosThree : FindPos {

    public override Vector3 FindPosInScreen(float x, float y, float z)
    {
        Vector3 posworld = Vector3.zero;
        Vector3 vetw = Vector3.zero;
        // For y between 0 and 1 this component has magnitude from 0.5 to 1.5, so the length used
        // as a divisor is never zero.
        posworld.x = (Mathf.Abs(y) - 0.5f) * 0.5f - 0.5f;
        posworld.y = (y - 0.5f) * 0.866f * -2;
        posworld.z = -(Mathf.Abs(x) - 0.25f) * 4;
        posworld.x = posworld.x * 2.0f;

        // Only the local copy of z changes; the caller's value is untouched.
        z = z *= 500.0f;//视点对应的物理点

        vetw.x = posworld.x * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        vetw.y = posworld.y * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        vetw.z = posworld.z * z / Mathf.Sqrt(posworld.x * posworld.x + posworld.y * posworld.y + posworld.z * posworld.z);
        Debug.LogWarning("vet.x = " + vetw.x + "  vet.y" + vetw.y + " vet.z" + vetw.z);
        return vetw;
    }
}
