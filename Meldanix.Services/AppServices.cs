/*
 * Keeps a process-wide table of connected sessions keyed by session ID, and a table of session
 * pools keyed by data source, user, password and institution. Connect opens a session through the
 * core library, and MapSession stores it and hooks its disconnect event so that
 * OnSessionDisconnected or Disconnect can later drop it through UnmapSession. Lookups go through
 * getMappedSession, which can refresh the last-accessed time and, when given a data source name,
 * rebuild a missing session from that database. The static constructor may register a shared-timer
 * listener that disconnects idle sessions, and End disconnects every session at shutdown. All
 * state is in static fields, and the lookup, insert and timer paths serialize on _syncObject.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;
using System.Web;
using System.Web.Configuration;
using System.Web.Security;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Data.Database;
using Meldanix.Logging;
using static Meldanix.Services.Configuration;
using Microsoft.Extensions.Logging;

// ThreadSafe.
namespace Meldanix.Services
{

    /// <summary>
    /// Instances hold no state of their own because every field is static, so the `new
    /// AppServices()` calls in the timer and shutdown paths act on the same session table that
    /// callers use.
    /// </summary>
    public class AppServices
    {
        // Maps user sessions to a shared connection pool
        static class SessionPoolManager
        {
            #region Private Members
            /// <summary>
            /// Holds one pool per distinct key built in GetPool; the only write is the store after
            /// creation, so a pool stays here once created.
            /// </summary>
            private static ConcurrentDictionary<string, Pool<Meldanix.Core.Session>> _poolTable =
                new ConcurrentDictionary<string, Pool<Meldanix.Core.Session>>();
            /// <summary>
            /// Serializes pool creation so that two callers racing on the same key build only one
            /// pool; plain reads go through the ConcurrentDictionary without taking it.
            /// </summary>
            private static object _syncObject = new object();
            #endregion

            #region Factory Methods

            // Method to get a pool given its configuration.
            internal static Pool<Meldanix.Core.Session> GetPool(string dataSourceName, string userName, string password, Dictionary<string, string> dictionary) {
                // institutionId stays null when no dictionary is given and becomes "" when the
                // dictionary lacks the key; both concatenate as empty, so the pool key ends in ":"
                // either way.
                string institutionId = null;
                bool hasInstitutionId = false;
                if (dictionary != null) {
                    hasInstitutionId = dictionary.TryGetValue("InstitutionID", out institutionId);
                    if (!hasInstitutionId) {
                        institutionId = "";
                    }
                }

                if (string.IsNullOrEmpty(dataSourceName) || string.IsNullOrEmpty(userName) ||
                    string.IsNullOrEmpty(password)) {
                    throw new ApplicationException("Cannot create a session pool without a data source, user name, and password.");
                }
                Pool<Meldanix.Core.Session> pool = null;
                // Example: data source "Prod", user "svc", password "pw" and InstitutionID "7"
                // give "Prod:svc:pw:7", and with no dictionary they give "Prod:svc:pw:". The
                // trustedAPI and servicelogin entries are not part of the key, so a later call
                // with the same credentials but different properties gets the pool built by the
                // first call.
                string poolKey = dataSourceName + ":" + userName + ":" + password + ":" + institutionId;

                // Double-checked lookup: the first check avoids the lock on the common path, and
                // the second, inside the lock, catches a pool another thread stored after the
                // first check failed.
                if (!_poolTable.TryGetValue(poolKey, out pool)) {
                    lock (_syncObject) {
                        if (!_poolTable.TryGetValue(poolKey, out pool)) {
                            // The institution appears in the log only when the key was actually
                            // present, so the "" substituted for a missing key is never logged as
                            // an institution.
                            string institutionMsg = hasInstitutionId ? ", Institution: '" + institutionId + "'" : "";
                            Logger.ILogger.LogTraceProfile(LogLevel.Information,
                                "Creating session pool for datasource '" + dataSourceName + "', user '" + userName +
                                "'" + institutionMsg);
                            Meldanix.Core.AuthenticationProperties authProperties = new AuthenticationProperties {
                                Datasource = dataSourceName,
                                Username = userName,
                                Password = password,
                            };
                            // Runs only when the key was present; a value that is not a valid
                            // 64-bit integer, such as "", throws here inside the lock, and no pool
                            // is stored for the key.
                            if (hasInstitutionId) {
                                authProperties.InstitutionID = Convert.ToInt64(institutionId);
                            }

                            if (dictionary != null) {
                                string trustedAPIString;
                                // The trustedAPI string is handed to the auth properties to fill
                                // the signed properties; servicelogin goes through Boolean.Parse,
                                // which accepts only "true" or "false" (case-insensitive) and
                                // throws on anything else. GetDefaultPool passes "true".
                                if (dictionary.TryGetValue("trustedAPI", out trustedAPIString)) {
                                    authProperties.ReadSignedPropertyString(trustedAPIString);
                                }

                                string serviceLogin;
                                if (dictionary.TryGetValue("servicelogin", out serviceLogin)) {
                                    authProperties.SignedProperties.ServiceLogin = Boolean.Parse(serviceLogin);
                                }
                           }

                            // The classification is set only when ManageElecDocsServerLicense has
                            // no effective copies: for example, server 0 and agent 3 give
                            // DeviceMa, while server 0 and agent 0 give DeviceCase. With any
                            // server copies licensed, the classification is left as the auth
                            // properties already hold it.
                            Meldanix.Core.License.ProductList productList = Meldanix.Core.License.Product.GetProducts(dataSourceName);
                            Meldanix.Core.License.Product foundProductType = productList.FindByProductType(ProductType.ManageElecDocsServerLicense);
                            if(foundProductType.EffectiveCopiesLicensed <= 0) {
                                if(productList.FindByProductType(ProductType.ManageAgent).EffectiveCopiesLicensed > 0)
                                {
                                    authProperties.SignedProperties.ProductClassificationType = Meldanix.Core.AuthenticationProperties.ProductClassificationType.DeviceMa;
                                }
                                else
                                {
                                    authProperties.SignedProperties.ProductClassificationType = Meldanix.Core.AuthenticationProperties.ProductClassificationType.DeviceCase;
                                }
                            }

                                // The pool size limits come from configuration, and the resource
                                // manager carries the auth properties built above.
                                long minSessions = Config.Pool.MinSessionPool;
                            
                            long maxSessions = Config.Pool.MaxSessionPool;
                            pool = new Pool<Meldanix.Core.Session>(new SessionPoolResourceManager(authProperties), minSessions, maxSessions);
                            // Initialize runs before the pool is stored, so a thread on the
                            // lock-free fast path can only ever get a pool that is already
                            // initialized.
                            pool.Initialize();
                            _poolTable[poolKey] = pool;
                        }
                    }
                }
                // This is either the existing pool or the new one; creation either stores a pool
                // or throws, so null is not returned.
                return pool;
            }

            #endregion
        }
        #region Private Members
        // Guid to session hashtable
        private static Dictionary<string, MappedSession> _sessions = new Dictionary<string, MappedSession>();

        // Used for synchronizing access to the session management code
        private static object _syncObject = new object();

        // Session inactivity timeout
        private static TimeSpan _timeOut = TimeSpan.MaxValue;

        // signed property collection used when service login is true.
        private static readonly Dictionary<string, string> _serviceLoginMapping = new Dictionary<string, string> {
            {"servicelogin", "true"},
        };
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, before the type is first used. Because initTimer rethrows, a failure there
        /// makes the type initializer fail, and every later use of AppServices throws
        /// TypeInitializationException.
        /// </summary>
        static AppServices()
        {
            // Initialize the timer thread so it can clean up orphaned sessions
            initTimer();
        }
        #endregion

        #region Private Methods

        // Did this to allow mocking adding and removing sessions
        internal class MappedSession
        {

            #region Constructor

            /// <summary>
            /// LastAccessed is stamped at creation, so a newly added session gets a full timeout
            /// window before the timer can expire it.
            /// </summary>
            internal MappedSession(Meldanix.Core.Session session, bool netSession)
            {
                _session = session;
                _lastAccessed = DateTime.Now;
                _netSession = netSession;
            }
            #endregion

            #region properties
            public bool NetSession
            {
                get { return _netSession; }
            }

            public Meldanix.Core.Session Session
            {
                get { return _session; }
            }

            /// <summary>
            /// getMappedSession writes this on refreshing lookups, and onTimerElapsed compares it
            /// against _timeOut.
            /// </summary>
            public DateTime LastAccessed
            {
                get { return _lastAccessed; }
                set { _lastAccessed = value; }
            }
            #endregion

            private Meldanix.Core.Session _session;
            private DateTime _lastAccessed;
            private bool _netSession;
        }

        /// <summary>
        /// Expiry is enabled only when Config.SessionTimeout is on and the sessionState timeout is
        /// positive; otherwise no listener is registered and _timeOut stays TimeSpan.MaxValue.
        /// </summary>
        private static void initTimer()
        {
            try
            {
                if (Config.SessionTimeout)
                {
                    long minutes = 0;
                    try
                    {
                        SessionStateSection sessionState = WebConfigurationManager.GetWebApplicationSection("system.web/sessionState") as SessionStateSection;
                        if (sessionState != null)
                        {
                            if (sessionState.Timeout.TotalMinutes > 0)
                            {
                                // The fractional part of the timeout is dropped, then 5 is added
                                // with a floor of 10. Example: a 20-minute timeout gives 25, and a
                                // 3-minute timeout gives max(8, 10) = 10.
                                minutes = Math.Max((long)sessionState.Timeout.TotalMinutes + 5, 10);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure to read the section is only logged; minutes stays 0, which
                        // turns expiry off instead of failing startup.
                        Logger.ILogger.LogTraceProfile(LogLevel.Information, "Error occurred while determining timeout. Cause: " + e);
                    }

                    if (minutes != 0)
                    {
                        // The listener period is half the expiry with integer division, so 25
                        // minutes gives 12. This makes a session become eligible within about half
                        // a period of passing its timeout.
                        SharedTimer.RegisterTimerListener(
                            minutes > 2 ? Convert.ToUInt16(minutes/2) : (ushort) 1, onTimerElapsed);
                        _timeOut = new TimeSpan(0, Convert.ToInt32(minutes), 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is recorded and then rethrown, which makes the static constructor
                // fail.
                ErrorViewerWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// The lock is held for the whole sweep, including the disconnects. Disconnect reaches
        /// UnmapSession, which takes the same lock on the same thread; Monitor locks are reentrant,
        /// so this does not deadlock.
        /// </summary>
        private static void onTimerElapsed(object sender, ElapsedEventArgs e)
        {
            lock (_syncObject)
            {
                // Check for orphaned sessions (not accessed within timeout period)
                List<string> asynchBrokers = new List<string>();
                // IDs are gathered first and acted on afterwards, because Disconnect removes
                // entries, and changing a Dictionary while enumerating it throws.
                foreach (MappedSession ms in _sessions.Values)
                {
                    // Example: last accessed at 10:00 with a 25-minute timeout, the session is
                    // collected on the first tick after 10:25.
                    if (ms.LastAccessed.Add(_timeOut) < DateTime.Now)
                    {
                        asynchBrokers.Add(ms.Session.ID);
                    }
                }
                AppServices svc = new AppServices();
                foreach (string key in asynchBrokers)
                {
                    // The desktop utility gets the first attempt, and svc.Disconnect runs only
                    // when it returns false. The expiry is logged in both cases.
                    if (!Meldanix.Desktop.DesktopSOAUtility.DisconnectDesktop(key))
                    {
                        // disconnecting an orphan
                        svc.Disconnect(key);
                    }
                    // this session was orphaned
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Session " + key + " expired and was disconnected.");
                }
            }
        }

        // Disconnect any active sessions (and close connections to DB)
        //  Called when web service shuts down.
        private static void DisconnectAllSessions()
        {
            // Keys are copied to an array before the loop because Disconnect removes entries from
            // _sessions.
            AppServices svc = new AppServices();
            string[] keys = new string[_sessions.Keys.Count];
            _sessions.Keys.CopyTo(keys, 0);
            foreach (string key in keys)
            {
                // Each session has its own try, so a failing disconnect is recorded and the loop
                // continues with the rest.
                try
                {
                    if (!Meldanix.Desktop.DesktopSOAUtility.DisconnectDesktop(key))
                    {
                        svc.Disconnect(key);
                    }

                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Session '" + key + "' was disconnected during Application Shutdown.");
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Failed to disconnect session '" + key + "' during Application Shutdown.");
                }
            }
        }
        #endregion

        #region Public Methods

        // Get the pool.
        public static Pool<Meldanix.Core.Session> GetPool(string dataSourceName, string userName, string password) {
            // Passing null properties means an empty institution part in the pool key and no
            // signed properties.
            return GetPool(dataSourceName, userName, password, null);
        }

        // Get the default pool.
        public static Pool<Meldanix.Core.Session> GetDefaultPool() {
            // The default pool uses the dmsDataSource app setting, the configured service
            // credentials and the shared servicelogin=true mapping, which SessionPoolManager only
            // reads.
            Meldanix.Services.Configuration.PoolConfig.ServiceLogin svcLogin = Meldanix.Services.Configuration.Config.Pool.DefaultServiceLogin;
            return GetPool(ConfigurationManager.AppSettings["dmsDataSource"], svcLogin.Username, svcLogin.Password, _serviceLoginMapping);
        }

        // Get the pool given datasource, username and password
        public static Pool<Meldanix.Core.Session> GetPool(string dataSourceName, string userName, string password, Dictionary<string, string> properties) {
            // Only the data source falls back to the dmsDataSource setting; an empty user name or
            // password still makes SessionPoolManager throw.
            if (string.IsNullOrEmpty(dataSourceName)) {
                dataSourceName = ConfigurationManager.AppSettings["dmsDataSource"];
            }
            // Get the Pool
            return SessionPoolManager.GetPool(dataSourceName, userName, password, properties);
        }

        // Called by global.asax to correctly shut down connections to the database
        public static void End()
        {
            // Disconnect any outstanding sessions
            DisconnectAllSessions();
        }

        // Get the session from the memory store.
        public Session GetSession(string sessionId) {
            Session session;
            // The lookup is memory-only because no data source is passed, and it refreshes
            // LastAccessed. A missing or revoked session is purged and then throwSessionException
            // always throws, so this method never returns null.
            if (!TryGetSession(sessionId, out session) || session.IsRevoked()) {
                // Remove the session from memory and from the auth token table of each data source
                DeleteSession(sessionId);
                throwSessionException(sessionId);
            }

            return session;
        }

        // Get a stateless session based on the session id and data source.
        public Session GetStatelessSession(string sessionId, string datasource) {
            // An empty or null ID is rejected before any lookup.
            Guard.StringIsNotNullOrEmpty(sessionId, "sessionId");

            // Passing the data source lets a session that is missing from memory be reloaded from
            // that database and re-registered.
            MappedSession mappedSession = getMappedSession(sessionId, datasource, true);
            if (mappedSession == null || mappedSession.Session.IsRevoked()) {
                Session session = (mappedSession == null) ? null : mappedSession.Session;
                // For a revoked session, its token is removed from its own data source first;
                // DeleteSession then clears memory and every valid configured data source.
                if (session != null) {
                    SessionService service = new SessionService(session.DataSourceName);
                    service.Remove(session.ID);
                }
                DeleteSession(sessionId);
                throwSessionException(sessionId);
            }

            return mappedSession.Session;
        }

        // See TryGetSessionWithoutUpdatingLastAccessedTime
        public Session GetSessionWithoutUpdatingLastAccessedTime(string sessionId) {
            Session session;
            // The same as GetSession except that LastAccessed is left alone, so this call does not
            // keep a session alive against the timer.
            if (!TryGetSessionWithoutUpdatingLastAccessedTime(sessionId, out session) || session.IsRevoked()) {
                DeleteSession(sessionId);
                throwSessionException(sessionId);
            }

            return session;
        }

        private void DeleteSession(Meldanix.Core.Session session) {
            _sessions.Remove(session.ID);
            Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Disconnecting session for sessionID: " + session.ID + ". Session is not cached or on dranerel.authtoken table.");
            session.Disconnect();
        }
        
        /// <summary>
        /// The in-memory entry is removed under the lock first. Then one background task per
        /// configured connection string removes the auth token from each data source that
        /// DatabasePropertiesCache accepts.
        /// </summary>
        private void DeleteSession(string sessionId) {
            lock (_syncObject)
            {
                _sessions.Remove(sessionId);
            }

            foreach (ConnectionStringSettings connectionString in ConfigurationManager.ConnectionStrings) {
                // The tasks are not awaited, so this method, and the caller's throw after it, can
                // finish before any removal completes, and an exception inside a task does not
                // reach the caller. Each lambda captures its own connectionString because a
                // foreach variable is fresh on each iteration.
                Task.Run(() => {
                    string datasource = connectionString.Name;
                    if (DatabasePropertiesCache.IsValidDataSource(datasource)) {
                        SessionService service = new SessionService(datasource);
                        service.Remove(sessionId);
                        Logger.ILogger.LogTraceProfile(
                            "attempting to remove authtoken {0} from data source {1}", new object[] { sessionId, datasource });
                    }
                    else
                    {
                        Logger.ILogger.LogTraceProfile(
                            "can not remove authtoken {0} -- data source {1} is not valid.", new object[] { sessionId, datasource });
                    }
                });
            }
            Meldanix.Logging.Logger.ILogger.LogTraceProfile(LogLevel.Trace, "Disconnecting session for sessionID: " + sessionId + ". Session is not cached or on dranerel.authtoken table.");
        }

        /// <summary>
        /// Returns false instead of throwing, and leaves the timestamp unchanged. The null data
        /// source means a session that is not in memory is never looked up in the database.
        /// </summary>
        public bool TryGetSessionWithoutUpdatingLastAccessedTime(string sessionId, out Session session) {
            session = null;
            // pass null for the datasource, because we really shouldn't be doing anything that would require it anyway
            MappedSession mappedSession = getMappedSession(sessionId, null, false);
            session = (mappedSession == null) ? null : mappedSession.Session;

            return session != null;
        }

        public bool TryGetSession(string sessionId, out Session session) {
            session = null;
            // pass null for the datasource, because we really shouldn't be doing anything that would require it anyway
            MappedSession mappedSession = getMappedSession(sessionId, null, true);
            session = (mappedSession == null) ? null : mappedSession.Session;
            return session != null;            
        }
        
        /// <summary>
        /// Three outcomes: a cached session is returned; with a non-blank data source, a missing
        /// session is loaded through SessionService and cached; otherwise null is returned. A null
        /// sessionId makes Dictionary.TryGetValue throw ArgumentNullException.
        /// </summary>
        internal MappedSession getMappedSession(string sessionId, string dataSourceName, bool updateTimeStamp)
        {
            MappedSession mappedSession = null;
            lock (_syncObject)
            {
                // try to get the object out of the store
                if (_sessions.TryGetValue(sessionId, out mappedSession))
                {
                    // Session found in the store
                    Session session = mappedSession.Session;
                    // Sets the ambient logging context from the session's user, data source and
                    // IDs. HttpContext.Current is passed as-is, which is null outside a request.
                    Logging.OnBaseContext.Current = new Server.Diagnostics.ApplicationServerContext(HttpContext.Current, session.User.Name, session.DataSourceName, session.ID, session.SessionID);
                }
                else if (!string.IsNullOrWhiteSpace(dataSourceName))
                {
                    //session not found in the local store
                    // let's look for it on the database
                    Logger.ILogger.LogTraceProfile(LogLevel.Information, "Recreating session for sessionID '" + sessionId);
                    SessionService service = new SessionService(dataSourceName);
                    Session newSession = (Session)service.GetSession(sessionId);
                    if (newSession != null)
                    {
                        mappedSession = new MappedSession(newSession, true);
                        // The Add happens in the same lock hold as the failed TryGetValue, so no
                        // other thread can have inserted the same ID in between.
                        _sessions.Add(sessionId, mappedSession);
                        Logging.OnBaseContext.Current = new Server.Diagnostics.ApplicationServerContext(HttpContext.Current, newSession.User.Name, newSession.DataSourceName, newSession.ID, newSession.SessionID);
                    }
                }

                // The timestamp is refreshed only when requested and only for a found or recreated
                // session.
                if (updateTimeStamp && mappedSession != null)
                {
                    mappedSession.LastAccessed = DateTime.Now;
                }
            }
            return mappedSession;
        }

        /// <summary>
        /// Always throws. The client address and host name are added only when a request is in
        /// progress; otherwise the host part is empty.
        /// </summary>
        internal void throwSessionException(string sessionId)
        {
            string host = string.Empty;
            if (HttpContext.Current != null)
            {
                host = HttpContext.Current.Request.UserHostAddress + " (" + HttpContext.Current.Request.UserHostName + ")";
            }
            throw new SessionNotFoundException("Failed to get session for session id: " + sessionId + ". Client host address: " + host);
        }

        /// <summary>
        /// Builds the snapshot under the lock, so the returned array does not change with later
        /// connects or disconnects.
        /// </summary>
        public SessionInfo[] GetSessionInfo()
        {
            // Get an information array of the active sessions
            List<SessionInfo> sessionInfoList = new List<SessionInfo>();
            lock (_syncObject)
            {
                foreach (KeyValuePair<string, MappedSession> kvp in _sessions)
                {
                    SessionInfo sessionInfo = new SessionInfo(kvp.Value.Session, kvp.Value.LastAccessed);
                    sessionInfoList.Add(sessionInfo);
                }
            }

            return sessionInfoList.ToArray();
        }

        internal string MapSession(Meldanix.Core.Session session)
        {
            string guid = null;
            lock (_syncObject)
            {
                // The session's own ID is the map key. Add throws ArgumentException if that ID is
                // already mapped.
                guid = session.ID;
                MappedSession ms = new MappedSession(session, true);
                session.SessionDisconnected += OnSessionDisconnected;                 // hook the disconnect event and remove session from AppServices
                _sessions.Add(guid, ms);
            }
            return guid;
        }

        /// <summary>
        /// Returns the removed entry, or null when the ID is unknown or when the desktop utility
        /// reports it cannot disconnect; in that last case the entry stays in the table. The second
        /// lookup inside the lock catches an entry removed by another thread after the first check.
        /// </summary>
        private MappedSession UnmapSession(string guid)
        {
            MappedSession ms = null;
            if (_sessions.TryGetValue(guid, out ms))
            {
                lock (_syncObject)
                {
                    if (_sessions.TryGetValue(guid, out ms))
                    {
                        // Try to destroy the desktop session.
                        if (Meldanix.Desktop.DesktopSOAUtility.CanDisconnect(guid))
                        {
                            _sessions.Remove(guid);
                        }
                        else
                        {
                            ms = null;
                        }
                    }
                }
            }
            return ms;
        }

        private void OnSessionDisconnected(object sender, SessionDisconnectedEventArgs args)
        {
            Session session = args.Session;
            // The handler unhooks itself before unmapping, so it runs at most once per session.
            session.SessionDisconnected -= OnSessionDisconnected;        // Unhook the disconnect event handler
            UnmapSession(session.ID);
        }

        /// <summary>
        /// Establish a new session with the server.
        /// </summary>
        /// <param name="datasource">Datasource to connect to.</param>
        /// <param name="username">Username used for logging in.</param>
        /// <param name="password">Password used for logging in.</param>
        /// <returns>Session Id of the new session.</returns>
        public string Connect(string datasource, string username, string password)
        {
            // Builds the auth properties from the data source and user name, adds the password,
            // and hands off to the overload that connects and registers the session.
            Meldanix.Core.AuthenticationProperties authProperties =
                createAuthProps(datasource, username);
            authProperties.Password = password;

            return Connect(authProperties);
        }

        private static Meldanix.Core.AuthenticationProperties createAuthProps(string datasource, string username)
        {
            return new Meldanix.Core.AuthenticationProperties
                       {
                           Datasource = datasource,
                           Username = username
                       };
        }

        /// <summary>
        /// Create a new session.
        /// </summary>
        /// <param name="properties"><see cref="AuthenticationProperties"/> used to create our session.</param>
        /// <returns>Session Id of the new Session</returns>
        public string Connect(Meldanix.Core.AuthenticationProperties properties)
        {
            Meldanix.Core.Session session = Meldanix.Core.Session.Connect(properties);
            // A null session from the core connect yields an empty string instead of an exception.
            // Otherwise the session is registered and its ID returned.
            if (session != null)
            {
                MapSession(session);
                return session.ID;
            }
            return string.Empty;
        }

        /// <summary>
        /// End a session that is connected with the server.
        /// </summary>
        public void Disconnect(string sessionId)
        {
            // fetch our session
            MappedSession ms = UnmapSession(sessionId);
            // The session is disposed only if UnmapSession actually removed it. An unknown ID, or
            // one the desktop utility will not release, is left alone and nothing is disposed.
            if (ms != null)
            {
                ms.Session.Dispose();
            }
        }
        #endregion
    }
}
