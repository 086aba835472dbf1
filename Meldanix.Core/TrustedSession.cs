using Meldanix.Types;
using FenteLor;
using Meldanix.WebBrowser.HtmlObjects;
using Meldanix.Localization;
using Meldanix.Core.License;
using Meldanix.Common;
using Meldanix.Authentication;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.Core
{
    /// <summary>
    /// A <see cref="Meldanix.Core.Session">Session</see> with specific inputted values.
    /// </summary>
    /// <remarks>
    /// <strong>NOTE:</strong> This <see cref="Session">Session</see> implementation will not expire until the <see cref="TrustedSession.Disconnect">Disconnect</see>
    /// method is called manually.
    /// </remarks>
    public sealed class TrustedSession : Session
    {
        private readonly long _userID;

        /// <summary>
        /// Instantiates a new instance of <see cref="TrustedSession" /> with specific inputted values.
        /// </summary>
        /// <param name="dataSourceName">The unique datasource name</param>
        /// <param name="authtoken">The <see cref="FenteLor.authtoken" />, provided OnBase</param>
        /// <param name="sessionStore">When set, will be used as the session data access for methods called on session.
        /// A null value indicates methods will use call the default session registry.</param>
        public TrustedSession(string dataSourceName, authtoken authtoken, ISessionStore sessionStore)
            : base(dataSourceName, authtoken.sessionid, authtoken.authtokenid, sessionStore)
        {
            // These guards run after the base constructor, which has already read
            // authtoken.sessionid. A null authtoken therefore throws a NullReferenceException in
            // the base call before this guard can report it.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(authtoken, nameof(authtoken));
            Guard.VerifyArgumentGreaterThanZero(authtoken.sessionid, "sessionid");
            Guard.StringIsNotNullOrWhitespace(authtoken.authtokenid, "authtokenid");
            Guard.VerifyArgumentGreaterThanZero(authtoken.usernum, "usernum");

            // Only the user number is kept; the User object is loaded lazily on first access.
            _userID = authtoken.usernum;
            // Mark the access rights and user as initialized as there is an existing auth token and not logging in.
            _isInitialized = true;
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="TrustedSession" /> with specific inputted values.
        /// </summary>
        /// <param name="dataSourceName">The unique data source </param>
        /// <param name="sessionID">The <see cref="Session.ID" /></param>
        /// <param name="authTokenID">The auth token value</param>
        /// <param name="usernum">The unique user ID</param>
        /// <param name="sessionStore">When set, will be used as the session data access for methods called on session.
        /// A null value indicates methods will use call the default session registry.</param>
        internal TrustedSession(string dataSourceName, long sessionID, string authTokenID, long usernum, ISessionStore sessionStore)
            : base(dataSourceName, sessionID, authTokenID, sessionStore)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentGreaterThanZero(sessionID, "sessionID");
            Guard.StringIsNotNullOrWhitespace(authTokenID, "authTokenID");
            Guard.VerifyArgumentGreaterThanZero(usernum, "usernum");

            _userID = usernum;
            // Mark the access rights and user as initialized as there is an existing auth token and not logging in.
            _isInitialized = true;
        }

        /// <summary>
        /// Instantiates a new instance of <see cref="TrustedSession" /> with specific inputted values.
        /// </summary>
        /// <param name="dataSourceName">The unique data source </param>
        /// <param name="sessionID">The <see cref="Session.ID" /></param>
        /// <param name="authTokenID">The auth token value</param>
        /// <param name="sessionStore">When set, will be used as the session data access for methods called on session.
        /// A null value indicates methods will use call the default session registry.</param>
        internal TrustedSession(string dataSourceName, long sessionID, string authTokenID, ISessionStore sessionStore)
            : base(dataSourceName, sessionID, authTokenID, sessionStore)
        {
        }

        #region Authentication Methods

        /// <summary>
        /// Gets the authentication properties for this <see cref="Session"/>.
        /// </summary>
        public override AuthenticationProperties Authentication
        {
            get
            {
                // Loaded once and then reused. With a null session store this returns null, and
                // because nothing is cached, each access tries again.
                return _authenticationProperties ?? (_authenticationProperties = _sessionStore?.GetAuthenticationProperties(ID));

            }
        }
        #endregion

        /// <summary>
        /// Disconnects this <see cref="Session">Session</see> and releases all resources.
        /// </summary>
        /// <remarks>
        /// After this call, this object will be disposed, and future method calls will result in an
        /// exception being thrown.
        /// </remarks>
        public override void Disconnect()
        {
            // The session is attached to the license manager before resources are released and the
            // object is disposed; the order of these calls is kept as shown.
            LicenseManager.GetLicenseManager(DataSourceName).AttachSession(this);
            cleanUpSessionResources();
            Dispose();
        }

        /// <summary>Gets this session's current <see cref="User">User</see>.</summary>
        /// <value>
        /// A <see cref="User">User</see> object representing the current user for this session.
        /// </value>
        public override User User
        {
            get
            {
                verifyNotDisposed();
                // Reads the user from the data source once, using _userID. The internal setter can
                // preload the user and skip that read.
                return _user ?? (_user = User.FromID(DataSourceName, _userID));
            }
            internal set { _user = value; }
        }

        /// <summary>
        /// Called when the <see cref="TrustedSession"/> is disposed.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be released; otherwise false if
        /// only unmanaged resources should be released, which should only
        /// be the case if called by a finalizer.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Repeated Dispose calls do nothing after the first. A finalizer call with disposing
            // false only marks the object as disposed.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    cleanUpVariables();
                }
                _isDisposed = true;
            }
        }
    }
}
