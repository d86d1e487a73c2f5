/*
 * A request sent with Send that holds its success and failure callbacks.
 */
namespace SoccerVR
{
    public interface IDataProvider
    {
        System.Action SucceedHandler { get; set; }

        System.Action FailedHandler { get; set; }

        void Send();
    }
}
