/*
 * Tracks completion of a search that may be split across several operations, through the
 * IAsyncResult pattern. The constructor counts one operation and each IncrementOpCount adds
 * another. Every SetCompleted removes one, and only the call that brings the count to zero marks
 * the result complete, signals the wait handle and invokes the callback. EndInvoke blocks until
 * then and rethrows the recorded exception.
 */
using System;
using System.Threading;
namespace Meldanix.Core.Text
{
    class SearchResult : IAsyncResult
    {
        private readonly AsyncCallback _asyncCallback;
        private readonly object _asyncState;
        private const int _statePending = 0;
        private const int _stateCompletedSynchronously = 1;
        private const int _stateCompletedAsynchronously = 2;
        private const int _stateExceptionWait = 3;
        /// <summary>
        /// Holds one of the four state constants and is read with VolatileRead and changed through
        /// Interlocked calls.
        /// </summary>
        private int _completedState;
        private ManualResetEvent _asyncWaitHandle;
        private Exception _e;
        private int _opCount;
        public SearchResult(AsyncCallback asyncCallback, object state)
        {
            _asyncCallback = asyncCallback;
            _asyncState = state;
            IncrementOpCount();

        }
        public void IncrementOpCount()
        {
            Interlocked.Increment(ref this._opCount);
        }

        public void SetCompleted(Exception exception, Boolean completedSynchronously)
        {
            // The first exception is stored in _e. When _e already holds one, the state moves to
            // exception-wait, and IsCompleted stays false until the last operation finishes.
            if (!DoExceptionTerminate && Interlocked.CompareExchange(ref this._e, exception, null) != null)
                Interlocked.Exchange(ref this._completedState, _stateExceptionWait);
            // For example, after two IncrementOpCount calls the count is 3, so only the third
            // SetCompleted reaches zero and enters this block.
            if (Interlocked.Decrement(ref this._opCount) <= 0)
            {
                // Only a pending or exception-wait state may be replaced, so a second completion
                // finds a completed state and throws.
                switch (Interlocked.Exchange(ref this._completedState, completedSynchronously ? _stateCompletedSynchronously : _stateCompletedAsynchronously))
                {
                    case _statePending:
                        break;
                    case _stateExceptionWait:
                        break;
                    default:
                        throw new InvalidOperationException("Multiple Set Operations on search results are invalid.");
                }
                if(Thread.VolatileRead(ref this._opCount) < 0)
                    throw new InvalidOperationException("Negative Asynchronous Operation Count");

                if (this._asyncWaitHandle != null)
                    this._asyncWaitHandle.Set();

                if (this._asyncCallback != null)
                    this._asyncCallback(this);
            }
        }

        public void EndInvoke()
        {
            if (!IsCompleted)
            {

                AsyncWaitHandle.WaitOne();
                // The handle is closed and dropped after the wait, so a later read of
                // AsyncWaitHandle builds a new event that starts signalled.
                AsyncWaitHandle.Close();
                this._asyncWaitHandle = null;
            }

            if (_e != null)
                throw _e;
        }

        public object AsyncState
        {
            get
            {
                return _asyncState;
            }

        }

        public Boolean CompletedSynchronously
        {
            get
            {
                return (Thread.VolatileRead(ref this._completedState) == _stateCompletedSynchronously);
            }
        }

        public WaitHandle AsyncWaitHandle
        {
            get
            {
                if (_asyncWaitHandle == null)
                {
                    Boolean done = IsCompleted;
                    ManualResetEvent mre = new ManualResetEvent(done);
                    // Only the first published handle is kept, and a thread that loses the race
                    // closes its own event.
                    if (Interlocked.CompareExchange(ref this._asyncWaitHandle, mre, null) != null)
                        mre.Close();
                    else
                    {
                        // Completion can happen after done is read but before the handle is
                        // published, when SetCompleted finds no handle to set, so the handle is
                        // set here.
                        if (!done && IsCompleted)
                        {
                            _asyncWaitHandle.Set();
                        }
                    }
                }
                return _asyncWaitHandle;
            }

        }

        public bool IsCompleted
        {
            get
            {
                int state = Thread.VolatileRead(ref this._completedState);
                return (state != _statePending && state != _stateExceptionWait);
            }
        }

        public Boolean DoExceptionTerminate
        {
            get
            {
                return (Thread.VolatileRead(ref this._completedState) == _stateExceptionWait);
            }
        }
    }
}
