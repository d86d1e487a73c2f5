/*
 * Message identifiers kept as an enum, with one entry given an explicit value.
 */
namespace SoccerVR
{
    public enum MessageDef
    {
        ShowControlPannel = 0x30000,
    }
}
