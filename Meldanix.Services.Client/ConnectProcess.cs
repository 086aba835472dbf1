using System;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Logging;

namespace Meldanix.Services.Client
{
	/// <summary>
    /// Helper class for connect process. Used to simplify establishing a connection to a service via 
    /// a log-in dialog loop. This loop consists of a dialog opening up requesting certain login information. 
    /// You then try to connect to the service with that information. If the connect fails due to a security 
    /// issue (specifically, <see cref="Meldanix.Services.Client.LicenseFailureException"/>, if all licenses are in use at present time), then the process is asking that you 
    /// try again. Thus, a loop is implemented. If the login is denied because of an incorrect
    /// password then start the process over  with the dialog that asks for the login or other information.
    /// Often, this process is handy to know which state to roll back to.
    /// </summary>
    public class ConnectProcess : ConnectProcessBase
    {
        /// <summary>
        /// Current state of the process. This is populated by subscribing to
        /// ConnectProcessStateChanged event.  It is sometimes handy to know which state to
        /// roll back to when a security or other issue occurs.
        /// </summary>
        public enum ProcessState
        {
            /// <summary>
            /// Set when the user cancels the location prompt, when the connection reports
            /// Disconnected, or through Cancel; once set, BeginConnect creates no client process.
            /// </summary>
            Prompting,
            
            Retrying,
            
            Cancelling,
            
            Initializing,
            
            Connecting
        };

        /// <summary>
        /// Changed only through the State property so that ConnectProcessStateChanged fires on real
        /// transitions.
        /// </summary>
        private ProcessState _state;
        /// <summary>
        /// Only one connection is kept; each inner BeginConnect detaches and disposes the previous
        /// one before replacing it.
        /// </summary>
        private UnauthenticatedServiceConnection _currentConnection;
        private Boolean _isDisposed;

        /// <summary>
        /// Subscribe an event handler and you can control what information will be returned to the
        /// service by assigning the <see cref="ServiceLocationRequiredEventArgs.ServiceLoginInformation"/> value.
        /// </summary>
        public event EventHandler<ServiceLocationRequiredEventArgs> ServiceLocationRequired;

        /// <summary>
        /// Subscribe an event handler and you can attempt to correct and error reply type. You
        /// can tell the process to try it's hand again or cancel.
        /// </summary>
        public event EventHandler<ServiceExceptionEventArgs> ServiceExceptionOccured;

        /// <summary>
        /// Subscribe an event handler to determine when the state of the connect process changes.
        /// </summary>
        public event EventHandler<ConnectProcessStateChangedEventArgs> ConnectProcessStateChanged;

        /// <summary>
        /// Internal used for calling event for correct formatted information. Will be passed
        /// back to Connect.
        /// </summary>
        /// <exception cref="InvalidOperationException">The <see cref="ServiceLocationRequired"/> event was not assigned.</exception>
        protected ServiceLocationRequiredEventArgs OnSessionInfoRequired()
        {
            // A handler is required because the login information can only come from the
            // subscriber; without one the process cannot start.
            if (ServiceLocationRequired != null)
            {
                ServiceLocationRequiredEventArgs e = new ServiceLocationRequiredEventArgs();
                // Lets the handler see how many attempts have been made since the last success,
                // since ProcessResponse resets the count to zero.
                e.RetryCount = ConnectAttempts;
                
                ServiceLocationRequired(this, e);
                return e;
            }
            else
            {
                throw new InvalidOperationException("Session Info Required with nothing attached to event.");
            }
        }

        /// <summary>
        /// Begins the connection process using the URL provided. Similar to BeginConnect, but
        /// this method will initialize an <see cref="IServiceClient"/>
        /// </summary>
        /// <param name="callback">Asynchronous callback function.</param>
        /// <param name="state">The state.</param>
        public virtual IAsyncResult BeginConnect(AsyncCallback callback, object state)
        {
            // This raises ServiceLocationRequired synchronously, so the handler runs on the
            // caller's thread before any network work starts.
            ServiceLocationRequiredEventArgs e = OnSessionInfoRequired();

            // A result object is returned even on cancel, but it carries no callback or
            // ConnectResult, so the caller's callback is never invoked in that case.
            AcquireSessionAsyncResult result = new AcquireSessionAsyncResult();
            if (!e.Cancel)
            {
                result.AsyncState = state;
                result.Callback = callback;
                result.ServiceLoginInformation = e.ServiceLoginInformation;
                // connectCallback is passed in place of the caller's callback so the response is
                // processed before the caller is notified; the caller's callback travels inside
                // result.
                result.ConnectResult = BeginConnect(e.ServiceLoginInformation, new AsyncCallback(connectCallback), result);
            }
            else
            {
                // On cancel no request is queued, so an EndConnect on this result has nothing to
                // wait for.
                State = ProcessState.Cancelling;
            }

            return result;
        }

        /// <summary>
        /// Begins the connection process using the <see cref="IServiceClient"/> provided.
        /// </summary>
        /// <param name="callback">Asynchronous callback function.</param>
        /// <param name="state">The state.</param>
        public IAsyncResult BeginConnect(Meldanix.Types.IServiceClientInternal serviceClient, AsyncCallback callback, object state)
        {
            ServiceLocationRequiredEventArgs e = OnSessionInfoRequired();

            AcquireSessionAsyncResult result = new AcquireSessionAsyncResult();
            if (!e.Cancel)
            {
                result.AsyncState = state;
                result.Callback = callback;
                result.ServiceLoginInformation = e.ServiceLoginInformation;
                result.ConnectResult = BeginConnect(serviceClient, e.ServiceLoginInformation, new AsyncCallback(connectCallback), result);
            }
            else
            {
                State = ProcessState.Cancelling;
            }

            return result;
        }

        /// <summary>
        /// Waits for response or 60 seconds.
        /// </summary>
        /// <exception cref="ApplicationException">The request timed out.</exception>
        public ConnectProcessResults EndConnect(IAsyncResult result)
        {
            // A fixed 60 second limit applies; the wait handle comes from the object returned by
            // BeginConnect.
            if (!result.AsyncWaitHandle.WaitOne(60000, false))
            {
                throw new ApplicationException("Connect Request Timed Out");
            }

            // Returns the most recent results stored by ProcessResponse, which may be null if no
            // response has been processed yet.
            return ConnectProcessResults;
        }

        /// <summary>
        /// Cancels the current connect process. Sets the current state to Cancelling.
        /// </summary>
        public void Cancel()
        {
            State = ProcessState.Cancelling;
            if (_currentConnection != null)
            {
                // The current request is cancelled and the queue cleared before disposal so that
                // no queued login is dispatched afterwards.
                _currentConnection.CancelCurrentRequest();
                _currentConnection.ClearQueue();
                if (_currentConnection != null)
                {
                    _currentConnection.Dispose();
                    _currentConnection = null;
                }
            }
        }

        private void connectCallback(IAsyncResult result)
        {
            ClientProcessAgent agent = result as ClientProcessAgent;
            // The response must be processed before the caller's callback runs so that
            // ConnectSuccess and ConnectProcessResults are already current.
            ProcessResponse(agent.ClientProcess as ConnectClientProcess);

            AcquireSessionAsyncResult original = result.AsyncState as AcquireSessionAsyncResult;
            // During the caller's callback, AsyncState is swapped to this ConnectProcess so the
            // handler can reach it, then restored so EndConnect and later readers see the original
            // result.
            agent.AsyncState = this;
            if (original.Callback != null)
            {
                original.Callback(result);
            }
            agent.AsyncState = original;
        }

        // do the actual connect to the service.
        internal IAsyncResult BeginConnect(ServiceLoginInformation loginInfo, AsyncCallback callback, object state)
        {
            Guard.VerifyArgumentNotNull(loginInfo.ServiceLocation, "ServiceLocation");
            Guard.StringIsNotNullOrEmpty(loginInfo.ServiceLocation.ServiceUrl, "ServiceUrl");
            // Always a SOAP client; the OB token from the login information is passed through to
            // it.
            IServiceClientInternal sc = ServiceClientFactory.GetServiceClient(loginInfo.ServiceLocation.ServiceUrl, ServiceClientType.Soap, new DesktopClientState(), loginInfo.OBToken);
            // A load balancer cookie is applied only when present, so an empty cookie leaves the
            // client's default in place.
            if (StringUtils.IsNotNullOrEmpty(loginInfo.Cookie))
            {
                ((SoapServiceClient)sc).Cookie = loginInfo.Cookie;
            }
            return BeginConnect(sc, loginInfo, callback, state);
        }

        // actually connect.
        private IAsyncResult BeginConnect(IServiceClientInternal serviceClient, ServiceLoginInformation loginInfo, AsyncCallback callback, object state)
        {
            try
            {
                if (_currentConnection != null)
                {
                    _currentConnection.StateChanged -= new EventHandler<ConnectionStatus.StateChangedEventArgs>(_currentConnection_StateChanged);
                    _currentConnection.ServiceExceptionOccured -= new EventHandler<ServiceExceptionEventArgs>(dsc_ServiceExceptionOccured);
                    _currentConnection.Dispose();
                    _currentConnection = null;
                }
                // preInitialize is false, so no monitor ping runs here; initialization happens
                // when the request is enqueued.
                _currentConnection = ServiceConnectionFactory.CreateUnauthenticatedConnection(serviceClient, false);
                _currentConnection.StateChanged += new EventHandler<ConnectionStatus.StateChangedEventArgs>(_currentConnection_StateChanged);
                _currentConnection.ServiceExceptionOccured += new EventHandler<ServiceExceptionEventArgs>(dsc_ServiceExceptionOccured);

                // Checked after the handlers are attached, so a Cancel that has already happened
                // prevents the request from being queued.
                if (State != ProcessState.Cancelling)
                {
                    ConnectClientProcess process = BuildConnectClientProcess(loginInfo);
                    // Counted only when a request is actually queued; ProcessResponse resets the
                    // count to zero on success.
                    ConnectAttempts++;
                    return _currentConnection.BeginClientProcess(process, callback, state);
                }

                // A null return leaves AcquireSessionAsyncResult.ConnectResult unset.
                return null;
            }
            catch
            {
                // Any failure during setup disposes the half-built connection and is passed on to
                // the caller.
                if (_currentConnection != null)
                {
                    _currentConnection.Dispose();
                    _currentConnection = null;
                }
                throw;
            }
        }

        private void _currentConnection_StateChanged(object sender, ConnectionStatus.StateChangedEventArgs e)
        {
            // Maps connection states onto process states; Disconnected counts as cancelling, which
            // stops later exception prompts.
            switch (e.State)
            {
                case ConnectionStatus.ConnectionState.Connected:
                    State = ProcessState.Connecting;
                    break;
                case ConnectionStatus.ConnectionState.Initializing:
                    State = ProcessState.Initializing;
                    break;
                case ConnectionStatus.ConnectionState.Disconnected:
                    State = ProcessState.Cancelling;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Current state of the ConnectProcess.
        /// </summary>
        public ProcessState State
        {
            get { return _state; }
            protected set
            {
                // The event is raised only on an actual change, so setting the same state twice
                // does not notify twice.
                ProcessState saveState = _state;
                _state = value;
                if ((value != saveState)
                    && (ConnectProcessStateChanged != null))
                {
                    ConnectProcessStateChanged(this, new ConnectProcessStateChangedEventArgs(value));
                }
            }
        }

        private void dsc_ServiceExceptionOccured(object sender, ServiceExceptionEventArgs e)
        {
            // While cancelling, the subscriber is not asked, and the exception is silently
            // dismissed.
            if ((State != ProcessState.Cancelling)
                && (ServiceExceptionOccured != null))
            {
                ServiceExceptionOccured(this, e);
                switch (e.Action)
                {
                    case ResponseAction.Dismiss:
                        State = ProcessState.Prompting;
                        break;
                    case ResponseAction.Retry:
                        State = ProcessState.Retrying;
                        break;
                    default:
                        // A handler may only choose Dismiss or Retry; any other action is rejected
                        // here.
                        throw new InvalidOperationException("Unknown ResponseAction: " + e.Action.ToString());
                }
            }

            // Always overwritten with Dismiss, so the connection never retries on its own; the
            // retry choice is surfaced only through State.
            e.Action = ResponseAction.Dismiss;
            ConnectSuccess = false;
        }


        /// <summary>
        /// Dispose method. 
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (!_isDisposed)
            {
                if ((isDisposing) && (_currentConnection != null))
                {
                    _currentConnection.Dispose();
                    _currentConnection = null;
                }

                _isDisposed = true;
            }

            // Runs on every call, including repeated ones, with true regardless of isDisposing.
            base.Dispose(true);
        }
    }
} 
