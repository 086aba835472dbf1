namespace Meldanix.Disconnected.Core.Sync
{
    using System;

    /// <summary>
    /// Provides data for the SynchronizationProgressChanged event.
    /// </summary>
    public class SyncProgressChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Only this assembly creates instances; subscribers just read the values.
        /// </summary>
        internal SyncProgressChangedEventArgs()
        {
        }

        /// <summary>
        /// Gets the synchronization stage for which progress is being reported.
        /// </summary>
        public SyncStage SyncStage
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a human readable description of the item currently being processed.
        /// </summary>
        public string Item
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets a value from 0 to 100, representing a percentage of the progress of the current stage of sync.
        /// </summary>
        public double? Progress
        {
            // Nullable, so a report may carry no percentage at all.
            get;
            internal set;
        }
    }
}
