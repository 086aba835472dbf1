namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// Object for profile information.
    /// </summary>
    public class ShareBaseProfile : IShareBaseProfile
    {
        #region Properties

        /// <summary>
        /// Gets the profile ID.
        /// </summary>
        public long ID
        {
            // The interface exposes only getters; setters exist on this class for filling it in.
            get; set;
        }

        /// <summary>
        /// Gets the profile name.
        /// </summary>
        public string Name
        {
            get; set;
        }

        /// <summary>
        /// Gets the profile URL.
        /// </summary>
        public string URL
        {
            get; set;
        }

        /// <summary>
        /// Gets the profile authentication token.
        /// </summary>
        public string AuthToken
        {
            // Held as plain text; ToString is not overridden, so nothing here masks the token.
            get; set;
        }
        /// <summary>
        /// Gets the default library id.
        /// </summary>
        public long DefaultLibraryID
        {
            get; set;
        }

        /// <summary>
        ///  True if the monitor has been upgraded to the newest version. False otherwise.
        /// </summary>
        public bool IsMonitorUpgraded
        {
            get; set;
        }

        /// <summary>
        /// Gets the WebhookURL.
        /// </summary>
        public string WebhookURL
        {
            get; set;
        }

        #endregion Properties
    }
}
