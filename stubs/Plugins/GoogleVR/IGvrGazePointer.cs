// Stand-in for Google VR: the gaze pointer contract; this project's fork of it is RallaLia.IGazePointer.
public interface IGvrGazePointer : RallaLia.IGazePointer
{
}
