namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// Gets per-user settings for a filter bar item.
    /// </summary>
    public interface IFilterBarItemUserSettingsProvider
    {
        /// <summary>
        /// Settings are keyed by session, so each user sees their own.
        /// </summary>
        IFilterBarItemUserSettings GetFilterBarItemUserSettings(ISession session, long filterBarItemId);
        /// <summary>
        /// Clears the user cache entries for this provider, forcing it to reload.
        /// </summary>
        /// <param name="session">The session for which to clear the cache</param>
        void ClearUserCache(ISession session);
    }
}
