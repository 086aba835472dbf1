using System;

namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// This class is used to save off important data on a monitored ShareBase folder. 
    /// </summary>
    public sealed class ShareBaseMonitoredFolderDescriptor
    {
        /// <summary>
        /// Gets or sets the monitor ID.
        /// </summary>
        /// <value>
        /// The monitor ID.
        /// </value>
        public long MonitorId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the folder ID.
        /// </summary>
        /// <value>
        /// The folder ID.
        /// </value>
        public long FolderId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        public string Url
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the auth token.
        /// </summary>
        /// <value>
        /// The auth token.
        /// </value>
        public string AuthToken
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the profile id.
        /// </summary>
        /// <value>
        /// The profile id.
        /// </value>
        public long ProfileId
        {
            get; set;
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseMonitoredFolderDescriptor"/> class.
        /// </summary>
        /// <param name="monitorId">Monitor ID of the ShareBase monitor we are going to monitor.</param>
        /// <param name="folderId">Folder ID of the ShareBase Folder</param>
        /// <param name="url">URL of ShareBase Server</param>
        /// <param name="authToken">AuthToken for connecting to server</param>
        /// <param name="profileId">The profile id.</param>
        public ShareBaseMonitoredFolderDescriptor(long monitorId, long folderId, string url, string authToken, long profileId)
        {
            // Values are stored as given, with no validation, so a null url or token is accepted
            // here.
            MonitorId = monitorId;
            FolderId = folderId;
            Url = url;
            AuthToken = authToken;
            ProfileId = profileId;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override String ToString()
        {
            // AuthToken and ProfileId are left out of the text, so logging this descriptor does
            // not expose the token.
            return String.Format("description(id:{0}, url:{1}, folderID:{2})", MonitorId, Url, FolderId);
        }
    }
}
