using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage
{
    /// <summary>
    /// Handles creation of new and download of old ReplicatedControl files.
    /// </summary>
    /// <remarks>
    /// This interface came about as a way to remove dependency on Meldanix.PlatterManagement.FileAccess.ReplicatedStorageDevice,
    /// so that there's no chance of the old code being used instead of our new code.  There is some duplication, but follow-on
    /// work is intended to clean it up and remove the old classes.
    /// </remarks>
    internal interface IPMReplicatedStorageDevice
    {
        /// <summary>
        /// downloads the file to the cache if it is not already cached (typically _Data/$Resource)
        /// </summary>
        /// <param name="context">my context</param>
        /// <param name="fileAccessImpl">file access implementation</param>
        /// <param name="url">url to the file</param>
        /// <returns>the fully qualified path and file name of the downloaded file</returns>
        string DownloadFileToCache (IPMSessionContext context, IFileAccessImpl fileAccessImpl, Url url);

        /// <summary>
        /// Checks to see whether the file has replication data
        /// </summary>
        /// <param name="fileAccessImpl">File access</param>
        /// <param name="fileID">Unique ID</param>
        /// <returns>true if exists, false otherwise</returns>
        bool Exists(IPMSessionContext context, IFileAccessImpl fileAccessImpl, DGPhysicalFileID fileID);

        /// <summary>
        /// Determines if the platter is in a storage resource that defines the Source Location for Replication
        /// </summary>
        /// <returns>True if the source platter (originator for the capture system), or False if any other platter.</returns>
        bool IsSourcePlatter(PhysicalPlatter platter);

        /// <summary>
        /// Queues the file for replication if it isn't already queued
        /// </summary>
        /// <param name="context">session context</param>
        /// <param name="fileAccessImpl">file access implementation that contains the cachable I/O necessary</param>
        /// <param name="fileID">physical wrapper of the files unique ID in the system</param>
        /// <param name="sourceFullPath">source platter relative full path to file.</param>
        /// <param name="fileSize">file size in bytes</param>
        /// <returns>True if the file is queued (newly added), or False if the file is not queued because it already exists in the queue.</returns>
        bool QueueForReplication(IPMSessionContext context, IFileAccessImpl fileAccessImpl, DGPhysicalFileID fileID,
            string sourceFullPath, long fileSize);

        /// <summary>
        /// Attempts to queue the sourcePlatter file for replication if it isn't already queued, if not found, will first try to
        /// look for an online, queued file with the same item number yet different file location and queue it instead.
        /// </summary>
        /// <param name="context">session context</param>
        /// <param name="fileAccessImpl">file access implementation that contains the cachable I/O necessary</param>
        /// <param name="platter">platter to verify for source location</param>
        /// <param name="idpFilepath">IDP file containing the file metadata</param>
        /// <param name="sourceFullPath">source platter relative full path to file.</param>
        /// <param name="fileSize">file size in bytes</param>
        void TestAndQueueForReplication(IPMSessionContext context, IFileAccessImpl fileAccessImpl, PhysicalPlatter platter, 
		    string idpFilepath, string sourceFullPath, long fileSize);
    }

}
