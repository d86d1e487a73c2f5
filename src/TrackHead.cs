using UnityEngine;
using RallaLia;

/// <summary>
/// Track the player's head movement usually used in UI
/// </summary>
public class TrackHead : MonoBehaviour {

    /// <summary>
    /// The Transform as a Parent Transform
    /// </summary>
    public Transform target;

    /// <summary>
    /// Whether is need to track rotation
    /// </summary>
    public bool trackRotation = true;

    /// <summary>
    /// Whether is need to track position,usually not need to track
    /// </summary>
    public bool trackPosition = false;

    void Update()
    {
        UpdateHead();
    }

    /// <summary>
    /// Updates the head.
    /// </summary>
    void UpdateHead()
    {
        // Only rotation is followed. trackPosition is never read here.
        if (trackRotation)
        {
            Quaternion headRot = VrInterface.GetHeadRotation();

            // Without a target the head rotation is applied locally. With a target it is composed
            // after the target's world rotation.
            if (target == null)
                transform.localRotation = headRot;
            else
                transform.rotation = target.rotation * headRot;
        }
    }
}
