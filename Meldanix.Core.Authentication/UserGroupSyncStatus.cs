namespace Meldanix.Core.Authentication
{
    /// <summary>
    /// An enum representing the status of a login's syncing of user group in the login process.
    /// </summary>
    public enum UserGroupSyncStatus : long
    {
        /// <summary>
        /// Occurs when a user does not log in with the external solution. A user group sync is skipped.
        /// </summary>
        Unattempted,

        /// <summary>
        /// Occurs when a user group's role was mapped correctly upon login.
        /// </summary>
        Success,

        /// <summary>
        /// Occurs when a user group's role was not mapped correctly upon login.
        /// </summary>
        Failed
    }
}
