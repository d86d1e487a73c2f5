// Stand-in for Google VR: a position and orientation in space.
using UnityEngine;

public class Pose3D
{
    public Quaternion Orientation { get; protected set; }

    public Pose3D()
    {
        Orientation = Quaternion.identity;
    }

    public Pose3D(Vector3 position, Quaternion orientation)
    {
        Orientation = orientation;
    }
}
