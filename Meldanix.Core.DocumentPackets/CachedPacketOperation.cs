using System;
using System.Threading;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Wrapper object for a document packet operation.
    /// This object is cached in the session to update the
    /// progress of the operation and to accept the result of the
    /// asynchronous generation
    /// </summary>
    public sealed class CachedPacketOperation : IEquatable<CachedPacketOperation>, IDisposable
    {
        /// <summary>
        /// Starts pending, not cancelled, with no result and progress 0.
        /// </summary>
        public CachedPacketOperation(string guid)
        {
            _guid = guid;
            _isComplete = false;
            _result = null;
            _lock = new object();
            _isCancelled = false;
            _cancellationTokenSource = new CancellationTokenSource();
            _progressReporter = new DocumentPacketProgress( this );
        }

        private readonly string _guid;
        private bool _isComplete;
        private object _result;
        private bool _isCancelled;
        private readonly CancellationTokenSource _cancellationTokenSource;
        private readonly DocumentPacketProgress _progressReporter;

        #region Threadsafe Access

        private readonly object _lock;

        #endregion

        #region Properties

        /// <summary>
        /// The session/thread safe GUID identifier for this operation
        /// </summary>
        public string Guid
        {
            get { return _guid; }
        }

        /// <summary>
        /// The IProgress reporter object to allow the asynchronous operation to
        /// provide progress updates to the main thread
        /// </summary>
        public IProgress<Double> ProgressReporter
        {
            get { return _progressReporter; }
        }

        #endregion

        #region Thread Safe Methods

        /// <summary>
        /// The progress of the packet generation operation
        /// </summary>
        public double Progress { get; private set; }

        /// <summary>
        /// Mark this operation as complete and provide the
        /// result of the asynchronous operation.
        /// This method is called by the asynchronous operation
        /// </summary>
        public void SetResult( Object result )
        {
            lock ( _lock )
            {
                _isComplete = true;
                _result = result;
            }
        }

        /// <summary>
        /// Query for the result of the packet generation operation
        /// </summary>
        /// <returns>True if the operation is complete, false if it
        /// is pending. The result is null if the operation is pending
        /// or was cancelled</returns>
        public bool TryGetResult( out object result )
        {
            lock ( _lock )
            {
                result = _isComplete && !_isCancelled ? _result : null;
                return _isComplete;
            }
        }

        /// <summary>
        /// Mark this packet generation task as cancelled on the asynchronous
        /// side of the task
        /// </summary>
        public void SetCancelled()
        {
            lock ( _lock )
            {
                _isComplete = true;
                _isCancelled = true;
            }
        }

        /// <summary>
        /// Determines if the packet generation operation is complete
        /// </summary>
        public bool GetIsComplete( out bool isCancelled )
        {
            lock ( _lock )
            {
                isCancelled = _isCancelled;
                return _isComplete;
            }
        }

        /// <summary>
        /// Gets the cancellation token for this generation task 
        /// </summary>
        public CancellationToken GetCancellationToken()
        {
            return _cancellationTokenSource.Token;
        }

        /// <summary>
        /// Sends a cancel request to the asynchronous task
        /// </summary>
        public void RequestCancel()
        {
            if (! _cancellationTokenSource.IsCancellationRequested )
                _cancellationTokenSource.Cancel();
        }

        /// <summary>
        /// Determines if a cancel request has been sent to the packet task
        /// </summary>
        public bool IsCancellationRequested()
        {
            return _cancellationTokenSource.IsCancellationRequested;
        }
        #endregion

        #region Equality Operations

        /// <summary>
        /// Hashing and equality use only the GUID. Equals throws if other is null.
        /// </summary>
        public override int GetHashCode()
        {
            return _guid.GetHashCode();
        }

        public bool Equals(CachedPacketOperation other)
        {
            return _guid.Equals( other._guid );
        }

        #endregion

        #region Nested Class: DocumentPacketProgress

        /// <summary>
        /// Implementation of IProgress[Double] for receiving document packet
        /// generation progress from the asysnhronous generation thread
        /// </summary>
        public class DocumentPacketProgress : IProgress<double>
        {
            /// <summary>
            /// Held weakly so the reporter given to the worker does not keep the operation alive
            /// after the cache drops it. Reports after collection are discarded.
            /// </summary>
            private WeakReference<CachedPacketOperation> _packetOpReference;

            /// <summary>
            /// Constructor
            /// </summary>
            public DocumentPacketProgress(CachedPacketOperation packetOp)
            {
                if ( packetOp == null )
                    throw new ArgumentNullException( "packetOp" );

                _packetOpReference = new WeakReference<CachedPacketOperation>( packetOp );
            }

            /// <summary>
            /// Reports a progress update of the generation operation.
            /// Called by the asynchronous generation thread to report
            /// progress on the operation
            /// </summary>
            public void Report(double value)
            {
                CachedPacketOperation packetOp;
                // Progress is written without the lock, from the worker thread. A reader may
                // briefly see an older value.
                if ( _packetOpReference.TryGetTarget( out packetOp) )
                    packetOp.Progress = value;
            }
        }

        #endregion

        #region IDisposable

        private bool _isDisposed;

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Only the CancellationTokenSource needs releasing. Tokens taken from it before disposal
        /// may no longer be usable for registration afterwards.
        /// </summary>
        private void Dispose( bool disposing )
        {
            if (_isDisposed)
                return;
            if (disposing)
            {
                _cancellationTokenSource.Dispose();
            }
            _isDisposed = true;
        }
        #endregion
    }
}
