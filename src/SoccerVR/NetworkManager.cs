/*
 * Polls reachability every frame and dispatches the new value through Events whenever it differs
 * from the last value seen.
 */
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Sends "on_status_changed" with the new reachability when the network changes.
    /// </summary>
    public class NetworkManager : VRSingleton<NetworkManager>
    {
        public MsgDispather<NetworkReachability> Events = new MsgDispather<NetworkReachability>("NetworkManager");

        private NetworkReachability status;

        public override void OnInitialize()
        {
            // Seeds the last value so that the starting state is not reported as a change.
            status = Application.internetReachability;
        }

        void Update()
        {
            if (status != Application.internetReachability)
            {
                status = Application.internetReachability;
                Events.DispathMsg("on_status_changed", status);
            }
        }
    }
}
