using RallaLia.VR;

/// <summary>
/// Which pointer drives the UI, the gaze reticle or the controller's laser, and the pointers that
/// registered themselves.
/// </summary>
public class MivetixInputManager : Singleton<MivetixInputManager>
{
    public enum MivetixInputMode
    {
        Gaze,
        Laser,
    }

    public MivetixInputMode InputMode = MivetixInputMode.Gaze;
    public GazeLaser laser;
    public GazeReticle reticle;
    /// <summary>
    /// Laser length in metres when it hits nothing.
    /// </summary>
    public float LaserDistanceDefault = 2.8f;
}
