/*
 * Base for the sync managers: it reports progress through two events and writes to a logger that
 * can be swapped, and it disposes that logger when it is disposed itself. Subclasses call the
 * OnProcessingItem overloads and OnFileTransferProgressChanged. Each of these raises its event
 * only when a handler is attached. The one- and two-argument overloads also log the item. Dispose
 * disposes whatever logger is held at that moment, including one supplied through WithLogger.
 */
using System;
using System.Net.Sockets;

namespace Meldanix.Disconnected.Core.Sync.Managers
{
    #region base classes

    internal abstract class BaseSyncManager : IDisposable
    {
        #region Properties
        // set a 80 kb buffer.
        protected const int BUFFER_SIZE = 81920;
        #endregion

        #region Methods
        /// <summary>
        /// Fires the processing item event.
        /// </summary>
        /// <param name="item">Item name being processed.</param>
        protected void OnProcessingItem(string item)
        {
            // Logging happens before the handler check, so the item reaches the log even when
            // nobody subscribes.
            _logger.Write("Processing item '{0}'", item);
            if (ProcessingItem != null)
            {
                // Index and length are both 1, so a handler that computes Index / Length * 100
                // reads 1 / 1 * 100 = 100.
                ProcessingItem(this, new SyncProgressEventArgs(item, 1, 1, null));
            }
        }
        protected void OnProcessingItem(string item, object state)
        {
            _logger.Write("Processing item '{0}'", item);
            if (ProcessingItem != null)
            {
                ProcessingItem(this, new SyncProgressEventArgs(item, 1, 1, state));
            }
        }

        /// <summary>
        /// Fires the processing item event.
        /// </summary>
        /// <param name="item">Item name being processed.</param>
        /// <param name="index">Index of the item.</param>
        /// <param name="length">Length of the items being processed.</param>
        /// <param name="state">State passed into the SyncProgress</param>
        protected void OnProcessingItem(string item, long index, long length, object state)
        {
            // Unlike the shorter overloads, this one writes nothing to the logger and passes index
            // and length through unchanged.
            if (ProcessingItem != null)
            {
                ProcessingItem(
                    this,
                    new SyncProgressEventArgs(item, index, length, state));
            }
        }

        protected void OnFileTransferProgressChanged(string fileId, long totalBytesTransferred, double transferRate, long totalByteLength)
        {
            // An event with no subscribers is null, so raising it without this check would throw a
            // NullReferenceException.
            if(FileTransferProgressChanged != null)
            {
                SyncFileTransferProgressEventArgs e = new SyncFileTransferProgressEventArgs(fileId, totalBytesTransferred, transferRate, totalByteLength);
                FileTransferProgressChanged(this, e);
            }
        }

        public event EventHandler<SyncProgressEventArgs> ProcessingItem;
        public event EventHandler<SyncFileTransferProgressEventArgs> FileTransferProgressChanged;

        /// <summary>
        /// Replaces the default logger. If null is passed, the logging overloads of
        /// OnProcessingItem would throw, while Dispose skips the null.
        /// </summary>
        public void WithLogger(ISyncLogger logger)
        {
            _logger = logger;
        }
        #endregion

        #region Fields
        /// <summary>
        /// The null logger is the default, so logging calls work even when WithLogger is never
        /// called.
        /// </summary>
        protected ISyncLogger _logger = new NullSyncLogger();
        #endregion
        #region IDisposable Members

        private bool _isDisposed = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call a no-op, so the logger is disposed at most
            // once.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    if (_logger != null)
                    {
                        _logger.Dispose();
                    }
                }
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector that no finalizer needs to run for this object once it
            // has been disposed.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
    #endregion
}
