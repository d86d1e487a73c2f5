namespace SoccerVR
{
	/// <summary>
	/// Camera entry with the background type kept as a string.
	/// </summary>
	public class CameraMsg
	{
		public string VisualBackgroundType;
		public string Name;
		public int VideoStreamID = 0;
	}
}
