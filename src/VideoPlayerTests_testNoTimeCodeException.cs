/*
 * A component with empty Start and Update; it performs no test steps.
 */
using UnityEngine;
using VideoPlayer;

public class VideoPlayerTests_testNoTimeCodeException : MonoBehaviour
{


    void Start()
    {
    }

    void Update()
    {
    }
}
