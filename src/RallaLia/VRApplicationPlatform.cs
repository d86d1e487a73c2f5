using UnityEngine;
using System.Timers;
using RallaLia.UI;

namespace RallaLia
{
    /// <summary>
    /// Attached by VRApplication.Awake and currently has no behaviour.
    /// </summary>
    public class VRApplicationPlatform : MonoBehaviour {

        void Awake()
        {
           
        }

        // Update is called once per frame
        public void Update()
        {

        }
    }
}
