namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// A cached provider that also holds user-defined items per user.
    /// </summary>
    public interface ISessionProviderBase
    {
        /// <summary>
        /// Clears the user-defined cache of the session's user.
        /// </summary>
        void ClearUserDefinedCache(ISession session);
    }
}
