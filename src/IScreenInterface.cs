/// <summary>
/// A movie screen as MovieScreenMgr drives it: shown, hidden, bound to the player's texture.
/// </summary>
public interface IScreenInterface
{
    void ResetMesh();

    void SetNone();

    void ActivateSelf();

    void SetVRMode(bool flag);

    void BindMediaPlayer(CinemaPlayer moviePlayer);

    void End();

    void MovieEnd();
}
