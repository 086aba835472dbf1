using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Unity.Services.MeldanixServices;

namespace Meldanix.Unity
{
    /// <summary>
    /// A connection to a Unity server session: the entry point of the Unity API. Connect with
    /// <see cref="Connect"/>; dispose the application to disconnect the session.
    /// </summary>
    public sealed class Application : IDisposable
    {
        private const string IconCacheKeyPrefix = "Icon";

        private readonly IApplicationOptions _options;
        private readonly CoreContext _coreContext;
        private ConfigurationManager _configuration;
        private Core _core;
        private User _currentUser;
        private Meldanix.Unity.DocumentComposition.DocumentComposition _documentComposition;
        private Meldanix.Unity.PhysicalRecords.PhysicalRecords _physicalRecords;
        private Cache _privateSessionCache;
        private Cache _publicDatasourceCache;
        private Cache _publicSessionCache;
        private SystemProperties _systemProperties;
        private Meldanix.Unity.Workflow.Workflow _workflow;
        private Meldanix.Unity.WorkView.WorkView _workView;
        private bool _connectionClosed;
        private bool _isDisposed;

        /// <summary>
        /// Raised with the session ID when the connection to the session is closed.
        /// </summary>
        public event Action<string> Disconnected;

        internal Application(IApplicationOptions options)
        {
            if (options == null)
            {
                throw ArgumentExceptions.ObjectNull("options");
            }

            _options = options;
            TranslationSettings = options.TranslationSettings ?? new TranslationSettings(
                string.IsNullOrEmpty(CultureInfo.CurrentUICulture.Name) ? "en-US" : CultureInfo.CurrentUICulture.Name);

            _coreContext = new CoreContext(this);
            ((ICoreContext)_coreContext).ServiceClient = options.ServiceClient;
            _coreContext.AuthenticationToken = options.AuthenticationToken;

            _systemProperties = options.SystemProperties;
            _privateSessionCache = options.PrivateSessionCache ?? new Cache();
            _publicSessionCache = options.PublicSessionCache;
            _publicDatasourceCache = options.PublicDatasourceCache;

            Diagnostics = new Diagnostics(options.LoggingWriter)
            {
                SessionID = SessionID,
                Datasource = options.SystemProperties?.DatasourceName
            };
            Diagnostics.Start();

            StaticCacheManager = new StaticCacheManager(this, options.EnableStaticCaching);
            StaticCacheManager.LanguageCode = TranslationSettings.LanguageCode;
            StaticCacheManager.Initialize();
        }

        #region Properties

        /// <summary>
        /// The configuration items and connection strings available to this application.
        /// </summary>
        public ConfigurationManager Configuration
        {
            get { return _configuration ?? (_configuration = new ConfigurationManager(_options.ConfigurationItems, _options.ConnectionStrings)); }
        }

        /// <summary>
        /// The root of the core subsystems: documents, document types, keywords, users.
        /// </summary>
        public Core Core
        {
            get { return _core ?? (_core = new Core(this)); }
        }

        internal ICoreContext CoreContext
        {
            get { return _coreContext; }
        }

        /// <summary>
        /// The user logged in to this session, read from the server on first use.
        /// </summary>
        public User CurrentUser
        {
            get
            {
                if (_currentUser == null)
                {
                    _currentUser = CoreContext.SessionServiceAccess.GetCurrentUser();
                    Diagnostics.UserName = _currentUser?.Name;
                }

                return _currentUser;
            }
        }

        /// <summary>
        /// Writes diagnostic messages for this application.
        /// </summary>
        public Diagnostics Diagnostics { get; }

        /// <summary>
        /// The document composition subsystem.
        /// </summary>
        public Meldanix.Unity.DocumentComposition.DocumentComposition DocumentComposition
        {
            get { return _documentComposition ?? (_documentComposition = new Meldanix.Unity.DocumentComposition.DocumentComposition(this)); }
        }

        /// <summary>
        /// The document locks this application holds; a lock removes itself when released.
        /// </summary>
        internal List<DocumentLock> DocumentLocks { get; } = new List<DocumentLock>();

        /// <summary>
        /// Whether the application is still connected to its session on the server. Throws
        /// <see cref="ObjectDisposedException"/> once the application is disposed.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                ThrowIfDisposed();
                return !_connectionClosed && CoreContext.SessionServiceAccess.Ping();
            }
        }

        /// <summary>
        /// The physical records subsystem.
        /// </summary>
        public Meldanix.Unity.PhysicalRecords.PhysicalRecords PhysicalRecords
        {
            get { return _physicalRecords ?? (_physicalRecords = new Meldanix.Unity.PhysicalRecords.PhysicalRecords(this)); }
        }

        internal Cache PrivateSessionCache
        {
            get { return _privateSessionCache; }
        }

        /// <summary>
        /// The ID of the server session, as carried on the authentication token of every request.
        /// Setting it points all later requests at that session.
        /// </summary>
        public string SessionID
        {
            get { return CoreContext.AuthenticationToken?["sessionId"] as string; }
            internal set
            {
                AuthenticationToken token = new AuthenticationToken();
                if (value != null)
                {
                    token.AddParameter("sessionId", value);
                }

                CoreContext.AuthenticationToken = token;
                Diagnostics.SessionID = value;
            }
        }

        /// <summary>
        /// The service client through which requests reach the server.
        /// </summary>
        public IServiceClient ServiceClient
        {
            get { return CoreContext.ServiceClient; }
            set { CoreContext.ServiceClient = value; }
        }

        internal StaticCacheManager StaticCacheManager { get; }

        /// <summary>
        /// Properties of the server's system, read from the server when the connect did not
        /// supply them.
        /// </summary>
        public SystemProperties SystemProperties
        {
            get { return _systemProperties ?? (_systemProperties = SystemProperties.Create(this)); }
        }

        /// <summary>
        /// The language settings sent with each request.
        /// </summary>
        public TranslationSettings TranslationSettings { get; }

        /// <summary>
        /// The workflow subsystem.
        /// </summary>
        public Meldanix.Unity.Workflow.Workflow Workflow
        {
            get { return _workflow ?? (_workflow = new Meldanix.Unity.Workflow.Workflow(this)); }
        }

        /// <summary>
        /// The WorkView subsystem.
        /// </summary>
        public Meldanix.Unity.WorkView.WorkView WorkView
        {
            get { return _workView ?? (_workView = new Meldanix.Unity.WorkView.WorkView(this)); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Connects to a server session with the given authentication properties.
        /// </summary>
        public static Application Connect(AuthenticationProperties authenticationProperties)
        {
            if (authenticationProperties == null)
            {
                throw ArgumentExceptions.ObjectNull("authenticationProperties");
            }

            IApplicationOptions options = authenticationProperties.ConnectAndGetIntegrationApplicationOptions(new ConnectServiceAccess());
            return new Application(options);
        }

        /// <summary>
        /// Creates properties to connect with a user name and password to a data source.
        /// </summary>
        public static OnBaseAuthenticationProperties CreateOnBaseAuthenticationProperties(string url, string username, string password, string datasource)
        {
            return new OnBaseAuthenticationProperties(url, username, password, datasource);
        }

        /// <summary>
        /// Creates properties to connect to an existing session by its ID.
        /// </summary>
        public static SessionIDAuthenticationProperties CreateSessionIDAuthenticationProperties(string url, string sessionID, bool isDisconnectEnabled)
        {
            return new SessionIDAuthenticationProperties(url, sessionID)
            {
                IsDisconnectEnabled = isDisconnectEnabled
            };
        }

        /// <summary>
        /// Marks the connection closed and raises <see cref="Disconnected"/>; called when the
        /// server no longer knows the session.
        /// </summary>
        internal void CloseConnection()
        {
            if (_connectionClosed)
            {
                return;
            }

            _connectionClosed = true;
            Disconnected?.Invoke(SessionID);
        }

        /// <summary>
        /// Disconnects the session when this application may do so. A second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }

            try
            {
                if (_options.CanDisconnect && !_connectionClosed)
                {
                    CoreContext.SessionServiceAccess.Disconnect();
                }
            }
            finally
            {
                _isDisposed = true;
                CloseConnection();
            }
        }

        /// <summary>
        /// The bitmap of an icon, read from the server once per session and then kept in the
        /// private session cache.
        /// </summary>
        internal byte[] GetCachedIcon(long id)
        {
            string key = IconCacheKeyPrefix + id.ToString(CultureInfo.InvariantCulture);
            object icon;
            if (PrivateSessionCache.TryGetItem(key, out icon))
            {
                return (byte[])icon;
            }

            byte[] bytes;
            using (PageData pageData = CoreContext.DataProviderServiceAccess.GetIcon(id))
            using (MemoryStream memoryStream = new MemoryStream())
            {
                pageData.Stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }

            lock (PrivateSessionCache.SyncRoot)
            {
                PrivateSessionCache[key] = bytes;
            }

            return bytes;
        }

        internal bool HasPasswordExpired()
        {
            return CoreContext.SessionServiceAccess.HasPasswordExpired();
        }

        /// <summary>
        /// Lets go of the caches shared with other applications; they are not disposed here.
        /// </summary>
        internal void ReleaseCaches()
        {
            _publicSessionCache = null;
            _publicDatasourceCache = null;
        }

        private void ThrowIfDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(nameof(Application));
            }
        }

        #endregion
    }
}
