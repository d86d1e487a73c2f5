using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Empty component; Start and Update do nothing when attached.
    /// </summary>
    public class AlternativeRightBehavior : MonoBehaviour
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
