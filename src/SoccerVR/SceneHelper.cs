using System.Collections;
using UnityEngine;

namespace SoccerVR
{
    /// <summary>
    /// Waits a scene's loading needs: a network, and the user's leave to use carrier data.
    /// Back in a dialog goes back as the back button does.
    /// </summary>
    public static class SceneHelper
    {
        public static IEnumerator RequireNetwork()
        {
            while (Application.internetReachability == NetworkReachability.NotReachable)
            {
                bool retry = false;
                VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.NoNetWorkError), () => retry = true, Back, Localization.Get(R.Lang.Retry), Localization.Get(R.Lang.Back), GlobalUIIcon.NoNetwrok);
                yield return new WaitUntil(() => retry);
            }
        }

        public static IEnumerator RequireNetwrokAndAskForCarrierData()
        {
            yield return RequireNetwork();
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                bool ignore = false;
                VRSingleton<GlobalUIManager>.Instance.Show(Localization.Get(R.Lang.NoWifiWarning), () => ignore = true, Back, Localization.Get(R.Lang.Ignore), Localization.Get(R.Lang.Cancel), GlobalUIIcon.NoNetwrok);
                yield return new WaitUntil(() => ignore);
            }
        }

        static void Back()
        {
            if (VRManager.Controller != null)
                VRManager.Controller.OnClickBack();
        }
    }
}
