namespace SoccerVR
{
    /// <summary>
    /// The slot left and the slot entered, sent with SceneFootball.Event_OnSlotSwitch.
    /// </summary>
    public class Event_OnSwitchArgs
    {
        public CameraSlot lst;
        public CameraSlot cur;
    }
}
