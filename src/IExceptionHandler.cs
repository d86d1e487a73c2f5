/// <summary>
/// Receiver of playback errors; MovieException passes every change of its error state to the
/// handlers registered in exceptionHandlers.
/// </summary>
public interface IExceptionHandler
{
    bool exceptionMode { get; set; }

    void Init();

    void End();

    void SetExceptionMode(ErrorInfo error);
}
