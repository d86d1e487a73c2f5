/*
 * Two ways of opening something: normal or modal.
 */
namespace RallaLia.UI
{
    public enum OpenMethod
    {
        OpenMethod_Normal,
        OpenMethod_Modal
    }
}
