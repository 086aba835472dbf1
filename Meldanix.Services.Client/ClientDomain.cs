using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Security;
using Meldanix.Types;
using Public = Meldanix.Public;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Services.Client {
    /// <summary>
    /// Container for OnBase Server Session.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class ClientDomain
    {
        #region Member Variables

        /// <summary>
        /// Named semaphore shared by every process in the session, so the session collection is
        /// read, changed and written back by one process at a time.
        /// </summary>
        private static Semaphore _semaphore;
        private static ServiceSession _currentSession;
        /// <summary>
        /// Guards _currentSession inside this process only; cross-process order comes from
        /// _semaphore.
        /// </summary>
        private static object _currentSessionLock;
        private static ApplicationCache _appCache;
        private static bool _useFile;
        private static readonly string _sessionPath;
        private static readonly byte[] _entropy;
        /// <summary>
        /// Stops Disconnect from running again while it is already running, so a nested call
        /// returns at once.
        /// </summary>
        private static bool _isDisconnecting;
        private static List<EventHandler<ConnectProcessLoginEventArgs>> _loginListeners;

        #endregion

        #region Constructor and Dispose

        /// <summary>
        /// Callers hold the returned object in a using block; disposing it releases the semaphore
        /// exactly once.
        /// </summary>
        public static IDisposable LockDomain()
        {
            return new SemaphoreLock();
        }

        static ClientDomain()
        {
            _sessionPath = "session.onbase";
            _entropy = new byte[] { 0x00, 0x00, 0x00, 0x00 };
            _isDisconnecting = false;
            _loginListeners = new List<EventHandler<ConnectProcessLoginEventArgs>>(2);

            // The name has the Local prefix, so it is shared only by processes in the same logon
            // session.
            _semaphore = new Semaphore("Local\\0AC36A54-C02B-4dee-8DB1-4393DFA32E75");
            _appCache = new ApplicationCache();
            _currentSessionLock = new object();
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Handlers kept here are copied onto each connect process by LoadConnectProcessListeners,
        /// so adding one affects only processes loaded after that.
        /// </summary>
        public static event EventHandler<ConnectProcessLoginEventArgs> ConnectProcessLogin
        {
            add
            {
                lock (_loginListeners)
                {
                    _loginListeners.Add(value);
                }
            }
            remove
            {
                lock (_loginListeners)
                {
                    _loginListeners.Remove(value);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Connects to the OnBase Server at the specified URL, with the specified
        /// credentials.
        /// </summary>
        /// <remarks>This performs a synchronous login.</remarks>
        /// <param name="username">The username to be used for login.</param>
        /// <param name="password">The password to be used for login.</param>
        /// <param name="serviceLoc">The URL of the OnBase Service Host that will
        /// be used to complete the login.</param>
        /// <param name="isComHost">Whether or not the service provider is the COM SOA Host.</param>
        /// <param name="errorHandler"></param>
        public static void Connect(string username, string password, string serviceLoc, bool isComHost, EventHandler<ServiceExceptionEventArgs> errorHandler)
        {
            using (ClientDomain.LockDomain())
            {
                ServiceLocation cfg = ServiceLocationCollection.GetConfig(serviceLoc);
                DoLogin(username, password, null, isComHost, cfg, errorHandler);
            }
        }

        /// <summary>
        /// Connect to an OnBase Server service location.
        /// </summary>
        /// <param name="slRequiredCallback">slRequiredCallback should fill out the ServiceLocationRequiredEventArgs.ServiceLoginInformation to
        /// connect to a given service location.</param>
        /// <param name="errorHandler">Service Callback exceptions are handled here. This parameter may be null</param>
        public static void ConnectToNewServer(EventHandler<ServiceLocationRequiredEventArgs> slRequiredCallback, EventHandler<ServiceExceptionEventArgs> errorHandler)
        {
            Guard.VerifyArgumentNotNull(slRequiredCallback, "ServiceLocationRequiredCallback");
            // Sessions held by this process are dropped before the callback asks for the new
            // server's login.
            ClientDomain.Disconnect();
            using (ClientDomain.LockDomain())
            {
                ServiceLocationRequiredEventArgs e = new ServiceLocationRequiredEventArgs();
                slRequiredCallback.Invoke(null, e);
                ServiceLoginInformation sli = e.ServiceLoginInformation;
                DoLogin(sli.UserName, sli.Password, sli.Domain, sli.IsComHost, sli.ServiceLocation, errorHandler);
            }
        }

        /// <summary>
        /// Connects to the OnBase Server at the specified URL, with the specified
        /// credentials.
        /// </summary>
        /// <remarks>This performs a synchronous login.</remarks>
        /// <param name="username">The username to be used for login.</param>
        /// <param name="password">The password to be used for login.</param>
        /// <param name="cfg">The Configuration containing the URL of the OnBase Service Host that will
        /// be used to complete the login.</param>
        /// <param name="errorHandler"></param>
        /// <param name="isComHost">Whether or not the Service Provider is the COM Host.</param>
        public static string DoLogin(string username, string password, string domain, bool isComHost, ServiceLocation cfg, EventHandler<ServiceExceptionEventArgs> errorHandler)
        {
            // This calls the private overload, which takes no isComHost; the domain argument is
            // passed on as given.
            ConnectProcessResults results = DoLogin(username, password, domain, cfg, errorHandler);
            // Null means the login failed, because the private overload turns every exception into
            // null.
            if (results != null)
            {
                SetCurrentServiceSession(results.SessionId,
                    cfg,
                    username,
                    Process.GetCurrentProcess().Id,
                    isComHost,
                    results.PasswordExpired);
                return results.SessionId;
            }
            return null;
        }

        /// <summary>
        /// Any failure, including a null service location, yields null and not an exception, so
        /// callers only see that the login failed.
        /// </summary>
        private static ConnectProcessResults DoLogin(string username, string password, string domain, ServiceLocation sl, EventHandler<ServiceExceptionEventArgs> errorHandler)
        {
            try
            {
                Guard.VerifyArgumentNotNull(sl, "ServiceLocation");
                using (ConnectProcess cp = new ConnectProcess())
                {
                    if (errorHandler != null)
                        cp.ServiceExceptionOccured += errorHandler;

                    ServiceLoginInformation serverLoginInformation = new ServiceLoginInformation();
                    serverLoginInformation.UserName = username;
                    serverLoginInformation.Password = password;
                    serverLoginInformation.Domain = domain;
                    serverLoginInformation.ServiceLocation = sl;

                    // Begin and End are called back to back, so the login runs synchronously on
                    // the calling thread.
                    IAsyncResult asyncResult = cp.BeginConnect(serverLoginInformation, null, null);
                    return cp.EndConnect(asyncResult);
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Interal use only. Adds a new Server to be used outside of imaging. Used when imaging
        /// creates a Library COM session. This method Adds a new server. It finds a
        /// viable ServiceLocation (creates a configuration for the Service Location) and
        /// then calls addNewServiceSession so that it can add a new Session provided.
        /// </summary>
        /// <param name="sessionId">OnBase Session ID.</param>
        /// <param name="serviceLoc">Service Location for the OnBase Server hosting the
        /// new session.</param>
        /// <param name="userName">Username.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="processId">Process Id of the spawning process.</param>
        /// <param name="isComService">Whether or not the provided service is the COM SOA.</param>
        public static void AddNewServer(string sessionId, string serviceLoc, string userName, string dataSource,
            int processId, bool isComService)
        {
            // addNewServer disconnects first, then takes the domain semaphore, so it runs before
            // this process lock is taken.
            ServiceSession session = addNewServer(sessionId, serviceLoc, userName, dataSource, processId, isComService);
            lock (_currentSessionLock)
            {
                CurrentSession = session;
            }
        }

        public static void AddNewServer(string sessionId, ServiceLocation serviceLoc, string userName)
        {
            ServiceSession session = addNewServiceSession(sessionId, serviceLoc, userName, Process.GetCurrentProcess().Id, false);
            lock (_currentSessionLock)
            {
                CurrentSession = session;
            }
        }

        public static bool ConnectToExistingSession(string sessionId, bool isComHosted)
        {
            bool result = false;
            // The disconnect runs before the semaphore is taken, so another process may change the
            // collection before the lookup.
            ClientDomain.Disconnect();
            try
            {
                using (ClientDomain.LockDomain())
                {
                    ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
                    ServiceSession ss = sessColl.FindSessionBySessionId(sessionId);
                    if (ss != null)
                    {
                        int myPid = Process.GetCurrentProcess().Id;
                        if (isComHosted)
                        {
                            // A negative pid marks a process whose session is owned by a COM host;
                            // the same sign rule is used in ConnectProcessDomain.
                            myPid = -myPid;
                        }
                        ss.PidList.Add(myPid);
                        SetCurrentServiceSession(sessColl, ss);
                        result = true;
                    }
                }
            }
            catch
            {
                // Any failure, including one from the lookup or the store, gives false.
                result = false;
            }
            return result;
        }

        public static bool DestroySession(string sessionId)
        {
            using (ClientDomain.LockDomain())
            {
                ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
                if (sessColl.RemoveBySession(sessionId))
                {
                    SessionHandler.SetSessionCollection(sessColl);
                    lock (_currentSessionLock)
                    {
                        // Session IDs compare without regard to case, using the invariant culture.
                        if (_currentSession != null && string.Compare(_currentSession.SessionID, sessionId, true, CultureInfo.InvariantCulture) == 0)
                        {
                            CurrentSession = null;
                        }
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Disconnects from the OnBase Server and destroys the session.
        /// </summary>
        public static void Disconnect()
        {
            Disconnect(System.Diagnostics.Process.GetCurrentProcess().Id);
        }

        /// <summary>
        /// Disconnects from the OnBase Server and destroys all aquired Sessions on this process.
        /// And Removes them from the XML datastore.
        /// </summary>
        public static void Disconnect(int myPid)
        {
            // The flag is neither locked nor volatile, so it only stops reentry on the same
            // thread.
            if (!_isDisconnecting)
            {
                try
                {
                    _isDisconnecting = true;
                    using (ClientDomain.LockDomain())
                    {
                        ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
                        // Sessions tied to myPid are removed from the shared collection, and it is
                        // written back while the semaphore is still held.
                        sessColl.CleanUpSessions(myPid);
                        SessionHandler.SetSessionCollection(sessColl);
                        lock (_currentSessionLock)
                        {
                            // Setting null also deletes the saved session file.
                            CurrentSession = null;
                        }
                    }
                }
                finally
                {
                    _isDisconnecting = false;
                }
            }
        }

        internal static void Disconnect(string url, string sessionId)
        {
            var sc = ServiceClientFactory.GetServiceClient(url, ServiceClientType.Soap, new DesktopClientState(), string.Empty);
            using (ServiceConnection conn = ServiceConnectionFactory.CreateConnection(sc, sessionId, false, false))
            {
                DisconnectionProcess dp = new DisconnectionProcess(conn);
                dp.Disconnect();
            }
        }

        #endregion

        #region Internal Methods

        internal static void LoadConnectProcessListeners(ConnectProcessBase process)
        {
            lock (_loginListeners)
            {
                foreach (EventHandler<ConnectProcessLoginEventArgs> a in _loginListeners)
                {
                    process.ConnectProcessLogin += a;
                }
            }
        }

        /// <summary>
        /// The session becomes both the shared collection entry for its ID and this process's
        /// current session.
        /// </summary>
        private static ServiceSession SetCurrentServiceSession(string sessionId, ServiceLocation cfg,
            string username, int processId, bool isComHost, bool passwordExpired)
        {
            ServiceSession sess =
                new ServiceSession(
                    sessionId,
                    cfg,
                    username,
                    processId,
                    isComHost,
                    passwordExpired);
            SetCurrentServiceSession(sess);
            return sess;
        }

        internal static void SetCurrentServiceSession(ServiceSession sess)
        {
            SetCurrentServiceSession(SessionHandler.GetSessionCollection(), sess);
        }

        private static void SetCurrentServiceSession(ServiceSessionCollection sessColl, ServiceSession sess)
        {
            // An existing entry is updated in place; only an unknown session is added.
            if (!sessColl.FindSessionAndUpdate(sess))
            {
                sessColl.Add(sess);
            }

            SessionHandler.SetSessionCollection(sessColl);
            lock (_currentSessionLock)
            {
                CurrentSession = sess;
            }
        }

        #endregion

        #region Private Methods

        private static ServiceSession addNewServer(string sessionId, string serviceLoc, string userName, string dataSource,
            int processId, bool isComService)
        {
            // This process's sessions are dropped before the server-owned session is registered
            // and reported.
            ClientDomain.Disconnect();
            ServiceLocation svcCfg = new ServiceLocation(dataSource, dataSource, serviceLoc,
                ServiceLoginInformation.AuthUsed.Standard, false, null, null, null);
            ServiceSession result = addNewServiceSession(sessionId, svcCfg, userName, processId, isComService);

            Request r = new Request();
            r.Name = "desktop\\SetSOAOwnedSession";
            r.ServiceProvider = "onbase\\desktop";
            r.AddParameter("sessionId", sessionId);

            RequestList req = new RequestList();
            req.Add(r);

            var sc = ServiceClientFactory.GetServiceClient(serviceLoc, ServiceClientType.Soap, new DesktopClientState(), string.Empty);
            // Only the first response is read and validated; Validate is expected to throw on a
            // failed response.
            Response resp = sc.Execute(req)[0] as Response;
            resp.Validate();

            return result;
        }

        private static ServiceSession addNewServiceSession(string sessionId, ServiceLocation svcCfg, string userName, int processId, bool isComService)
        {
            using (LockDomain())
            {
                ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
                ServiceSession result = new ServiceSession(sessionId, svcCfg, userName, processId, isComService, false);
                sessColl.Add(result);
                SessionHandler.SetSessionCollection(sessColl);

                return result;
            }
        }

        #endregion

        #region Member Properties

        internal static ServiceSession CurrentSession
        {
            get
            {
                // The lock covers only the null check, so the session returned can be replaced by
                // another thread right after it.
                lock (_currentSessionLock)
                {
                    if (_currentSession == null)
                        throw new InvalidOperationException("ClientDomain has no Current Session");
                }
                return _currentSession;
            }
            private set
            {
                lock (_currentSessionLock)
                {
                    if (value == null)
                    {
                        _currentSession = null;
                        // The file is deleted even when UseSessionFile is false.
                        IsolatedSecureStorage.DeleteData(_sessionPath);
                    }
                    else
                    {
                        _currentSession = value;
                        if (UseSessionFile)
                        {
                            // SaveSession clears PidList on the same object that becomes current,
                            // so its in-memory pid list is lost too.
                            SaveSession(value);
                        }
                    }
                }
            }
        }

        public static bool UseSessionFile
        {
            get
            {
                return _useFile;
            }
            set
            {
                _useFile = value;
            }
        }

        private static void SaveSession(ServiceSession ss)
        {
            // we make sure the session file doesn't ever store the pid list.
            // because of the way we read/write, we can lose track of the proper pidlist
            ss.PidList.Clear();

            StringBuilder sb = new StringBuilder(256);
            ss.SerializeToXml(sb);

            IsolatedSecureStorage.SaveData(_sessionPath, sb.ToString());
        }

        private static ServiceSession LoadSession()
        {
            // With no saved file, null is returned and the shared collection is left as it is.
            if (!IsolatedSecureStorage.TryLoadData(_sessionPath, out var buffer))
            {
                return null;
            }

            XmlDocument doc = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(doc, buffer);
            ServiceSession result = ServiceSession.GetFromXml(doc);

            ServiceSessionCollection sessColl = SessionHandler.GetSessionCollection();
            bool add = false;
            if (sessColl == null)
            {
                sessColl = new ServiceSessionCollection();
            }
            else
            {
                foreach (ServiceSession ss in sessColl)
                {
                    // Every entry with a matching ID, compared without case, gets this pid once;
                    // add then stops a second copy being added.
                    if (string.Compare(ss.SessionID, result.SessionID, true, CultureInfo.InvariantCulture) == 0)
                    {
                        int myPid = Process.GetCurrentProcess().Id;
                        if (!ss.PidList.Contains(myPid))
                            ss.PidList.Add(myPid);

                        add = true;
                    }
                }
            }

            if (!add)
            {
                result.PidList.Add(Process.GetCurrentProcess().Id);
                sessColl.Add(result);
            }
            SessionHandler.SetSessionCollection(sessColl);
            return result;
        }

        /// <summary>
        /// Gets the Session ID for the current OnBase Session.
        /// </summary>
        public static string SessionID
        {
            get
            {
                return CurrentSession.SessionID;
            }
        }

        /// <summary>
        /// Gets the ServiceClient corresponding with the current OnBase Session.
        /// </summary>
        public static ServiceClient ServiceClient
        {
            get
            {
                ServiceClient sc = new ServiceClient(ServiceClientFactory.GetServiceClient(CurrentSession.ServiceLocation, ServiceClientType.Soap,
                    new DesktopClientState(), string.Empty), string.Empty);
                sc.AttachSession(SessionID);
                sc.Datasource = CurrentSession.DataSource;
                sc.Username = CurrentSession.User;
                return sc;
            }
        }

        /// <summary>
        /// Gets the service location for the current OnBase Session.
        /// </summary>
        public static string Location
        {
            get
            {
                string url = ServiceLocation;
                return url.Substring(0, url.LastIndexOf("/") + 1);
            }
        }

        /// <summary>
        /// Gets the full URL for the current OnBase Server.
        /// </summary>
        public static string ServiceLocation
        {
            get
            {
                return CurrentSession.ServiceLocation;
            }
        }

        /// <summary>
        /// Gets a boolean representing whether or not the user's AD password has expired.
        /// </summary>
        public static bool PasswordExpired
        {
            get
            {
                return CurrentSession.PasswordExpired;
            }
        }

        /// <summary>
        /// Gets the name of the datasource for the current OnBase Session.
        /// </summary>
        public static string Datasource
        {
            get
            {
                return CurrentSession.DataSource;
            }
        }

        /// <summary>
        /// Reading this property can change state: it may load the session file, or take this
        /// process's entry from the shared collection.
        /// </summary>
        public static bool IsConnected
        {
            get
            {
                lock (_currentSessionLock)
                {
                    if (UseSessionFile && _currentSession == null)
                    {
                        _currentSession = LoadSession();
                    }

                    if (_currentSession == null)
                        CurrentSession = SessionHandler.GetSessionCollection().FindSessionByPid(System.Diagnostics.Process.GetCurrentProcess().Id);
                }
                return _currentSession != null;
            }
        }

        public static bool ExistingSessions
        {
            get
            {
                using (LockDomain())
                {
                    ServiceSessionCollection sessions = SessionHandler.GetSessionCollection();
                    return (sessions != null && sessions.Count > 0) ? true : false;
                }
            }
        }

        public static ApplicationCache ApplicationCache
        {
            get
            {
                return _appCache;
            }
        }

        #endregion

        #region Obsolete
        /// <summary>
        /// Clears all processes from OnBase Services, this method should not be used in
        /// production code
        /// </summary>
        [Obsolete("Do not use this Method in Production Code")]
        public static void Clear()
        {
            // Forces the shared semaphore open whoever holds it, then resets every stored session.
            _semaphore.ForceUp();
            SessionHandler.ResetSessions();
        }
        #endregion

        #region SemaphoreLock class

        internal sealed class SemaphoreLock : IDisposable
        {
            bool _isDisposed;
            #region Constructor and Dispose

            internal SemaphoreLock()
            {
                // Blocks until the shared semaphore is free; nothing here sets a timeout.
                _semaphore.Down();
            }

            public void Dispose()
            {
                if (!_isDisposed)
                {
                    _semaphore.Up();
                    _isDisposed = true;
                }
            }
            #endregion
        }
        #endregion
    }
}
