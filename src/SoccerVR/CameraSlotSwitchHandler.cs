namespace SoccerVR
{
    /// <summary>
    /// A football scene widget told of each camera slot switch: the slot left and the slot entered.
    /// </summary>
    public abstract class CameraSlotSwitchHandler : ISceneWidget<SceneFootball>
    {
        public override void OnAttach()
        {
            CurScene.Events.AddListener(SceneFootball.Event_OnSlotSwitch, OnSlotSwitch);
        }

        public override void OnDetach()
        {
            CurScene.Events.RemoveListner(SceneFootball.Event_OnSlotSwitch, OnSlotSwitch);
        }

        void OnSlotSwitch(object obj)
        {
            Event_OnSwitchArgs args = (Event_OnSwitchArgs)obj;
            HandleCameraSlot(args.lst, args.cur);
        }

        protected abstract void HandleCameraSlot(CameraSlot lst, CameraSlot cur);
    }
}
