/*
 * Holds a demo's title, multiline description and media player.
 */
using UnityEngine;

namespace RenderHeads.Media.AVProVideo.Demos
{
	public class DemoInfo : MonoBehaviour
	{
		public string _title;
		[Multiline]
		public string _description;

		public MediaPlayer _media;
	}
}
