using System;

namespace Meldanix.Disconnected.Core.Sync
{
    /// <summary>
    /// Contains information about the progress of a sync file transfer.
    /// </summary>
    [Serializable]
    public sealed class SyncFileTransferProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the SyncFileTransferProgressEventArgs class.
        /// </summary>
        /// <param name="fileId">The ID of the file being transferred.</param>
        /// <param name="totalBytesTransferred">The total number of bytes that have been transferred.</param>
        /// <param name="transferRate">The current transfer rate, in bytes per second.</param>
        /// <param name="totalByteLength">The total length, in bytes, of the file being transferred.</param>
        public SyncFileTransferProgressEventArgs(string fileId, long totalBytesTransferred, double transferRate, long totalByteLength)
        {
            // Values are stored as given. Nothing checks that TotalBytesTransferred stays within
            // TotalByteLength or that the rate is positive, and nothing changes them after
            // construction.
            FileId = fileId;
            TotalBytesTransferred = totalBytesTransferred;
            TransferRate = transferRate;
            TotalByteLength = totalByteLength;
        }

        /// <summary>
        /// Gets the ID of the file being transferred.
        /// </summary>
        public string FileId { get; private set; }

        /// <summary>
        /// Gets the total number of bytes that have been transferred.
        /// </summary>
        public long TotalBytesTransferred { get; private set; }

        /// <summary>
        /// Gets the current transfer rate, in bytes per second.
        /// </summary>
        public double TransferRate { get; private set; }

        /// <summary>
        /// Gets the total length, in bytes, of the file being transferred.
        /// </summary>
        public long TotalByteLength { get; private set; }
    }
}
