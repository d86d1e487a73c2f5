using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Empty component; Start and Update do nothing when attached.
    /// </summary>
    public class StudioBehavior : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {


        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
