// Stand-in for the "UI Controller" package: the base of its demo controllers.
namespace UIControllerDemo
{
    public class UIControllerExample : UIController
    {
    }
}
