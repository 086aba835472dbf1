using System;
using System.IO;

namespace Meldanix.Disconnected.Core.DataContexts
{
    /// <summary>
    /// Holds the data context a synchronization runs on, opened on a copy of the user's local
    /// database (Name.sync.sdf beside Name.sdf). When it is disposed the context goes; the caller
    /// that made the copy (CanDoFileOperations) then puts the copy in place of the main database
    /// if the sync was committed (RestoreSyncCopyToMainCopy), and deletes the copy.
    /// </summary>
    internal sealed class SyncDataContextContext : IDisposable
    {
        /// <summary>
        /// Guards the sync copy: making it, restoring it and deleting it.
        /// </summary>
        internal static readonly object SyncLock = new object();

        private readonly IDisposable _context;
        private readonly string _mainSdfPath;
        private readonly string _syncSdfPath;
        private readonly bool _createBackupForSync;
        private bool _isDisposed;

        public SyncDataContextContext(IDisposable context, string mainSdfPath, string syncSdfPath, bool createBackupForSync)
        {
            _context = context;
            _mainSdfPath = mainSdfPath;
            _syncSdfPath = syncSdfPath;
            _createBackupForSync = createBackupForSync;
        }

        /// <summary>
        /// True for the caller that made the sync copy; only it restores and deletes the copy.
        /// </summary>
        public bool CanDoFileOperations { get; set; }

        /// <summary>
        /// Set when the sync commits, cleared when it rolls back.
        /// </summary>
        public bool RestoreSyncCopyToMainCopy { get; set; }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _context.Dispose();

            if (_createBackupForSync && CanDoFileOperations)
            {
                lock (SyncLock)
                {
                    if (RestoreSyncCopyToMainCopy)
                    {
                        File.Copy(_syncSdfPath, _mainSdfPath, true);
                    }
                    File.Delete(_syncSdfPath);
                }
            }
        }
    }
}
