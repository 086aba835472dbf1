/*
 * IAsyncResult returned by ConnectProcessDomain.BeginConnect. It carries the login information,
 * the resolved session, the caller's callback and the inner connect result. Its completion flags
 * are stored values that the connect process sets internally, not values computed here.
 * AsyncWaitHandle forwards to ConnectResult, so ConnectResult must be assigned before a caller
 * waits on it.
 */
using System;
namespace Meldanix.Services.Client {
    public class AcquireSessionAsyncResult : IAsyncResult {
        #region Member Variables
        private ServiceSession _serviceSession;
        private bool _completedSynchronously;
        /// <summary>
        /// Holds the inner result of the real connect call, or an already completed placeholder
        /// when an existing session is reused.
        /// </summary>
        private IAsyncResult _connectResult;
        private AsyncCallback _callback;
        private ServiceLoginInformation _serviceLoginInformation;
        private object _asyncState;
        private bool _completed;
        #endregion

        #region Constructor and Dispose
        internal AcquireSessionAsyncResult()
        { }
        #endregion

        #region Internal Properties

        internal ServiceLoginInformation ServiceLoginInformation
        {
            get { return _serviceLoginInformation; }
            set { _serviceLoginInformation = value; }
        }

        internal AsyncCallback Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }

        internal ServiceSession ServiceSession
        {
            get { return _serviceSession; }
            set { _serviceSession = value; }
        }

        internal IAsyncResult ConnectResult
        {
            get { return _connectResult; }
            set { _connectResult = value; }
        }

        #endregion

        #region IAsyncResult Members

        public object AsyncState
        {
            get { return _asyncState; }
            internal set { _asyncState = value; }
        }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            // When a session was reused, this is a signalled event, so a wait returns at once.
            get { return _connectResult.AsyncWaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return _completedSynchronously; }
            internal set { _completedSynchronously = value; }
        }

        public bool IsCompleted
        {
            get { return _completed; }
            internal set { _completed = value; }
        }

        #endregion

    }
}
