namespace Meldanix.Services.Client
{
    using System;
    using Meldanix.Logging;
	using Meldanix.Types;

    /// <summary>
    /// Results of a connect atempt, as returned from a <see cref="ConnectProcess"/> BeginConnect / EndConnect call.
    /// </summary>
    public class ConnectProcessResults
    {
        /// <summary>
        /// The SessionID given to the client by the service. 
        /// </summary>
        public string SessionId;

        /// <summary>
        /// Boolean flag if password expired.
        /// </summary>
        public bool PasswordExpired;

        /// <summary>
        /// Any <see cref="Meldanix.Types.ServiceError"/> encountered.
        /// </summary>
        public ServiceError Error;

        /// <summary>
        /// <see cref="ServiceLoginInformation"/>
        /// </summary>
        public ServiceLoginInformation ServiceLoginInformation;

        /// <summary>
        /// <see cref="Meldanix.Types.UserID"/>
        /// </summary>
        public long UserID;

        /// <summary>
        /// <see cref="Meldanix.Types.UserName"/>
        /// </summary>
        public string UserName;

        /// <summary>
        /// <see cref="Meldanix.Types.RealName"/>
        /// </summary>
        public string RealName;

        /// <summary>
        /// <see cref="Meldanix.Types.DisplayName"/>
        /// </summary>
        public string DisplayName;

        /// <summary>
        /// <see cref="Meldanix.Types.EmailAddress"/>
        /// </summary>
        public string EmailAddress;

        /// <summary>
        /// <see cref="Meldanix.Types.EmergencyOverride"/>
        /// </summary>
        public bool EmergencyOverride;

        /// <summary>
        /// <see cref="Meldanix.Types.UniqueID"/>
        /// </summary>
        public long UniqueID;

        /// <summary>
        /// The local client decryption algorithm used to decrypt the SessionID.
        /// </summary>
        public long EncryptionAlgorithm;

        /// <summary>
        /// The last time this specific user logged into the service.
        /// </summary>
        public DateTime LastLoginTime;
    }

    /// <summary>
    /// Connect Process class used for connection to OnBase Services.
    /// </summary>
    public abstract class ConnectProcessBase : IDisposable
    {
        /// <summary>
        /// Opaque caller data; never read by this class.
        /// </summary>
        private object _tag;
        private ServiceLoginInformation _sli;
        private bool _connectSuccess;
        private int _connectAttempts;
        private ConnectProcessResults _latestResults;

        /// <summary>
        /// Raised before each connect request so that listeners can set LicenseConsumeType on the
        /// arguments passed to the server.
        /// </summary>
        public event EventHandler<ConnectProcessLoginEventArgs> ConnectProcessLogin;

        /// <summary>
        /// Base class constructor.
        /// </summary>
        public ConnectProcessBase()
        {
            // Listeners are attached at construction so that ConnectProcessLogin is already wired
            // before the first connect.
            ClientDomain.LoadConnectProcessListeners(this);
        }

        /// <summary>
        /// Allows concrete implementations to insert header information to be transmitted
        /// when connecting.
        /// </summary>
        /// <param name="loginInfo"></param>
        /// <param name="throwExceptionOnError">Should this process throw exceptions, or suppress them until the connect response is returned.</param>
        protected ConnectClientProcess BuildConnectClientProcess(ServiceLoginInformation loginInfo, bool throwExceptionOnError = true)
        {
            // Both values must be present before anything is stored, so an invalid login leaves
            // the previous _sli unchanged.
            Guard.StringIsNotNullOrEmpty(loginInfo.ServiceLocation.DataSource, "datasource");
            Guard.StringIsNotNullOrEmpty(loginInfo.ServiceLocation.ServiceUrl, "serviceLoc");
            ConnectProcessLoginEventArgs arg = new ConnectProcessLoginEventArgs();
            if (ConnectProcessLogin != null)
            {
                ConnectProcessLogin(this, arg);
            }

            // Remembered so a successful response can be stamped with the login that produced it.
            _sli = loginInfo;

            return new ConnectClientProcess(_sli, arg, throwExceptionOnError);
        }

        /// <summary>
        /// Evalutes the service response for connection information.
        /// </summary>
        /// <param name="process">The client process used in the connection.</param>
        protected void ProcessResponse(ConnectClientProcess process)
        {
            // Stored even on failure, so ConnectProcessResults can hold an error result or null.
            _latestResults = process.ConnectProcessResults;

            //verify that we have a session ID, and there's no errors
            if (_latestResults != null
                && _latestResults.Error == null 
                && !string.IsNullOrEmpty(_latestResults.SessionId))
            {
                // Success needs a non-null result, no error, and a non-empty session ID; a missing
                // session ID with no error still counts as failure.
                _connectSuccess = true;
                // The attempt count resets only on success, so retries keep adding up across
                // failures.
                _connectAttempts = 0;
                // add the service login information to the results
                _latestResults.ServiceLoginInformation = _sli;
            }
            else
            {
                _connectSuccess = false;
            }
        }

        /// <summary>
        /// Connect process results, only available if the process throws exceptions.
        /// </summary>
        public ConnectProcessResults ConnectProcessResults
        {
            get { return _latestResults; }
        }

        /// <summary>
        /// Gets the connect success.
        /// </summary>
        public bool ConnectSuccess
        {
            get { return _connectSuccess; }
            protected set { _connectSuccess = value; }
        }

        /// <summary>
        /// Number of attempts.
        /// </summary>
        public int ConnectAttempts
        {
            get { return _connectAttempts; }
            protected set { _connectAttempts = value; }
        }

        /// <summary>
        /// Convenience value used to store anything you wish. May not be needed
        /// but if you would like javascript in your login to track this state
        /// then you can.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Method returns client information and session.
        /// </summary>
        public ServiceLoginInformation ServiceLoginInformation
        {
            get { return _sli; }
        }

        /// <summary>
        /// Free, close and dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
