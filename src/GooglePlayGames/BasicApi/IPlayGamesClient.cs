namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Source of data requests.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Get data from cache, falling back to network if not available
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Get data from network only.
        /// </summary>
        ReadNetworkOnly,
    }

    /// <summary>
    /// Values start at 1, so a zero-initialized field of these enums matches no named member.
    /// </summary>
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }
}
