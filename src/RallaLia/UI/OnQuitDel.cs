/*
 * Declares OnQuitDel, a delegate that takes no arguments and returns nothing.
 */
namespace RallaLia.UI
{
    public delegate void OnQuitDel();
}
