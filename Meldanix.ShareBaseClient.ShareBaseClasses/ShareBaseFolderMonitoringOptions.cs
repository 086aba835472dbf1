namespace Meldanix.ShareBaseClient.ShareBaseClasses
{
    /// <summary>
    /// This class contains all of the necessary auxiliary folder monitoring configuration information.
    /// </summary>
    public class ShareBaseFolderMonitoringOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether files should be deleted after import is successful.
        /// </summary>
        /// <value>
        ///   <c>true</c> if files should be deleted after import; otherwise, <c>false</c>.
        /// </value>
        public bool DeleteAfterImport { get; set; }

        /// <summary>
        /// Gets or sets the profile ID.
        /// </summary>
        /// <value>
        /// The profile ID.
        /// </value>
        public long ProfileID { get; set; }

        /// <summary>
        /// Gets or sets the folder ID.
        /// </summary>
        /// <value>
        /// The folder ID.
        /// </value>
        public long FolderID { get; set; }

        /// <summary>
        /// Gets or sets the indexing information.
        /// </summary>
        /// <value>
        /// The indexing information.
        /// </value>
        public ShareBaseIndexingInformation IndexingInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseFolderMonitoringOptions"/> class.
        /// </summary>
        public ShareBaseFolderMonitoringOptions()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareBaseFolderMonitoringOptions"/> class.
        /// </summary>
        /// <param name="deleteOnImport">if set to <c>true</c> files will be deleted after a successful archival into OnBase.</param>
        /// <param name="indexingInfo">The indexing information.</param>
        public ShareBaseFolderMonitoringOptions(bool deleteOnImport, ShareBaseIndexingInformation indexingInfo)
        {
            // ProfileID and FolderID are not set by this constructor and keep the value 0 until
            // assigned.
            this.DeleteAfterImport = deleteOnImport;
            this.IndexingInformation = indexingInfo;
        }
    }
}
