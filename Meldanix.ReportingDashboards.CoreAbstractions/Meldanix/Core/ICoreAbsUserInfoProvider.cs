namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface for to call into the Meldanix.Core.UserInfoProvider class.
    /// </summary>
    public interface ICoreAbsUserInfoProvider
    {
        /// <summary>
        /// Gets an <see cref="ICoreAbsUserInfo"/> object given a user ID.
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="id">The user id.</param>
        /// <returns>The user that matches the given ID.</returns>
        ICoreAbsUserInfo FromID(ISession session, long id);
    }
}
