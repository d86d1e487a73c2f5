/*
 * String keys for localized texts, grouped under R.Lang so callers write R.Lang.NoWifiWarning
 * instead of literals.
 */
namespace R
{
    /// <summary>
    /// Localization keys of SoccerVR's texts.
    /// </summary>
    public static class Lang
    {
        /// <summary>
        /// Each value matches its constant's name exactly. As const fields, the values are copied
        /// into the code that uses them, so changing one means rebuilding that code.
        /// </summary>
        public const string NoLiveStartTime = "NoLiveStartTime";
        public const string NoCameraSlot = "NoCameraSlot";
        public const string NoVideoStream = "NoVideoStream";
        public const string NoPublicCameraSlot = "NoPublicCameraSlot";
        public const string NoVideoStreamForCameraSlot = "NoVideoStreamForCameraSlot";
        public const string VideoStreamUrlError = "VideoStreamUrlError";
        public const string VideoStreamResError = "VideoStreamResError";
        public const string VideoStreamCodeError = "VideoStreamCodeError";
        public const string VideoStreamContentError = "VideoStreamContentError";
        public const string NoContentVideoStream = "NoContentVideoStream";
        public const string GameNotStart = "GameNotStart";
        public const string DataError = "DataError";
        public const string UpdateAppError = "UpdateAppError";
        public const string NoWifiWarning = "NoWifiWarning";
        public const string Ignore = "Ignore";
        public const string Cancel = "Cancel";
        public const string Retry = "Retry";
        public const string Back = "Back";
        /// <summary>
        /// Keys are case-sensitive strings; a typo in a value is not caught at compile time, unlike
        /// a typo in a constant's name.
        /// </summary>
        public const string PlayerErrorTryAgain = "PlayerErrorTryAgain";
        public const string FormatError = "FormatError";
        public const string TimeOutError = "TimeOutError";
        public const string NoNetWorkError = "NoNetWorkError";
        public const string StreamLoadError = "StreamLoadError";
        public const string EndMatch = "EndMatch";
        /// <summary>
        /// All values are distinct, so no two constants map to the same text.
        /// </summary>
        public const string PullProviderError = "PullProviderError";
    }
}
