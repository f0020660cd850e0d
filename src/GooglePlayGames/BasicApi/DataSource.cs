namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// ReadCacheOrNetwork is 0, so an unset DataSource reads the cache first. The values mirror
    /// native constants and must not be renumbered.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Always forces a full refresh of the score data.
        /// </summary>
        ReadNetworkOnly = 1, // NSDataSourceType.NSDST_NETWORK_ONLY

        /// <summary>
        /// First checks the cache for the data, and if there is
        /// local data available, returns it, but also makes an async call to
        /// update the cache. If no local copy is available, a network request
        /// is made, with the result being cached automatically.
        /// </summary>
        ReadCacheOrNetwork = 0, // NSDataSourceType.NSDST_CACHE_OR_NETWORK
    }
}
