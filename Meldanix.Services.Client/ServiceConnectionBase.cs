namespace Meldanix.Services.Client
{
	using System;
	using System.Collections.Generic;
	using Meldanix.Types;
	using Meldanix.Public;
	using Meldanix.Logging;
	using System.Windows.Forms;
	using Meldanix.Services.Client.ConnectionStatus;
    using System.ComponentModel;

    /// <summary>
    /// Represents a connection to hte OnBase services.
    /// </summary>
	public abstract class ServiceConnectionBase : IDisposable
    {

		#region Private Members

		private IServiceClientInternal _sc;
		private bool _isDisposed;
		private ServiceMonitor _monitoring;

		#endregion //Private Members
		#region Protected Methods

		protected abstract void BeforeExecute();

		#endregion //Protected Methods

		#region Implemented Virtual Methods
        internal abstract void PrepareRequest(RequestList requestList);
        /// <summary>
        /// Gets the session ID that is unique to each individual logged in session within the service.
        /// </summary>
        public abstract string SessionID { get; internal set; }
        internal abstract void Reconnect();

        internal abstract SessionAction OnSessionLost();

		#endregion //Implemented Virtual Methods

        /// <summary>
        /// Gets the cookie of the SOAP service client, or an empty string for other service clients.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string ActiveXPrintCookie
        {
            get
            {
                SoapServiceClient soapSC = _sc as SoapServiceClient;
                if (soapSC != null)
                {
                    return soapSC.Cookie;
                }
                return string.Empty;
            }
        }

        #region Events

        /// <summary>
        /// This event is raised any time a communication error occurs during a BeginExecute() call.
        /// </summary>
        public event EventHandler<ServiceExceptionEventArgs> ServiceExceptionOccured;

        /// <summary>
        /// This event tracks when state changes occur.
        /// </summary>
        public event EventHandler<ConnectionStatus.StateChangedEventArgs> StateChanged
        {
            // Subscribing before InitializeServiceClient fails because no monitor exists yet.
            add{_monitoring.StateChanged += value;}
            remove{_monitoring.StateChanged -= value;}
        }

        /// <summary>
        /// This event is raised when a request is first added to the request queue.<br />
        /// See <see cref="RequestQueueBase.RequestEnqueued"/>
        /// </summary>
        public event EventHandler<RequestEnqueuedEventArgs> RequestEnqueued
        {
            // These events are global across RequestManager, so handlers see requests from every
            // connection.
            add{ RequestManager.Instance.RequestQueue.RequestEnqueued += value;}
            remove{ RequestManager.Instance.RequestQueue.RequestEnqueued -= value;}
        }

        /// <summary>
        /// This event is raised when a request is no longer being processed by the <see cref="RequestManager"/>
        /// </summary>
        public event EventHandler<RequestDispatchedEventArgs> RequestDispatched
        {
            add { RequestManager.Instance.RequestDispatched += value; }
            remove { RequestManager.Instance.RequestDispatched -= value; } 
        }
        #endregion //Events
        #region Internal Methods
        internal void InitializeServiceClient(IServiceClientInternal sc)
        {
            _sc = sc;

            // Get the service monitor.
            SoapServiceClient soapSC = sc as SoapServiceClient;
            if (soapSC != null)
            {
                // SOAP connection
                
                Connection conn = new ConnectionStatus.Implementations.NicConnection(@"OnBase", 0);
                Uri soapUrl;
                if (!conn.IsConnected
                    && Uri.TryCreate(soapSC.URL, UriKind.Absolute, out soapUrl)
                    && Meldanix.Common.Utility.ClientUtility.IsLocalHost(soapUrl.DnsSafeHost))
                {
                    conn = new ConnectionStatus.Implementations.LocalNicConnection(conn.ConnectionTypeName, conn.Price);
                }
                _monitoring = new ConnectionStatus.SoapServiceMonitor(conn, soapSC.URL);
            }
            else
            {
                // Memory connection
                _monitoring = new ConnectionStatus.DesktopServiceMonitor(new ConnectionStatus.Implementations.DesktopConnection(@"Local", 0));
            }

            _monitoring.StateChanged += new EventHandler<ConnectionStatus.StateChangedEventArgs>(OnStateChanged);
            // Subscribed globally, so each live connection reacts to every enqueue until it is
            // disposed.
            RequestManager.Instance.RequestQueue.RequestEnqueued += new EventHandler<RequestEnqueuedEventArgs>(OnRequestEnqueued);
        }
        #endregion //Internal Methods
        #region Public Methods
        /// <summary>
        /// Begins a connection process.
        /// </summary>
        /// <param name="callback">Async callback method.</param>
        /// <param name="state">The state of the asychronous call.</param>
        /// <returns><see cref="IAsyncResult"/>.</returns>
        public IAsyncResult BeginInitialize(AsyncCallback callback, object state)
        {
            return _monitoring.BeginInitializeConnection(callback, state);
        }
        /// <summary>
        /// Waits for a connection initialization to finish.
        /// </summary>
        /// <param name="result">The <see cref="IAsyncResult"/> returned by a BeginInitialize method.</param>
        public void EndInitialize(IAsyncResult result)
        {
            _monitoring.EndInitializeConnection(result);
        }
        private void OnRequestEnqueued(object sender, RequestEnqueuedEventArgs e)
        {
            // Requests are left queued until the connection is up; reaching Connected then starts
            // dispatch through OnStateChanged.
            if (_monitoring.State != ConnectionState.Connected)
            {
                // No point in dispatching the request if the connection
                // is not established.
                _monitoring.BeginInitializeConnection(EndInitialize, null);
            }
            else if (!RequestManager.Instance.AutomaticDispatcherRunning)
            {
                RequestManager.Instance.StartAutomaticDispatch();
            }
        }
        private void OnStateChanged(object sender, ConnectionStatus.StateChangedEventArgs e)
        {
            switch (e.State)
            {
                case ConnectionState.Disconnected:
                    // Dispatch follows connection state, and requests still queued wait for a
                    // reconnect.
                    RequestManager.Instance.StopAutomaticDispatch();
                    break;
                case ConnectionState.Connected:
                    RequestManager.Instance.StartAutomaticDispatch();
                    break;
            }
        }
        /// <summary>
        /// Cancels the current request. If the request has not started
        /// it will not happen, if the request is in the middle of executation
        /// it will wait for it to finish.
        /// </summary>
        public void CancelCurrentRequest()
        {
            // Acts on the shared RequestManager, not only on this connection's requests.
            RequestManager.Instance.CancelCurrentRequest();
        }
		/// <summary>
		/// Clears the pending transactions in the queue.
		/// </summary>
		public void ClearQueue()
		{
		    // Clears the shared queue, which drops pending requests from all connections.
		    RequestManager.Instance.RequestQueue.Clear();
		}


		/// <summary>
		/// The status/monitor for this service connection.
		/// </summary>
		protected ConnectionStatus.ServiceMonitor ServiceMonitor
		{
		    get { return _monitoring; }
		}

        /// <summary>
        /// Execute a RequestList.
        /// </summary>
        /// <param name="list">List of requests to execute.</param>
        /// <returns>Service response.</returns>
        public ResponseList Execute(RequestList list)
        {
            return this.ServiceClient.Execute(list);
        }
        public ResponseList Execute(RequestList list, Action<ExecutePerformanceProfileArgs> action)
        {
            return this.ServiceClient.Execute(list, action);
        }

        public IAsyncResult BeginExecute(RequestList requestList, AsyncCallback callback, object state)
        {
            // Requests are queued and dispatched; Execute above calls the client directly with no
            // session injection or queueing.
            RequestListServiceRequest agentRequest = new RequestListServiceRequest(this, requestList, callback);
            return beginRequest(agentRequest, state);
        }
        public ResponseList EndExecute(IAsyncResult result)
        {
            ServiceRequest agentRequest = result as ServiceRequest;
            Guard.VerifyArgumentNotNull(agentRequest, "Result is wrong type.");
            endRequest(agentRequest);

            return agentRequest.ResponseList;
        }
        public IAsyncResult BeginClientProcess(ClientProcess process, AsyncCallback callback, object state)
        {
            ClientProcessAgent agent = new ClientProcessAgent(this, process, callback);
            return beginRequest(agent, state);
        }

        public ClientProcess EndClientProcess(IAsyncResult result)
        {
            ClientProcessAgent agent = result as ClientProcessAgent;
            Guard.VerifyArgumentNotNull(agent, "Result is wrong type.");
            endRequest(agent);

            return agent.ClientProcess;
        }

        public virtual bool IsConnected
        {
            get
            {
                return _monitoring.State == ConnectionState.Connected;
            }
        }
        #endregion //Public Methods

        #region Private Methods

        private IAsyncResult beginRequest(ServiceRequest agentRequest, object state)
        {
            // Runs before queueing so that an expired password is changed before the request runs.
            BeforeExecute();
            agentRequest.AsyncState = state;
            RequestManager.Instance.RequestQueue.Enqueue(agentRequest);
            return agentRequest;

        }
        private void endRequest(ServiceRequest request)
        {
            // Waits with no timeout.
            request.AsyncWaitHandle.WaitOne();
            if (!request.IsCompleted)
            {
                throw new InvalidOperationException("End being called when result is not complete.");
            }
            request.RequestComplete();
        }

        internal ResponseAction InvokeException(Exception exception, ServiceRequest request, int retryCount)
        {
            DiagnosticsLogger.WriteError(exception, null);
            if (ServiceExceptionOccured != null)
            {
                // Offers a retry only while the retry count is below the request's MaxRetries.
                ServiceExceptionEventArgs args = new ServiceExceptionEventArgs(exception, request.RequestGuids, retryCount < request.Behavior.MaxRetries);
                ServiceExceptionOccured(this, args);
                return args.Action;
            }

            // tacit
            return ResponseAction.Dismiss;
        }
        internal IServiceClientInternal ServiceClient
        {
            get { return _sc; }
        }

        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if(!_isDisposed)
            {
                if(isDisposing)
                {
                    if (_monitoring != null)
                    {
                        _monitoring.Dispose();
                    }
                    // Unsubscribed so the shared queue stops calling into a disposed connection.
                    RequestManager.Instance.RequestQueue.RequestEnqueued -= new EventHandler<RequestEnqueuedEventArgs>(OnRequestEnqueued);
                }
                _isDisposed = true;
            }
        }

        #endregion
    }
}
