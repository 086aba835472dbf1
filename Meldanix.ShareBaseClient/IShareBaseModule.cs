using Meldanix.ShareBaseClient.ShareBaseClasses;

namespace Meldanix.ShareBaseClient
{
    /// <summary>
    /// This class defines the interface to all of the ShareBase SDK methods.
    /// </summary>
    public interface IShareBaseModule
    {
        /// <summary>
        /// Deletes the monitored share base folder.
        /// </summary>
        /// <param name="monitorID">Monitor NUM for which to delete.</param>
        void DeleteMonitoredShareBaseFolder(long monitorID);

        /// <summary>
        /// Configures the monitored share base folder.
        /// </summary>
        /// <param name="options">The options.</param>
        void ConfigMonitoredShareBaseFolder(ShareBaseFolderMonitoringOptions options);
  

        /// <summary>
        /// Gets the Monitored Folder By FolderID.
        /// </summary>
        /// <param name="folderID">The folder ID.</param>
        /// <returns>The monitored folder.</returns>
        ShareBaseMonitoredFolder GetMonitoredFolderByFolderID(long folderID);

    }
}
