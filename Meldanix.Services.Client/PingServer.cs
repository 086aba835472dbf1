using System.Threading;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Logging;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Class to ensure that the session in a monitored connection is not destroyed/disconnected.
    /// </summary>
    public class PingServer : ClientProcess
    {
        #region Private Members
        private string _sessionId;
        private int _pingFrequency;
        /// <summary>
        /// Non-null while pinging; StartPing and StopPing use it to decide whether pinging is
        /// active.
        /// </summary>
        private Timer _startTimer;
        private int _pingFrequencyInMilliSeconds;
        private IServiceClient _serviceClient;
        private bool _isDisposed;
        private AutoResetEvent _autoResetEvent;
        private WaitHandle[] _waitHandles;
        /// <summary>
        /// Read by the ping callback to decide whether to call Validate.
        /// </summary>
        private bool _validateServerResponse;
        #endregion //Private Members

        #region Constructor
        /// <summary>
        /// Creates the <see cref="PingServer"/>.
        /// </summary>
        /// <param name="serviceClient">The service client to use.</param>
        /// <param name="sessionId">The session ID to ping.</param>
        /// <param name="pingFrequencyInMinutes">The minimum frequency in minutes to submit pings to the server.</param>
        public PingServer(IServiceClient serviceClient, string sessionId, int pingFrequencyInMinutes) : this(serviceClient, sessionId, pingFrequencyInMinutes, true) { }
        /// <summary>
        /// Creates the <see cref="PingServer"/>.
        /// </summary>
        /// <param name="serviceClient">The service client to use.</param>
        /// <param name="sessionId">The session ID to ping.</param>
        /// <param name="pingFrequencyInMinutes">The frequency in minutes to submit pings to the server.</param>
        /// <param name="validateServerResponse">True to to validate that the response was successful. False to not validate. False should only be used to remain connected to a server after explicitly being disconnected for memory client connections.</param>
        public PingServer(IServiceClient serviceClient, string sessionId, int pingFrequencyInMinutes, bool validateServerResponse)
        {
            this._serviceClient = serviceClient;
            this._sessionId = sessionId;
            this._pingFrequency = pingFrequencyInMinutes;
            this._validateServerResponse = validateServerResponse;
            // The value converts minutes to milliseconds, so 5 minutes gives 300000. Above about
            // 35791 minutes the int calculation overflows.
            this._pingFrequencyInMilliSeconds = _pingFrequency * 60 * 1000;
        }
        /// <summary>
        /// Creates the <see cref="PingServer"/>.
        /// </summary>
        /// <param name="serviceConnection">The service connection to use.</param>
        /// <param name="pingFrequencyInMinutes">The minimum frequency in minutes to submit pings to the server.</param>
        public PingServer(ServiceConnectionBase serviceConnection, int pingFrequencyInMinutes) : this(serviceConnection.ServiceClient, serviceConnection.SessionID, pingFrequencyInMinutes) { }
        /// <summary>
        /// Creates the <see cref="PingServer"/>.
        /// </summary>
        /// <param name="serviceConnection">The service connection to use.</param>
        /// <param name="pingFrequencyInMinutes">The minimum frequency in minutes to submit pings to the server.</param>
        /// <param name="validateServerResponse">True to to validate that the response was successful. False to not validate. False should only be used to remain connected to a server after explicitly being disconnected for memory client connections.</param>
        public PingServer(ServiceConnectionBase serviceConnection, int pingFrequencyInMinutes, bool validateServerResponse) : this(serviceConnection.ServiceClient, serviceConnection.SessionID, pingFrequencyInMinutes, validateServerResponse) { }
        #endregion //Constructor

        #region Public Methods
        /// <summary>
        /// Called to start pinging the server.
        /// </summary>
        public void StartPing()
        {
            if (_startTimer == null)
            {
                _autoResetEvent = new AutoResetEvent(false);
                _waitHandles = new WaitHandle[] { _autoResetEvent };
                TimerCallback callback = new TimerCallback(pingServer);
                // A due time of 0 sends the first ping immediately, then one every period; a
                // period of 0 makes the timer fire only once.
                _startTimer = new Timer(callback, _autoResetEvent, 0, _pingFrequencyInMilliSeconds);
            }
        }

        /// <summary>
        /// Called to stop pinging the server.
        /// </summary>
        public void StopPing()
        {
            if (_startTimer != null)
            {
                // Passing the event to Dispose means it is signalled once the timer is released.
                _startTimer.Dispose(_waitHandles[0]);
                _startTimer = null;
            }
        }
        #endregion //Public Methods

        #region Implemented Methods
        /// <summary>
        /// This method is not used.
        /// </summary>
        /// <param name="serviceClient">The service client to use.</param>
        /// <param name="sessionID">The session ID to use.</param>
        public override void Process(IServiceClient serviceClient, string sessionID)
        {
        }
        /// <summary>
        /// The protected dispose method.
        /// </summary>
        /// <param name="isDisposing">Indicated if the class is being disposed.</param>
        protected override void Dispose(bool isDisposing)
        {
            // Guarded so that repeated Dispose calls do not dispose the event twice.
            if (!_isDisposed)
            {
                if (isDisposing)
                {
                    StopPing();
                    if (_autoResetEvent != null)
                    {
                        _autoResetEvent.Dispose();
                    }
                }
                _isDisposed = true;
            }
        }
        #endregion //Implemented Methods

        #region Callback Method
        /// <summary>
        /// Method to call to get the Utility Ping Command.
        /// </summary>
        internal void pingServer(object stateInfo)
        {
            Meldanix.Types.Request request = new Meldanix.Types.Request();
            request.ServiceProvider = "Utility";
            // Each ping is sent through the Utility provider's Ping request, carrying the session
            // ID in its own token.
            request.Name = "Ping";
            
            AuthenticationToken token = new AuthenticationToken();
            token.AddParameter("sessionID", _sessionId);
            request.AuthenticationToken = token;
            
            // This list is built but the request itself is what gets executed.
            RequestList requestList = new RequestList();
            requestList.Add(request);
            
            try
            {
                // Validate raises an error on a failed response, which lands in the catch block.
                if (_validateServerResponse)
                {
                    Execute(_serviceClient, request).Validate();
                }
                else
                {
                    Execute(_serviceClient, request);
                }
            }
            catch(System.Exception e)
            {
                // Any failure stops all further pings; they resume only after another StartPing.
                StopPing();
                DiagnosticsLogger.WriteErrorMessage(e.Message);
            }

        }
        #endregion //Callback Methods
    }
}
