/*
 * Abstract mapping from x, y, z to a position; PointInPoly chooses the subclass.
 */
using UnityEngine;

using RallaLia;

public abstract class FindPos
{
    public abstract Vector3 FindPosInScreen(float x, float y, float z);



}
