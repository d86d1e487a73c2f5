/*
 * Plain data holder for the media being played: its playback URLs, pricing and format fields, and
 * its title, progress and quality properties.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RallaLia.Data
{
    public class MediaInfo
    {
        /// <summary>
        /// Created empty for each instance, so callers can add to it without a null check.
        /// </summary>
        public List<PlayModelApp> PathUrls = new List<PlayModelApp>();
        /// <summary>
        /// Static and shared by every instance: the list of quality codes.
        /// </summary>
        public static string[] MovieQualityAlls = { "ST", "SD", "HD", "SDA", "SDB" };
        public string renderType;
        public string dramaInfo;
        public string payModel;
        public int playCount;
        public int isChargeable;
        public string videoFormat;
        public string contentType;

        public string title { get; set; }
        public string sid { get; set; }
        public float progress { get; set; }
        public string movieMode { get; set; }
        public string movieFormat { get; set; }
        public string movieSource { get; set; }
        public string videoTag { get; set; }
        public string videoType { get; set; }
        public string movieQuality { get; set; }
    }
}
