using System;
using System.Globalization;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Core.Data;

namespace Meldanix.Core
{
    /// <summary>
    /// A signed-in user's connection to one data source: the user, the data source the core calls
    /// read and write, and what the session holds for them (cache, security overrides, workstation,
    /// licences).
    /// </summary>
    /// <remarks>
    /// A session is made by <see cref="Connect(AuthenticationProperties)"/>, or rebuilt from its
    /// auth token by a session store (<see cref="TrustedSession"/>). It lasts until
    /// <see cref="Disconnect"/> is called.
    /// </remarks>
    public partial class Session : Meldanix.ISession, Meldanix.Common.Core.API.ICommonSession, IDisposable
    {
        #region Fields

        private readonly string _dataSourceName;
        private readonly string _id;
        private readonly long _sessionID;

        /// <summary>
        /// The store the session is registered in; null means the default registry is used.
        /// </summary>
        internal readonly ISessionStore _sessionStore;

        internal AuthenticationProperties _authenticationProperties;
        internal User _user;

        /// <summary>
        /// True once the user and the access rights of the session are set.
        /// </summary>
        internal bool _isInitialized;
        internal bool _isDisposed;

        private readonly object _soaLock = new object();
        private readonly object _syncLock = new object();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Creates a session of the given data source under the given session number and auth token.
        /// </summary>
        /// <param name="dataSourceName">The data source the session reads and writes.</param>
        /// <param name="sessionID">The session number.</param>
        /// <param name="authTokenID">The auth token ID that identifies the session.</param>
        /// <param name="sessionStore">The store the session is kept in; null for the default registry.</param>
        internal Session(string dataSourceName, long sessionID, string authTokenID, ISessionStore sessionStore)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            _dataSourceName = dataSourceName;
            _sessionID = sessionID;
            _id = authTokenID;
            _sessionStore = sessionStore;
        }

        #endregion Constructors

        #region Events

        /// <summary>
        /// Raised once when the session is disconnected, before its resources are released.
        /// </summary>
        public event EventHandler<SessionDisconnectedEventArgs> SessionDisconnected;

        #endregion Events

        #region Identity

        /// <summary>The name of the data source the session reads and writes.</summary>
        public string DataSourceName
        {
            get { return _dataSourceName; }
        }

        /// <summary>The session's auth token ID, which finds the session again.</summary>
        public string ID
        {
            get { return _id; }
        }

        /// <summary>The session number in the data source.</summary>
        public long SessionID
        {
            get { return _sessionID; }
        }

        string Meldanix.ISession.SessionID
        {
            get { return _id; }
        }

        /// <summary>Gets this session's current user.</summary>
        /// <remarks>While a session user override is open, its user is returned.</remarks>
        public virtual User User
        {
            get
            {
                verifyNotDisposed();
                SessionSecurity security = _security;
                User overridingUser = security == null ? null : security.OverridingUser;
                return overridingUser ?? _user;
            }
            internal set { _user = value; }
        }

        IUser Meldanix.ISession.User
        {
            get { return User; }
        }

        /// <summary>The ID of the session's current user.</summary>
        public long UserID
        {
            get
            {
                User user = User;
                return user == null ? 0 : user.ID;
            }
        }

        /// <summary>
        /// The common core context is the offline (briefcase) data layer's; a connected session
        /// has none, and its providers are reached through its own Context.
        /// </summary>
        Meldanix.Common.Core.API.ICommonCoreContext Meldanix.Common.Core.API.ICommonSession.Context
        {
            get { throw new NotSupportedException("A connected session has no offline core data context."); }
        }

        /// <summary>The user name the session connected with.</summary>
        public string Username
        {
            get
            {
                AuthenticationProperties auth = Authentication;
                if (auth != null && !string.IsNullOrEmpty(auth.Username))
                {
                    return auth.Username;
                }
                User user = User;
                return user == null ? null : user.Name;
            }
        }

        /// <summary>The properties the session was authenticated with.</summary>
        public virtual AuthenticationProperties Authentication
        {
            get { return _authenticationProperties; }
        }

        /// <summary>How the session was authenticated.</summary>
        public AuthenticationMethod HowSessionAuthenticated { get; internal set; }

        /// <summary>
        /// How the user was authenticated before the session was connected with a pre-authenticated
        /// login (an access token or a trusted service).
        /// </summary>
        public AuthenticationMethod PreAuthenticationMethod { get; internal set; }

        /// <summary>
        /// True when the session was connected with properties signed by a trusted caller.
        /// </summary>
        public bool IsTrusted { get; internal set; }

        /// <summary>Lock taken around service requests run on this session.</summary>
        public object SoaLock
        {
            get { return _soaLock; }
        }

        /// <summary>Lock that guards the session's own state against concurrent callers.</summary>
        public object SyncLock
        {
            get { return _syncLock; }
        }

        #endregion Identity

        #region ContextLibrary members

        private CultureInfo _currentCultureInfo;

        /// <summary>
        /// Culture used for validating numbers, dates, currency and localizable strings. While a
        /// culture override is open, its culture is returned.
        /// </summary>
        public CultureInfo CurrentCultureInfo
        {
            get
            {
                SessionSecurity security = _security;
                CultureInfo overridingCulture = security == null ? null : security.OverridingCulture;
                return overridingCulture ?? _currentCultureInfo ?? CultureInfo.CurrentCulture;
            }
            set { _currentCultureInfo = value; }
        }

        private static readonly string[] _noCollectionSpecifiers = new string[0];

        /// <summary>
        /// The collection specifiers of the session; a core session has none.
        /// </summary>
        public string[] CollectionSpecifierList
        {
            get { return _noCollectionSpecifiers; }
        }

        /// <summary>
        /// The provider of the session's credentials; a core session keeps none apart from its
        /// authentication properties.
        /// </summary>
        public ISessionCredentialsProvider CredentialsProvider
        {
            get { return null; }
        }

        /// <summary>The code page used for varchar values, when one is set.</summary>
        public object VarcharEncodingCodePage { get; set; }

        #endregion ContextLibrary members

        #region Revocation

        private ISessionDataAccess getSessionDataAccess()
        {
            return _sessionStore as ISessionDataAccess
                ?? SessionDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
        }

        /// <summary>
        /// Returns whether the session's auth token has been removed from the session store.
        /// </summary>
        public bool IsRevoked()
        {
            if (_isDisposed)
            {
                return true;
            }
            return getSessionDataAccess().IsRevoked(_id);
        }

        /// <summary>
        /// Disconnects the session if its access has been revoked.
        /// </summary>
        /// <returns>True if the session was revoked and is now disconnected.</returns>
        public bool DisconnectIfRevoked()
        {
            if (_isDisposed)
            {
                return true;
            }
            if (IsRevoked())
            {
                Disconnect();
                return true;
            }
            return false;
        }

        #endregion Revocation

        #region Disconnect and disposal

        /// <summary>
        /// Disconnects this session and releases all resources.
        /// </summary>
        /// <remarks>
        /// After this call the object is disposed, and later member calls throw.
        /// </remarks>
        public virtual void Disconnect()
        {
            if (_isDisposed)
            {
                return;
            }
            cleanUpSessionResources();
            Dispose();
        }

        /// <summary>
        /// Releases the session's resources; a connected session is disconnected first.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when the session is disposed: a session this object connected is ended in the
        /// data source (see <see cref="cleanUpSessionResources"/>), then its memory is dropped.
        /// </summary>
        /// <param name="disposing">True if managed resources should be released.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    try
                    {
                        cleanUpSessionResources();
                    }
                    finally
                    {
                        cleanUpVariables();
                    }
                }
                _isDisposed = true;
            }
        }

        /// <summary>
        /// Throws if the session has been disposed.
        /// </summary>
        internal void verifyNotDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        private bool _resourcesCleaned;

        /// <summary>
        /// Ends the session in the data source: raises <see cref="SessionDisconnected"/> (the licence
        /// manager frees the session's licences there), removes the session's locks and its auth
        /// token, and ends its security overrides.
        /// </summary>
        internal void cleanUpSessionResources()
        {
            if (_resourcesCleaned)
            {
                return;
            }
            _resourcesCleaned = true;

            try
            {
                SessionDisconnected?.Invoke(this, new SessionDisconnectedEventArgs(this));
            }
            finally
            {
                ISessionDataAccess dataAccess = getSessionDataAccess();
                if (_user != null)
                {
                    dataAccess.CleanupSessionLocks(this);
                }
                if (!string.IsNullOrWhiteSpace(_id))
                {
                    dataAccess.Remove(_id);
                }
            }
        }

        /// <summary>
        /// Drops what the session holds in memory.
        /// </summary>
        internal void cleanUpVariables()
        {
            if (_security != null)
            {
                _security.Dispose();
            }
            if (_cache != null)
            {
                _cache.Dispose();
                _cache = null;
            }
            _user = null;
            _workstation = null;
        }

        #endregion Disconnect and disposal
    }
}
