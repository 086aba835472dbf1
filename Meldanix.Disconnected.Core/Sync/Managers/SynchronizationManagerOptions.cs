using System;
using System.Collections.Generic;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    /// <summary>
    /// Options available for the Synchronization Manager
    /// </summary>
    public class SynchronizationManagerOptions : IDisposable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationManagerOptions"/> class with
        /// default values for <see cref="SynchronizationManagerOptions.UploadOnly"/> and 
        /// <see cref="SynchronizationManagerOptions.GetAdditionalSyncItems"/>.
        /// </summary>
        public SynchronizationManagerOptions()
        {
            UploadOnly = false;
            // By default the delegate returns null, not an empty sequence, so callers receive null
            // unless it is replaced.
            GetAdditionalSyncItems = () => { return null; };
        }

        private bool _isDisposed = false;

        /// <summary>
        /// Never null: the setter swaps a null value for a NullSyncLogger.
        /// </summary>
        private ISyncLogger logger = new NullSyncLogger();

        /// <summary>
        /// The logger to use to log messages within the Synchronization Manager.  Defaults to
        /// a <see cref="NullSyncLogger"/> if not specified.
        /// </summary>
        public ISyncLogger Logger {
            get
            {
                return logger;
            }
            set
            {
                if (value is null)
                {
                    logger = new NullSyncLogger();
                } else
                {
                    logger = value;
                }

            }
        }

        /// <summary>
        /// Whether or not to automatically accept deletes to documents that were deleted on the server.
        /// </summary>
        /// <remarks>
        /// This will override the <see cref="Optimizations.AutoAcceptDeletedDocuments"/> optimization in the <see cref="BriefcaseConfiguration"/>.
        /// </remarks>
        public bool AutoAcceptDeletedDocuments { get; set; }

        /// <summary>
        /// Whether or not to automatically accept any updated item conflicts found during the reconcile phase of a sync.
        /// </summary>
        /// <remarks>
        /// Any updated items that are found on both the server and the client will be auto-resolved in favor of the client's changes.
        /// Items that were deleted on one side and updated on the other will still result in conflicts that require manual resolution.
        /// This option will override the <see cref="Optimizations.AutoAcceptAllUpdatedItems"/> optimization in the <see cref="BriefcaseConfiguration"/>.
        /// </remarks>
        public bool AutoAcceptAllUpdatedItems { get; set; }

        public Func<IEnumerable<IncrementSyncItem>> GetAdditionalSyncItems { get; set; }

        /// <summary>
        /// Internal, so code outside this assembly cannot set it.
        /// </summary>
        internal bool IgnoreLicenseCheck { get; set; }

        public bool UploadOnly { get; set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                // Disposing these options also disposes the logger, including one supplied by the
                // caller.
                if (disposing && logger != null)
                {
                    logger.Dispose();
                }
                // The flag makes repeated Dispose calls no-ops.
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Follows the standard dispose pattern, so a derived type that adds a finalizer still
            // skips it after Dispose.
            GC.SuppressFinalize(this);
        }

    }

}
