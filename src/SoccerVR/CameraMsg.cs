namespace SoccerVR
{
	/// <summary>
	/// Camera slot of a match; the background type is read from its name.
	/// </summary>
	public class CameraSlot
	{
		public VisualBackgroundType VisualBackgroundType;
		public string Name;
		public int VideoStreamID = 0;
	}
}
