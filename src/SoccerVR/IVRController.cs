/*
 * Input contract for VR: a back-button event, touch position and state, gaze auto-click, head
 * control, the event camera and the click button's down, held and up states.
 */
using System;
using UnityEngine;

namespace SoccerVR
{
    public interface IVRController
    {
        event Action OnBackButton;

        void OnClickBack();

        bool ClickOnce();

        bool IsTouching { get; }

        Vector2 TouchPos { get; }

        bool AutoGazeClick { get; }

        Camera EventCamera { get; }

        bool IsHeadControll { get; }

        bool ClickBtnDown { get; }

        bool ClickBtn { get; }

        bool ClickBtnUp { get; }
    }
}
