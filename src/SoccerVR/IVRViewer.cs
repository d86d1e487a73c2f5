/*
 * Headset view contract: the head transform, the left and right eye cameras, the eye texture size,
 * and launcher, quit and recent actions.
 */
using UnityEngine;

namespace SoccerVR
{
    public interface IVRViewer
    {
        void BackToLauncher();

        void ForceQuit();

        void Destroy();

        int EyeTextureWidth { get; }

        int EyeTextureHeight { get; }

        Transform Head { get; }

        Camera Left { get; }

        Camera Right { get; }

        void Recent();
    }
}
