using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using System.Web.SessionState;
using Meldanix.Applications.Web.SOA;
using Meldanix.Common;
using Meldanix.Logging;
using Meldanix.Public;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Applications.Web.Utilities
{
	/// <summary>
	/// Manages the user's session and application instances.
	/// </summary>
	public class SessionManager
    {
        public const string GUID_COOKIE_NAME = "appguid";
        private const string NOT_SET = "<NOT_SET>";

        /// <summary>
        /// Gets the current SameSite mode setting from the web.config, by its name
        /// </summary>
        /// <remarks>
        /// On any error, it will revert to Lax. The name is kept rather than a SameSiteMode,
        /// which runtimes without that type (Mono) cannot load.
        /// </remarks>
        public static readonly string currentSameSiteMode = "Lax";

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionManager"/> class.
        /// </summary>
        private SessionManager()
        {
        }

        /// <summary>
        /// Static constructor.
        /// </summary>
        static SessionManager()
        {
            try
            {
                System.Configuration.Configuration webConfigurationManager = WebConfigurationManager.OpenWebConfiguration("~");
                SessionStateSection sessionState = (SessionStateSection)webConfigurationManager.GetSection("system.web/sessionState");
                currentSameSiteMode = sessionState.ElementInformation.Properties["cookieSameSite"]?.Value?.ToString() ?? "Lax";
            }
            catch (Exception)
            {
                //If we can't access the web.config, just revert to Lax. Don't do anything more complex here.
                currentSameSiteMode = "Lax";
            }
        }

        /// <summary>
        /// Sets the current SameSite mode on the cookie where the runtime's cookie has one.
        /// </summary>
        public static void ApplySameSite(HttpCookie cookie)
        {
            var sameSite = typeof(HttpCookie).GetProperty("SameSite");
            if (sameSite != null)
            {
                sameSite.SetValue(cookie, Enum.Parse(sameSite.PropertyType, currentSameSiteMode));
            }
        }

	    /// <summary>
        /// Gets the current session.
        /// </summary>
        /// <value>The current session.</value>
        private static HttpSessionState CurrentSession
        {
            get
            {
                return HttpContext.Current.Session;
            }
        }

        /// <summary>
        /// Gets the current request.
        /// </summary>
        /// <value>The current request.</value>
        private HttpRequest CurrentRequest
        {
            get
            {
                HttpRequest request = null;
                if (CurrentHttpApplication != null)
                {
                    request = CurrentHttpApplication.Request;
                }
                else if (HttpContext.Current != null)
                {
                    request = HttpContext.Current.Request;
                }
                return request;
            }
        }

        /// <summary>
        /// This is either the Application state of the CurrentHttpApplication or a property on the HttpContext
        /// </summary>
        private HttpApplicationState GlobalApplicationState
        {
            get
            {
                if (CurrentHttpApplication == null)
                {
                    return HttpContext.Current.Application;
                }
                else
                {
                    return CurrentHttpApplication.Application;
                }
            }
        }

        /// <summary>
        ///  Current application that may be the Global.asax or
        ///  the HttpContext
        /// </summary>
        private HttpApplication _currentHttpApplication;
        public HttpApplication CurrentHttpApplication
        {
            get { return _currentHttpApplication; }
            set { _currentHttpApplication = value; }
        }

        /// <summary>
        /// Gets the current instance of the Session Manager from the active session.
        /// </summary>
        public static SessionManager Current
        {
            get 
            {
                SessionManager sm = null;
                if (CurrentSession != null)
                {
                    if (CurrentSession["SessionManager"] == null)
                        CurrentSession["SessionManager"] = new SessionManager();

                    sm = CurrentSession["SessionManager"] as SessionManager;
                }
                return sm;
            }
        }

        /// <summary>
        /// Used for persisting the guid for Single Sessions Per Database cookie
        /// </summary>
        public static string CookieGuidScript
        {
            get
            {
                Guid userGuid = Guid.NewGuid();
                string secure = string.Empty;
                if (Utility.IsVirtualRootSecure)
                {
                    secure = " secure;";
                }

                string sameSiteString = String.Format(" SameSite={0};", currentSameSiteMode);

                string returnString;
                returnString = "<script type=" + "\"" + "text/javascript" + "\"" + ">" + "\r\n";
                returnString += "(function(){" + "\r\n";
                returnString += "var newCookie = " +
                    "\"" + GUID_COOKIE_NAME + "=" + userGuid.ToString() + 
                    "; expires=Fri, 31 Dec 2099 23:59:59 GMT; path=/;" + sameSiteString + secure + "\"" + ";" + "\r\n";
                returnString += "var c = document.cookie;" + "\r\n" +
                    "var guidPos = c.indexOf(" + "\"" + SessionManager.GUID_COOKIE_NAME + "\"" + ");" + "\r\n" +
                    "if(guidPos < 0){" + "\r\n" +
                    "\t" + "document.cookie = newCookie;" + "\r\n" +
                    "}" + "\r\n" +
                    "else{" + "\r\n" +
                    "\t" + "var startPos = guidPos + " + "\"" + SessionManager.GUID_COOKIE_NAME + "=" + "\"" + ".length;" + "\r\n" +
                    "\t" + "var endPos = c.indexOf(" + "\"" + ";" + "\"" + ", guidPos);" + "\r\n" +
                    "\t" + "if(endPos < 0){" + "\r\n" +
                    "\t\t" + "endPos = c.length;" + "\r\n" +
                    "\t" + "}" + "\r\n" +
                    "\t" + "var guidVal = " + "\"" + "\"" + ";" + "\r\n" +
                    "\t" + "if(startPos < endPos){" + "\r\n" +
                    "\t\t" + "guidVal = c.substring(startPos, endPos);" + "\r\n" +
                    "\t" + "}" + "\r\n" +
                    "\t" + "if(guidVal.length === 0){" + "\r\n" +
                    "\t\t" + "document.cookie = newCookie;" + "\r\n" +
                    "\t" + "}" + "\r\n" +
                    "}" + "}());" + "\r\n";
                returnString += "</" + "script" + ">";
                return returnString;
            }
        }

        public static void ClearAppGuidCookie(HttpResponse httpResponse)
        {
            DateTime expired = DateTime.Now.AddDays(-1d);
            httpResponse.Cookies[GUID_COOKIE_NAME].Value = "";
            httpResponse.Cookies[GUID_COOKIE_NAME].Expires = expired;
            if (Utility.IsVirtualRootSecure)
            {
                httpResponse.Cookies[GUID_COOKIE_NAME].Secure = true;
            }
            ApplySameSite(httpResponse.Cookies[GUID_COOKIE_NAME]);
        }

        public TimeSpan TimeSinceLastRequest
        {
            get
            {
                try
                {
                    // Check for sessions that collide with cookies and perform Application corrections here instead of during MasterPage Page_Load
                    SessionInfo info = GetSessionInfo("sessionid");

                    if (info != null) //will only perform corrections on config that uses Core
                    {
                        ApplicationCounter collisionCounter = info.CollisionCounter;

                        if (collisionCounter != null)
                        {
                            try
                            {
                                GlobalApplicationState.Lock();

                                if (collisionCounter != null)
                                {
                                    long collisionCount = collisionCounter.Count;

                                    for (int i = 0; i < collisionCount; i++)
                                    {
                                        info.AddApp(ApplicationType.PrimaryId);
                                        this.PrimaryIdCounter.Increment();
                                    }
                                    info.CollisionCounter = null;
                                    Logger.ILogger.LogTraceProfile(LogLevel.Information, "TimeSinceLastRequest :: Correcting Collided Core Sessions Id: {0} Collision Count: {1} Current Count: {2}",
                                        info.SessionId, collisionCount, this.PrimaryIdCounter.Count);
                                }
                            }
                            finally
                            {
                                GlobalApplicationState.UnLock();
                            }
                        }
                    }
                    // End of code to check for collided sessions that require Application corrections
                }
                catch (Exception e)
                {
                    ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
                }
                return DateTime.Now.Subtract(this.LastRequestTime);
            }
        }

        public DateTime LastRequestTime = System.DateTime.Now;

        public bool IsLoaded
        {
            get
            {
                return string.Compare(this.GUID, SessionManager.NOT_SET, true, CultureInfo.InvariantCulture) != 0;
            }
        }

        /// <summary>
        /// This property uses the security cookie 'appguid' to cache off the guid until
        /// the session is no longer needed.
        /// </summary>
        private string _guid = SessionManager.NOT_SET;
        public string GUID
        {
            get
            {
                // Attempt to pull out the guid from the cookie
                if (string.Compare(_guid, SessionManager.NOT_SET, true, CultureInfo.InvariantCulture) == 0 
                    && this.CurrentRequest != null
                    && this.CurrentRequest.Cookies[GUID_COOKIE_NAME] != null
                    && this.CurrentRequest.Cookies[GUID_COOKIE_NAME].Value.Length > 0)
                {
                    _guid = this.CurrentRequest.Cookies[GUID_COOKIE_NAME].Value;
                }
                return _guid;
            }
        }

        private string _dataSource = SessionManager.NOT_SET;
        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; }
        }

        private string _userName = SessionManager.NOT_SET;
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _userName = value;
                }
            }
        }

        public long CurrentSessionAppCount
        {
            get
            {
                // Session counter kept on primary ID counter since it
                // is incremented every time a session is started
                if (this.PrimaryIdCounter != null)
                {
                    return this.PrimaryIdCounter.Count;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns the current Core Session ID.
        /// </summary>
        public string SessionId(string coreSessionKey)
        {
            string sessionId = string.Empty;
            Guard();
            if (this.GetSessionInfo(coreSessionKey) != null)
			{
				sessionId = this.GetSessionInfo(coreSessionKey).SessionId;
			}

            return sessionId; 
        }

        public List<string> CollisionOBTokens
        {
            get
            {
                List<string> obTokenList = null;
                
                SessionInfo info = this.GetSessionInfo("sessionid");
                if (info != null)
                {
                    obTokenList = info.CollisionOBTokens;
                }

                return obTokenList;
            }
        }

        #region Session Key Methods
        private SessionInfo GetSessionInfo(string coreSessionKey)
        {
            SessionInfo info = null;

            // Requires lowercase comparison
            string lowerCoreSessionKey = coreSessionKey.ToLower(CultureInfo.InvariantCulture);

            if (this.GlobalApplicationState[GUID] != null)
            {
                if (SessionInfoCollection[lowerCoreSessionKey] != null)
                {
                    info = (SessionInfo)SessionInfoCollection[lowerCoreSessionKey];
                }
            }
            return info;
        }

        private SessionInfo AddSessionInfo(string coreSessionKey, SessionInfo sessionInfo)
        {
            // Requires lowercase comparison
            string lowerCoreSessionKey = coreSessionKey.ToLower(CultureInfo.InvariantCulture);

            SessionInfoCollection.Add(lowerCoreSessionKey, sessionInfo);
            return sessionInfo;
        }

        private void RemoveSessionInfo(string coreSessionKey)
        {
            // Requires lowercase comparison
            string lowerCoreSessionKey = coreSessionKey.ToLower(CultureInfo.InvariantCulture);

            SessionInfoCollection.Remove(lowerCoreSessionKey);
            if (SessionInfoCollection.Count < 1)
            {
                this.GlobalApplicationState.Remove(GUID);
            }
        }
        #endregion

        /// <summary>
        /// Primary reference count on the Application level.
        /// </summary>
        private ApplicationCounter PrimaryIdCounter
        {
            get
            {
                HttpSessionState session;
                if (this.CurrentHttpApplication != null)
                {
                    session = this.CurrentHttpApplication.Session;
                }
                else
                {
                    session = CurrentSession;
                }
                
                return session["SessionCounter"] as ApplicationCounter;
            }
            set
            {
                HttpSessionState currentSession;
                if (this.CurrentHttpApplication != null)
                {
                    currentSession = this.CurrentHttpApplication.Session;
                }
                else
                {
                    currentSession = CurrentSession;
                }

                if (value == null)
                {
                    currentSession.Remove("SessionCounter");
                }
                else currentSession["SessionCounter"] = value;
            }
        }

        /// <summary>
        /// Get the session info collection.  Create a new one if it has not been created yet.
        /// </summary>
        private Hashtable SessionInfoCollection
        {
            get
            {
                Hashtable sessionInfoHt = null;
                if (this.GlobalApplicationState[GUID] == null)
                {
                    // Create a new session info collection
                    sessionInfoHt = new Hashtable();
                    this.GlobalApplicationState[GUID] = sessionInfoHt;
                }
                else
                {
                    sessionInfoHt = (Hashtable)this.GlobalApplicationState[GUID];
                }

                return sessionInfoHt;
            }
        }

        public void SetPerformSignalRSessionHandlingTakeover(string coreSessionKey, bool performTakeover)
        {
            SessionInfo sessionInfoForKey = GetSessionInfo(coreSessionKey);

            if (sessionInfoForKey != null)
            {
                sessionInfoForKey.PerformSignalRSessionHandlingTakeover = performTakeover;
            }
        }

        /// <summary>
        /// Add user information for SQL logging
        /// </summary>
        /// <param name="dataSource">Data Source the user exists in</param>
        /// <param name="userName">User Name</param>
        public void Load(string dataSource,
            string userName)
        {
            this.DataSource = dataSource.ToUpperInvariant();
            this.UserName = userName.ToUpperInvariant();
        }

        /// <summary>
        /// Determines if the existing session id is still valid
        /// </summary>
        /// <remarks>
        /// If any errors occur on this validation, it automatically removes
        /// the session information
        /// </remarks>
        /// <param name="coreSessionKey">Session key</param>
        public bool HasValidSessionId(string coreSessionKey)
        {
            bool idIsValid = false;
            string sessionId = this.SessionId(coreSessionKey);

            if (!string.IsNullOrEmpty(sessionId))
            {
                try
                {
                    IRequest request = (IRequest)Factory.CreateObject(typeof(IRequest));
                    request.ServiceProvider = "OnBase\\Client";
                    request.Name = "Login" + "\\" + "ValidateSessionId";
                    ((IParameterized)request).AddParameter("SessionID", sessionId);

                    IResponse resultRequest = Meldanix.Applications.Web.SOA.Accessor.ExecuteRequest(request, false);
                    
                    idIsValid = Convert.ToBoolean(((IParameterized) resultRequest).Parameters.Values["IsValid"]);
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                }
                finally
                {
                    if (!idIsValid)
                    {
                        try
                        {
                            // If we failed validation, clear the current session.
                            ErrorViewerWriter.Write(0, "Failed to validate Session Id \"" + sessionId + "\"", LogLevel.Error);
                            RemoveSessionInfo(coreSessionKey);
                            this.PrimaryIdCounter = null;                            
                        }
                        catch (Exception ex)
                        {
                            ErrorViewerWriter.Write(ex, true, null, LogLevel.Error);
                        }
                    }
                }
            }
            return idIsValid;
        }

        /// <summary>
        /// Stores an application instance based on the given Type of app
        /// This overloaded method uses the default core session key.
        /// </summary>
        /// <param name="appType">Type of application instance being added.</param>
        public string AddApplicationInstance(ApplicationType appType, string sessionId)
        {
            return AddApplicationInstance("sessionid", appType, sessionId);
        }

        /// <summary>
        /// Removes an application instance based on the given Type of app
        /// This overloaded method uses the default core session key.
        /// </summary>
        /// <param name="appType">Type of application instance being removed.</param>
        public void RemoveApplicationInstance(ApplicationType appType)
        {
            RemoveApplicationInstance("sessionid", appType);
        }

        /// <summary>
        /// Returns the count of the most recent value of the Type requested
        /// This overloaded method uses the default core session key.
        /// </summary>
        /// <param name="appType">Type of applications to tabulate.</param>
        public long GetApplicationCount(ApplicationType appType)
        {
            return GetApplicationCount("sessionid", appType);
        }

        /// <summary>
        /// Stores an application instance based on the given Type of app
        /// </summary>
        /// <param name="appType">Type of application instance being added.</param>
        public string AddApplicationInstance(string coreSessionKey, ApplicationType appType, string sessionId)
        {
            this.Guard();
            string returnSessionId = string.Empty;
            try
            {
                this.GlobalApplicationState.Lock();
                returnSessionId = sessionId;
                // Determine which counter to increment and make sure it has been created.  
                SessionInfo info = GetSessionInfo(coreSessionKey);

                // Create a new session object per session and store in App state if one doesn't exist
                if (info == null)
                {
                    //No Core Session IDs currently persisted, create a new one and INCREMENT counter
                    info = this.AddSessionInfo(coreSessionKey, new SessionInfo(sessionId, this.UserName, this.GUID, CurrentSession.SessionID));
                    Logger.ILogger.LogTraceProfile(LogLevel.Information, "SessionInfo :: Created for Core Session: {0}", sessionId);
                }
                else if (info.SessionId != sessionId)
                {
                    //Have a new Core Session Id but session ID(s) already exist. Determine whether the current session ID is valid.
                    if (this.HasValidSessionId(coreSessionKey))
                    {
                        //ID still valid -> COLLISION!
                        Logger.ILogger.LogTraceProfile("SessionInfo :: Collision Detected for Core Session: {0} New Session: {1}", info.SessionId, sessionId);

                        //Logout the new collided Core Session
                        MeldanixWebUtility.SoaAccessor accessor = MeldanixWebUtility.SoaAccessor.Instance;
                        IRequest logoutRequest = accessor.CreateRequest("OnBase\\Client", "Logout" + "\\" + "SessionCollision", sessionId);
                        ((IParameterized)logoutRequest).AddParameter("SessionID", sessionId);
                        ((IParameterized)logoutRequest).AddParameter("DataSourceName", this.DataSource);
                        accessor.ExecuteRequest(logoutRequest);

                        returnSessionId = info.SessionId;

                        if (info.CollisionCounter == null)
                        {
                            //Create Collision Counter and and increment
                            info.CollisionCounter = new ApplicationCounter();
                            info.CollisionCounter.Increment();
                            info.CollisionOBTokens = new List<string>();
                            info.CollisionOBTokens.Add(Convert.ToString(CurrentSession["_OBToken"]));
                        }
                        else
                        {
                            info.CollisionCounter.Increment();
                            info.CollisionOBTokens.Add(Convert.ToString(CurrentSession["_OBToken"]));
                        }
                    }
                    else
                    {
                        //ID has failed session validation WITHOUT a doc so we need to 'Log in' the new session Id and increment counter
                        Logger.ILogger.LogTraceProfile(LogLevel.Information, "SessionInfo :: Reset SessionInfo for Core Session: {0}", sessionId);
                        RemoveSessionInfo(coreSessionKey);
						info = this.AddSessionInfo(coreSessionKey, new SessionInfo(sessionId, this.UserName, this.GUID, CurrentSession.SessionID));
						PrimaryIdCounter = null;
                        returnSessionId = sessionId;
                    }
                }

                //A. Session already exists but is the same as we are working with, increment AND do not worry about the PrimaryMaintenance
                //or
                //B. Session previously existed somewhere else and has been validated as invalid -> Replaced with new SessionId, Increment and will already have
                //	 nulled out the PrimaryMaintenance
                //or
                //C. New Session -> started from credentials
                info.AddApp(appType);
                if (appType == ApplicationType.PrimaryId)
                {
                    if (this.PrimaryIdCounter == null)
                    {
                        this.PrimaryIdCounter = new ApplicationCounter();
                    }
                    this.PrimaryIdCounter.Increment();
                    Logger.ILogger.LogTraceProfile(LogLevel.Information, "SessionInfo :: Core Session id: {0} Current Count: {1}", returnSessionId, this.PrimaryIdCounter.Count);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, true, null, LogLevel.Error);
            }
            finally
            {
                this.GlobalApplicationState.UnLock();
            }
            return returnSessionId;
        }

        /// <summary>
        /// Removes an application instance based on the given Type of app
        /// </summary>
        /// <param name="appType">Type of application instance being removed.</param>
        public void RemoveApplicationInstance(string coreSessionKey, ApplicationType appType)
        {
            this.Guard();

            try
            {
                this.GlobalApplicationState.Lock();
                // Determine which counter to increment and make sure it has been created.  
                SessionInfo info = GetSessionInfo(coreSessionKey);
                if (info != null)
                {
                    info.RemoveApp(appType);
                    if (!info.HasApps)
                    {
                        // Note, the session id is NOT removed from the PrimaryID - since that represents how many have been added.
                        // We remove the decrement search count below, but we don't remove the core session id here.
                        // We don't want to allow the value to be re-used.
                        RemoveSessionInfo(coreSessionKey);
                    }
                }
                if (appType == ApplicationType.PrimaryId)
                {
                    if (this.PrimaryIdCounter != null)
                    {
                        this.PrimaryIdCounter.Decrement();
                        if (this.PrimaryIdCounter.Count <= 0)
                        {
                            this.PrimaryIdCounter = null;
                        }
                    }
                }
            }
            finally
            {
                this.GlobalApplicationState.UnLock();
            }
        }

        /// <summary>
        /// Removes all session info with given key where key is a string version of user's GUID
        /// </summary>
        /// <param name="coreSessionKey">core session guid key</param>
        public void RemoveAllBySessionKey(string coreSessionKey)
        {
            String tempKey = coreSessionKey.ToLower(CultureInfo.InvariantCulture);

            if (SessionInfoCollection.ContainsKey(tempKey))
            {
                SessionInfoCollection.Remove(tempKey);
            }
        }

        /// <summary>
        /// Returns true if there are any more application instances for the given application type.
        /// </summary>
        /// <param name="coreSessionKey">Core session key</param>
        /// <param name="appType">Type of application to determine if 
        /// instances exist.</param>
        public bool ActiveInstancesExist(string coreSessionKey, ApplicationType appType)
        {
            return (this.GetApplicationCount(coreSessionKey, appType) > 0);
        }

        /// <summary>
        /// Returns the total count of all active instances for a given application type.
        /// </summary>
        /// <param name="appType">Type of application to count</param>
        public long GetApplicationCount(string coreSessionKey, ApplicationType appType)
        {
            this.Guard();
            SessionInfo info = GetSessionInfo(coreSessionKey);
            long appTypeCount = 0;
            if (info != null)
            {
                appTypeCount = info.GetCountByAppType(appType);
            }
            return appTypeCount;
        }

        /// <summary>
        /// Clears the session info based on the given Core Session Id
        /// </summary>
        public void ClearSessionInfo(string coreSessionKey)
        {
            this.Guard();

            try
            {
                this.GlobalApplicationState.Lock();
                RemoveSessionInfo(coreSessionKey);
                PrimaryIdCounter = null;
            }
            finally
            {
                this.GlobalApplicationState.UnLock();
            }
        }

        /// <summary>
        /// Returns all session info instances held in the application state.
        /// </summary>
        public IList<SessionInfo> AllSessions()
        {
            IList<SessionInfo> sessionInfoList = new List<SessionInfo>();

            //loop through all of the HashTable collections
            foreach (ICollection sessionInfoCollection in GlobalApplicationState.AllKeys
                .Where(key => GlobalApplicationState.Get(key) is Hashtable)
                .Select(key => (Hashtable) GlobalApplicationState.Get(key))
                .Select(table => table.Values))
            {
                //loop through each SessionInfo in the collection, adding to the list we will return
                foreach (SessionInfo si in sessionInfoCollection)
                {
                    sessionInfoList.Add(si);
                }
            }

            return sessionInfoList;
        }

        private void Guard()
        {
            if (!this.IsLoaded)
            {
                throw new ApplicationException("GUID, DataSource, and UserName must be set before accessing this method or property.");
            }
        }

        public enum ApplicationType
        {
            PrimaryId = 0,
            AltId,
            Workflow,
            WorkView,
            ShareToWebUnityForm,
            EmbeddedForms,
            SignalR,
            NotSet = 7,
            // The ArchiveLink pages' name for the primary session ID (the login's default).
            Default = PrimaryId,
            // ArchiveLink's Global: the web client's own login, the primary session ID.
            Web = PrimaryId,
        }

        /// <summary>
        /// This class supports the concept of tracking Core Session IDs as they get recycled
        /// due to idle timeouts, etc.  This class will help us track whether or not an
        /// existing session ID has been inactive since it was last tracked.
        /// </summary>
        public class SessionInfo
        {
            private string _sessionId;
            private string _aspnetSessionId;
            private string _userName;
            private string _appGuid;

            /// <summary>
            /// The Application collection that is reference counted via the 
            /// 'Core Session' key
            /// </summary>
            private Dictionary<ApplicationType, ApplicationCounter> _applicationCounters;

            /// <summary>
            /// Tracks this session ID "colliding" with the cookie.  This
            /// value is nonzero when a nonidle session visits another instance
            /// that *did not* have the same cookie.  Therefore, the Core Session will
            /// have been associated with a different appguid from the cookie.
            /// In order to make sure this is tracked correctly, the Core Session
            /// will be immediately logged out and the value will be incremented.
            /// However, the Core Session has an equal number of apps
            /// associated with it in the collision and the value needs to be
            /// mirrored in the Primary counter for correctness.
            /// </summary>
            public ApplicationCounter CollisionCounter;
            public List<string> CollisionOBTokens;
			
            /// <summary>
            /// The Constructor of a new SessionInfo instance
            /// </summary>
            /// <param name="sessionId">Core Session ID</param>
            /// <param name="userName">Session UserName</param>
            /// <param name="appGuid">Application Guid</param>
            /// <param name="aspnetSessionId">ASP.Net Session ID</param>
            public SessionInfo(string sessionId, string userName, string appGuid, string aspnetSessionId)
            {
                _sessionId  = sessionId;
                _userName = userName;
                _appGuid    = appGuid;
                _aspnetSessionId = aspnetSessionId;
            }

            /// <summary>
            /// Returns the Core Session ID
            /// </summary>
            public string SessionId
            {
                get { return _sessionId; }
            }

            /// <summary>
            /// Returns the ASP.Net Session ID
            /// </summary>
            public string AspnetSessionId
            {
                get { return _aspnetSessionId; }
            }

            /// <summary>
            /// Returns the Core Session username
            /// </summary>
            public string userName
            {
                get { return _userName; }
            }

            /// <summary>
            /// Returns the appGuid
            /// </summary>
            public string appGuid
            {
                get { return _appGuid; }
            }

            /// <summary>
            /// Returns whether or not the Core Session has any apps
            /// associated with it
            /// </summary>
            public bool HasApps
            {
                get { return (_applicationCounters != null); }
            }

            /// <summary>
            /// Returns whether or not the OnBase/Web applications should perform
            /// SignalR session handling takeovers. This gets set to false if
            /// the user logs out.
            /// </summary>
            public bool PerformSignalRSessionHandlingTakeover { get; set; }

            /// <summary>
            /// This call associates an app instance to the Core Session
            /// </summary>
            /// <param name="appType">Application type of the instance</param>
            public void AddApp(ApplicationType appType)
            {
                ApplicationCounter counter = null;
                if (_applicationCounters == null)
                {
					_applicationCounters = new Dictionary<ApplicationType, ApplicationCounter>();
                }
                if (!_applicationCounters.ContainsKey(appType))
                {
                    counter = new ApplicationCounter();
                    _applicationCounters.Add(appType, counter);
                }
                else
                {
                    counter = _applicationCounters[appType];
                }
                counter.Increment();
            }

            /// <summary>
            /// This call removes an app instance from the Core Session
            /// </summary>
            /// <param name="appType">Application type of the instance</param>
            public void RemoveApp(ApplicationType appType)
            {
                if (_applicationCounters != null)
                {
                    if (_applicationCounters.ContainsKey(appType))
                    {
                        ApplicationCounter counter = _applicationCounters[appType];
                        counter.Decrement();
                        if (counter.Count == 0)
                        {
                            _applicationCounters.Remove(appType);
                            if (_applicationCounters.Count == 0)
                            {
                                _applicationCounters = null;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Returns the current count of the given application type
            /// </summary>
            /// <param name="appType">Type of application to count</param>
            public long GetCountByAppType(ApplicationType appType)
            {
                long count = 0;
                if (_applicationCounters != null)
                {
                    if (_applicationCounters.ContainsKey(appType))
                    {
                        count = _applicationCounters[appType].Count;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// This class is dead simple.  It is a replacement of the HttpApplicationState
        /// in that we couldn't use HttpSessionState and Session coupling to get the
        /// behavior we wanted.  Instead of Lock/Unlock sequences round the counter fields,
        /// this class uses Interlocked to alter the count of the instance.
        /// </summary>
        public class ApplicationCounter
        {
            /// <summary>
            /// This holds the number of references for this counter object
            /// </summary>
            private long _refCount;

            /// <summary>
            /// The Constructor.
            /// </summary>
            public ApplicationCounter()
            {
            }

            /// <summary>
            /// Returns the current count
            /// </summary>
            public long Count
            {
                get { return _refCount; }
            }

            /// <summary>
            /// Increments the reference count
            /// </summary>
            public void Increment()
            {
                Interlocked.Increment(ref _refCount);
            }

            /// <summary>
            /// Decrements the reference count
            /// </summary>
            public void Decrement()
            {
                Interlocked.Decrement(ref _refCount);
            }
        }
    }
}
