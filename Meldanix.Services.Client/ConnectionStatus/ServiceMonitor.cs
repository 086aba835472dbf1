/*
 * Tracks whether a service is reachable over a Connection and reports it as a ConnectionState.
 * Each monitor subscribes to its connection's StateChanged and registers the connection with the
 * shared ConnectionMonitor from RequestManager, locking on that adapter; Dispose undoes both.
 * Subclasses turn connection events into State values and start a connection through
 * BeginInitializeConnection, whose InitializeAsyncResult EndInitializeConnection waits on.
 * Assigning State raises the monitor's own StateChanged only when the value actually changes.
 */
using System;
using System.Threading;
namespace Meldanix.Services.Client.ConnectionStatus
{
    public abstract class ServiceMonitor : IDisposable
    {
        /// <summary>
        /// An IAsyncResult whose fields the owner sets directly: the code that creates it marks
        /// IsCompleted and CompletedSynchronously itself, and the wait handle starts unsignalled.
        /// </summary>
        protected class InitializeAsyncResult : IAsyncResult, IDisposable
        {
            private object _state;

            private bool _completeSync;

            private bool _isComplete;

            private ManualResetEvent _mre = new ManualResetEvent(initialState: false);

            private AsyncCallback _callback;

            private bool disposedValue;

            public object AsyncState
            {
                get
                {
                    return _state;
                }
                set
                {
                    _state = value;
                }
            }

            public WaitHandle AsyncWaitHandle => _mre;

            public bool CompletedSynchronously
            {
                get
                {
                    return _completeSync;
                }
                set
                {
                    _completeSync = value;
                }
            }

            public bool IsCompleted
            {
                get
                {
                    return _isComplete;
                }
                set
                {
                    _isComplete = value;
                }
            }

            internal AsyncCallback Callback
            {
                get
                {
                    return _callback;
                }
                set
                {
                    _callback = value;
                }
            }

            /// <summary>
            /// The first call disposes the wait handle; disposedValue makes later calls do nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        _mre.Dispose();
                    }
                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(disposing: true);
                GC.SuppressFinalize(this);
            }
        }

        private bool _isDisposed;

        private ConnectionState _state = ConnectionState.Disconnected;

        internal Connection Connection { get; private set; }

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public ConnectionState State
        {
            get
            {
                return _state;
            }
            protected set
            {
                // The old value is kept so that assigning the same state raises nothing:
                // Disconnected to Connected fires StateChanged, Connected to Connected does not.
                // The args are built after the new value is stored, so their snapshot shows the
                // new state.
                ConnectionState previous = _state;
                _state = value;
                if (_state != previous)
                {
                    OnStateChanged(this, new StateChangedEventArgs(this));
                }
            }
        }

        public bool IsConnected => State == ConnectionState.Connected;

        internal ServiceMonitor(Connection connection)
        {
            // The connection stays in the shared monitor's collection for this monitor's lifetime;
            // Dispose removes it again.
            Connection = connection;
            Connection.StateChanged += OnConnectionStateChanged;
            ConnectionMonitorAdapter cm = RequestManager.Instance.ConnectionMonitor as ConnectionMonitorAdapter;
            // Locking on the adapter keeps adds and removes from different monitors off the
            // collection at the same time; Dispose takes the same lock.
            lock (cm)
            {
                cm.Monitor.Connections.Add(Connection);
            }
        }

        internal abstract void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e);

        internal void EndInitializeConnection(IAsyncResult result)
        {
            // Only results built by BeginInitializeConnection are accepted; any other IAsyncResult
            // throws ArgumentException.
            if (!(result is InitializeAsyncResult initializeResult))
            {
                throw new ArgumentException("IAsyncResult is not of the correct type.");
            }
            // An incomplete result blocks on its wait handle until that is signalled, then it is
            // marked complete. Both shown subclasses mark the result complete before returning it,
            // so for them this returns at once.
            if (!initializeResult.IsCompleted)
            {
                initializeResult.AsyncWaitHandle.WaitOne();
                initializeResult.IsCompleted = true;
            }
        }

        private void OnStateChanged(object sender, StateChangedEventArgs e)
        {
            if (this.StateChanged != null)
            {
                this.StateChanged(sender, e);
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                // The event is unsubscribed and the connection removed only on an explicit
                // Dispose; _isDisposed makes a second call do nothing.
                if (isDisposing)
                {
                    Connection.StateChanged -= OnConnectionStateChanged;
                    ConnectionMonitorAdapter cm = RequestManager.Instance.ConnectionMonitor as ConnectionMonitorAdapter;
                    lock (cm)
                    {
                        cm.Monitor.Connections.Remove(Connection);
                    }
                }
                _isDisposed = true;
            }
        }

        internal abstract IAsyncResult BeginInitializeConnection(AsyncCallback callback, object state);

        public void Dispose()
        {
            Dispose(isDisposing: true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// A monitor whose State mirrors the connection's flag: each connection event maps true to
    /// Connected and false to Disconnected.
    /// </summary>
    internal class SoapServiceMonitor : ServiceMonitor
    {
        private enum PingStatus
        {
            Success,
            Fail,
            Timeout
        }

        private string _url;

        internal SoapServiceMonitor(Connection connection, string url)
            : base(connection)
        {
            _url = url;
        }

        internal override void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            State = (e.IsConnected ? ConnectionState.Connected : ConnectionState.Disconnected);
        }

        internal override IAsyncResult BeginInitializeConnection(AsyncCallback callback, object state)
        {
            InitializeAsyncResult result = new InitializeAsyncResult
            {
                Callback = callback,
                AsyncState = state
            };
            // This reads the connection's current flag to set State, then completes synchronously:
            // the callback runs on the caller's thread before the result is returned.
            State = (Connection.IsConnected ? ConnectionState.Connected : ConnectionState.Disconnected);
            result.IsCompleted = true;
            result.CompletedSynchronously = true;
            callback?.Invoke(result);
            return result;
        }
    }
    /// <summary>
    /// A monitor for a DesktopConnection that reports Connected from construction onward and
    /// ignores the connection's own events.
    /// </summary>
    internal class DesktopServiceMonitor : ServiceMonitor
    {
        public DesktopServiceMonitor(Meldanix.Services.Client.ConnectionStatus.Implementations.DesktopConnection connection)
            : base(connection)
        {
            // This is set in the constructor, before any caller can subscribe, so this first
            // change reaches no StateChanged handler.
            State = ConnectionState.Connected;
        }

        internal override void OnConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
        }

        internal override IAsyncResult BeginInitializeConnection(AsyncCallback callback, object state)
        {
            InitializeAsyncResult result = new InitializeAsyncResult();
            result.Callback = callback;
            result.AsyncState = state;
            result.IsCompleted = true;
            result.CompletedSynchronously = true;
            (Connection as Meldanix.Services.Client.ConnectionStatus.Implementations.DesktopConnection).Connect();
            State = ConnectionState.Connected;
            callback?.Invoke(result);
            return result;
        }
    }
}
