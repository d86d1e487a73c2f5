/*
 * Declares VRLogFile as an empty class with no members or behaviour.
 */
namespace SoccerVR
{
	public class VRLogFile
	{
	}
}
