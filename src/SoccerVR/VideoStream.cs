/*
 * Plain data classes that describe a video stream: its live and replay URLs, resolution, sub-video
 * regions and time code layout.
 */
using System;
using SoccerVR.LitJson;

namespace SoccerVR
{
    
    public class VideoTimeCode
    {
        public enum TimeCodeType
        {
            OneRow = 0,
            Grid = 1,
            MetaTag = 2
        }

        public TimeCodeType Type;
        
        public int[] Rect;
    }
    
    public class VideoStream
    {
        public int ID;
        public string Name;
        public string LiveURL;
        public string LiveURL2;
        public string ReplayURL;
        public string ReplayURL2;
        /// <summary>
        /// Holds the four values 0, 0, 1920, 1920 unless the data supplies others.
        /// </summary>
        public int[] Resolution = new[] { 0, 0, 1920, 1920 };
        public VideoListItem[] Videos;
        public VideoTimeCode TimeCode;
        public enum StreamType
        {
            Public = 0,
            VIP = 1
        }
    }

    public class VideoListItem
    {
        public int[] Rect;
        public string Type;
    }

}
