namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Unknown is -1 in these enums, and the other values mirror the native constants.
    /// </summary>
    public enum VideoCaptureMode
    {
        Unknown = -1, //VIDEO_CAPTURE_UNKNOWN
        File = 0,     //VIDEO_CAPTURE_FILE
        Stream = 1    //VIDEO_CAPTURE_STREAM
    }

    /// <summary>
    /// There is no member for 0.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        Unknown = -1, //VIDEO_CAPTURE_OVERLAY_UNKNOWN
        Shown = 1,    //VIDEO_CAPTURE_OVERLAY_SHOWN
        Started = 2,  //VIDEO_CAPTURE_OVERLAY_STARTED
        Stopped = 3,  //VIDEO_CAPTURE_OVERLAY_STOPPED
        Dismissed = 4 //VIDEO_CAPTURE_OVERLAY_DISMISSED
    }

    public enum VideoQualityLevel
    {
        Unknown = -1, //VIDEO_QUALITY_UNKNOWN
        SD = 0,       //VIDEO_QUALITY_SD
        HD = 1,       //VIDEO_QUALITY_HD
        XHD = 2,      //VIDEO_QUALITY_XHD
        FullHD = 3    //VIDEO_QUALITY_FULLHD
    }

    public enum LeaderboardCollection
    {
        Public = 1, // COLLECTION_PUBLIC
        Social = 2, // COLLECTION_SOCIAL
    };

    /// <summary>
    /// These are the Android Gravity constants. Values can be OR-ed, so TOP | CENTER_HORIZONTAL
    /// gives 49.
    /// </summary>
    public enum Gravity
    {
        CENTER_HORIZONTAL = 1,
        LEFT = 3,
        RIGHT = 5,
        TOP = 48,  // Push object to the top of its container, not changing its size.
        BOTTOM = 80  // Push object to the bottom of its container, not changing its size.
    };

    /// <summary>
    /// These start at 1 like the native constants, so 0 is not a valid span.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        Daily = 1, // TIME_SPAN_DAILY
        Weekly = 2, // TIME_SPAN_WEEKLY
        AllTime = 3, // TIME_SPAN_ALL_TIME
    };

    /**
     * Where on the leaderboard should the view start.  Used for loading scores around the player's
     * score or from the beginning of the leaderboard.
     */
    public enum LeaderboardStart
    {
        TopScores = 1, // START_TOP_SCORES
        PlayerCentered = 2, // START_PLAYER_CENTERED
    };
}
