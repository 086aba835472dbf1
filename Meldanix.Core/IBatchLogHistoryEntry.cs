using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Record in the batch log history.
    /// </summary>
    public interface IBatchLogHistoryEntry
    {
        /// <summary>
        /// Date the log entry was made.
        /// </summary>
        DateTime LogDate { get; }
        /// <summary>
        /// Batch number associated with the log entry.
        /// </summary>
        long BatchNum { get; }
        /// <summary>
        /// Display name of the batch associated with this log entry.
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// Log message.
        /// </summary>
        string Message { get; }
    }
}
