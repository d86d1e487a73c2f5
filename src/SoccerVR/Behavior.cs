/*
 * Turns a behavior string into a command object that switches the current scene's football camera
 * slot. CreateWithString picks the subclass from the leading type name, and the caller then runs
 * Eval on the result.
 */
using System;
using UnityEngine;

namespace SoccerVR
{
    public abstract class Behavior
    {
        public string behaviorData = null;
        public object extraData = null;
        public abstract void Eval();

        /// <summary>
        /// Returns null for an unknown type name, after showing the localized data-error dialog.
        /// </summary>
        public static Behavior CreateWithString(string behavior)
        {
            Behavior b = null;

            string bTypeStr = behavior;
            if (behavior.Contains("://"))
            {
                string[] behaviorData = behavior.Split(':');
                bTypeStr = behaviorData[0];
            }

            // Both sides are lower-cased, so matching ignores case: "spidercam" and "SPIDERCAM"
            // both pick the Spidercam behavior.
            if (bTypeStr.ToLower().Equals("Live".ToLower()))
            {
                b = new GoToLiveBehavior();
            }
            else if (bTypeStr.ToLower().Equals("Replay".ToLower()))
            {
                b = new GoToReplayBehavior();
            }
            else if (bTypeStr.ToLower().Equals("Spidercam".ToLower()))
            {
                b = new GoToSpidercamBehavior();
            }
            else if (bTypeStr.ToLower().Equals("ArmRight".ToLower()))
            {
                b = new GoToArmRightCamBehavior();
            }
            else if (bTypeStr.ToLower().Equals("ArmLeft".ToLower()))
            {
                b = new GoToArmLeftBehavior();
            }
            else if (bTypeStr.ToLower().Equals("AlternativeLeft".ToLower()))
            {
                b = new GoToAlternativeLeftBehavior();
            }
            else if (bTypeStr.ToLower().Equals("AlternativeRight".ToLower()))
            {
                b = new GoToAlternativeRightBehavior();
            }
            else if (bTypeStr.ToLower().Equals("Studio".ToLower()))
            {
                b = new GoToStudioBehavior();
            }
            else if (bTypeStr.ToLower().Equals("SlideCamera".ToLower()))
            {
                b = new GoToSlideCameraBehavior();
            }
            else if (bTypeStr.ToLower().Equals("Public".ToLower()))
            {
                b = new GoToPublicBehavior();
            }
            else
            {
                var o=VRSingleton<GlobalUIManager>.Instance;
                o.Show(Localization.Get(R.Lang.DataError), null, null, string.Empty, string.Empty, GlobalUIIcon.Error);
            }

            // Keeps the full original string, including anything after "://", not just the type
            // name.
            if (b != null) b.behaviorData = behavior;
            return b;
        }
    }
}
