// Stand-in for Google VR: the controller state that a controller provider fills.
namespace Gvr.Internal
{
    internal class ControllerState
    {
    }
}
