/*
 * Picks random spawn offsets for comments in front of the main camera: a horizontal direction
 * within generateDegree of the camera's heading, scaled by a random distance. Start must run
 * first, since it sets the half angle and creates the hidden helper transform used to read the
 * heading.
 */
using UnityEngine;

namespace RallaLia.Danmaku
{
    public class UILocationGenerator : MonoBehaviour
    {
        public float generateDegree = 90f;
        float halfDegree;

        Transform dummy;
        Transform viewer;

        void Start()
        {
            halfDegree = generateDegree * 0.5f;
            GameObject obj = new GameObject("Location Generator");
            obj.transform.SetParent(this.transform);
            obj.hideFlags = HideFlags.HideAndDontSave;
            dummy = obj.transform;
        }

        public Vector3 GetRandomLocation(float nearDistance, float farDistance)
        {
            return GetRandomLocationAlongDirection(GetRandomDirection(), nearDistance, farDistance);
        }

        public Vector3 GetRandomDirection()
        {
            // With the default of 90, yaw offsets fall between -45 and 45 degrees.
            float degree = Random.Range(-halfDegree, halfDegree);
            Quaternion qRotation = Quaternion.AngleAxis(degree, Vector3.up);
            Vector3 viewerRot = Camera.main.transform.rotation.eulerAngles;
            // Zeroing pitch keeps dummy.forward horizontal; roll does not move the forward axis.
            viewerRot.x = 0;
            dummy.rotation = Quaternion.Euler(viewerRot);
            return qRotation * dummy.forward;
        }

        public Vector3 GetRandomLocationAlongDirection(Vector3 direction, float nearDistance, float farDistance)
        {
            float distance = Random.Range(nearDistance, farDistance);
            return direction * distance;
        }

        public Vector3 GetViewerRotation()
        {
            if (viewer == null)
            {
                viewer = Camera.main.transform;
            }
            Vector3 eulerAngles = viewer.rotation.eulerAngles;
            // Returns only the yaw, so spawned items turn with the viewer but stay level.
            eulerAngles.x = eulerAngles.z = 0;
            return eulerAngles;
        }
    }
}
