namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// Object for profile information.
    /// </summary>
    public interface IShareBaseProfile
    {
        #region Properties

        /// <summary>
        /// Gets the profile ID.
        /// </summary>

        long ID { get; }

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the profile URL.
        /// </summary>
        string URL { get; }

        /// <summary>
        /// Gets the profile authentication token.
        /// </summary>
        string AuthToken { get; }

        /// <summary>
        /// Gets the profile default library ID.
        /// </summary>
        long DefaultLibraryID { get; }

        /// <summary>
        /// bool to check if the monitor and webhook has been upgraded to the newest version
        /// </summary>
        bool IsMonitorUpgraded { get; }

        /// <summary>
        /// Gets the WebhookURL.
        /// </summary>
        string WebhookURL { get; }


        #endregion Properties

    }
}
