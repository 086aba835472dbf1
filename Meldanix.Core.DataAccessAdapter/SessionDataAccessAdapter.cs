/*
 * Stores and resolves authentication-token sessions. Register writes a token row and caches it,
 * GetSession tries the cache before the data context, Heartbeat moves an expiring token's stored
 * expiry forward, and Remove deletes both the row and the cache entry. Expiring tokens get a
 * five-minute window from the clock, while non-expiring ones carry DateTime.MaxValue as a
 * sentinel. A token is only treated as expired once it is more than ten minutes past its expiry.
 * Which of the cache, clock and data source name are set depends on the constructor used.
 */
namespace Meldanix.Core.DataAccessAdapter
{
    using Meldanix;
    using Meldanix.ADCU;
    using Meldanix.Core.Data;
    using Meldanix.Core.Infrastructure;
    using Meldanix.Core.Registration;
    using Meldanix.Data;
    using Meldanix.Logging;
    using Meldanix.PlatformRuntimeServices;
    using FenteLor;
    using Microsoft.Extensions.Logging;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;
    using System;
    using System.Linq;
    using Guard = Meldanix.ADCU.Guard;

    public class SessionDataAccessAdapter : ISessionDataAccess, ISessionStore
    {
        private readonly DatabaseContext _dbContext;
        private readonly IClock _clock;
        private readonly ISessionObjectCache _sessionCache;
        /// <summary>
        /// Keys the cache in members that take no data source argument; it stays null when the
        /// DatabaseContext constructor is used.
        /// </summary>
        private string _dataSourceName;
        private ISessionDataContext _context;
        private RegisterDataCache _registerDataCache;
        /// <summary>
        /// Expiring tokens get this much time after registration or a heartbeat. Heartbeat also
        /// passes now minus this window to the context, together with DateTime.MaxValue.
        /// </summary>
        private static readonly TimeSpan _heartbeatWindow = TimeSpan.FromMinutes(5.0);
        /// <summary>
        /// Shared settings so that Register leaves password-named properties out of the stored
        /// authentication JSON.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new IgnoreSensitiveProperties()
        };

        /// <summary>
        /// This is the only constructor that sets the DatabaseContext and the session cache, and it
        /// leaves the data source name null.
        /// </summary>
        public SessionDataAccessAdapter(DatabaseContext dbContext, IClock clock, ISessionObjectCache sessionCache, ISessionDataContext context, RegisterDataCache registerDataCache)
        {
            this._dbContext = dbContext;
            this._clock = clock;
            this._sessionCache = sessionCache;
            this._context = context;
            this._registerDataCache = registerDataCache;
        }

        /// <summary>
        /// Sets the data source name and clock, but no session cache.
        /// </summary>
        internal SessionDataAccessAdapter(string dataSourceName, IClock clock, ISessionDataContext context, RegisterDataCache registerDataCache)
        {
            this._dataSourceName = dataSourceName;
            this._clock = clock;
            this._context = context;
            this._registerDataCache = registerDataCache;
        }

        /// <summary>
        /// Sets neither a clock nor a cache, so members that read either of them need an instance
        /// built by another constructor.
        /// </summary>
        internal SessionDataAccessAdapter(string dataSourceName, ISessionDataContext context, RegisterDataCache registerDataCache)
        {
            this._dataSourceName = dataSourceName;
            this._context = context;
            this._registerDataCache = registerDataCache;
        }

        /// <summary>
        /// A session without a user is skipped, and any exception from the cleanup is logged at
        /// error level and swallowed.
        /// </summary>
        public void CleanupSessionLocks(Session session)
        {
            try
            {
                if (session.User != null)
                {
                    this.CleanupSessionLocks(session.User.ID, session.SessionID);
                }
            }
            catch (Exception exception)
            {
                ErrorViewerWriter.Write(exception, null, LogLevel.Error);
            }
        }

        public void Register(Session session)
        {
            // Needs non-null session.User and session.Authentication; the token ID comes from
            // session.ID.
            this.Register(session.SessionID, session.ID, session.User.ID, session.Authentication.AuthTokenExpires, session.Authentication);
        }

        public void Remove(string authTokenID)
        {
            Guard.StringIsNotNullOrEmpty(authTokenID, "authTokenID");
            // The row is deleted first, and the cache entry is dropped whether or not a row
            // existed.
            long num = this._context.DeleteAuthToken(authTokenID);
            this._sessionCache.Remove(this._dataSourceName, authTokenID);
            // Only exactly one deleted row is logged as a removal; zero or any other count is
            // logged as not found.
            if (num == 1L)
            {
                Logger.ILogger.LogTraceProfile("authtoken " + MaskToken(authTokenID) + " removed", new object[0]);
            }
            else
            {
                Logger.ILogger.LogTraceProfile("Attempted authtoken removal: not found " + MaskToken(authTokenID), new object[0]);
            }
        }

        public bool Heartbeat(string authTokenID)
        {
            Guard.StringIsNotNullOrEmpty(authTokenID, "authTokenID");
            // Example: if the clock reads 10:00, the new expiry is 10:05 and the bound passed is
            // 9:55.
            System.DateTime currentTimeUTC = this._clock.GetCurrentTimeUTC();
            // True when the context reports at least one updated row.
            bool flag = this._context.UpdateAuthToken(currentTimeUTC.Add(_heartbeatWindow), authTokenID, currentTimeUTC.Subtract(_heartbeatWindow), System.DateTime.MaxValue) > 0L;
            Logger.ILogger.LogTraceProfile(string.Format("Auth token heartbeat {0} - did update {1}", MaskToken(authTokenID), flag), new object[0]);
            return flag;
        }

        public bool SessionExists(string authTokenID)
        {
            Guard.StringIsNotNullOrEmpty(authTokenID, "authTokenID");
            // A cache hit answers without a database call; on a miss, the stored count decides and
            // nothing is cached.
            if (this._sessionCache.Get(this._dataSourceName, authTokenID) != null)
            {
                return true;
            }
            return (this._context.AuthTokenExist(authTokenID) > 0L);
        }

        public ISession GetSession(string authTokenID, string dataSource)
        {
            Guard.StringIsNotNullOrEmpty(authTokenID, "authTokenID");
            // Registers the data source with the listener resolver on every call, before any
            // lookup.
            this._registerDataCache.Register(dataSource);
            authtoken activeSession = this._sessionCache.Get(dataSource, authTokenID);
            // A cached token more than ten minutes past expiry is refreshed from the stored row
            // before it is judged. Example: cached expiry 10:00, stored expiry 10:20 after
            // heartbeats, now 10:15, so the refresh keeps it live. If the row is gone, the stale
            // expiry stays and the token fails the check below.
            if (activeSession != null && (this._clock.GetCurrentTimeUTC() - activeSession.expiredate) > TimeSpan.FromMinutes(10.0))
            {
                // Heartbeats update only the stored row, so a cached expiry is checked against it.
                authtoken storedSession = this._context.GetActiveSessionByGuid(authTokenID);
                if (storedSession != null)
                {
                    activeSession.expiredate = storedSession.expiredate;
                }
            }
            // On a cache miss, the stored active session is loaded and cached, and an expiring
            // token gets a heartbeat right away.
            if (activeSession == null)
            {
                activeSession = this._context.GetActiveSessionByGuid(authTokenID);
                if (activeSession != null)
                {
                    this._sessionCache.Add(dataSource, activeSession);
                    // MaxValue marks a token that never expires, so it needs no heartbeat.
                    if (activeSession.expiredate != System.DateTime.MaxValue)
                    {
                        // The result is ignored, and the cached copy keeps the expiry it was read
                        // with.
                        this.Heartbeat(authTokenID);
                    }
                }
            }
            if (activeSession != null)
            {
                // Tokens up to ten minutes past expiry are still accepted; beyond that, the row
                // and cache entry are removed and null is returned.
                if ((this._clock.GetCurrentTimeUTC() - activeSession.expiredate) > TimeSpan.FromMinutes(10.0))
                {
                    ErrorViewerWriter.WriteMessage("Attempted to get expired " + MaskToken(authTokenID), new object[0]);
                    this.Remove(authTokenID);
                    return null;
                }
                Logger.ILogger.LogTraceProfile("Created session from authtoken " + MaskToken(activeSession.authtokenid), new object[0]);
                // The adapter itself is handed to the session along with the data source and
                // token.
                return new TrustedSession(dataSource, activeSession, this);
            }
            ErrorViewerWriter.WriteMessage("Unable to locate session with identifier '" + MaskToken(authTokenID) + ".", new object[0]);
            return null;
        }

        public ISession GetSession(string authTokenID)
        {
            // Uses the name given at construction, which is null for the DatabaseContext
            // constructor.
            return this.GetSession(authTokenID, this._dataSourceName);
        }

        public AuthenticationProperties GetAuthenticationProperties(string authTokenID)
        {
            Guard.StringIsNotNullOrEmpty(authTokenID, "authTokenID");
            authtoken authProperties = this._context.GetAuthProperties(authTokenID);
            if (authProperties != null)
            {
                // Reads the JSON written by Register; password-named properties were never stored,
                // so they are not restored.
                return JsonConvert.DeserializeObject<AuthenticationProperties>(authProperties.authprops);
            }
            return null;
        }

        public bool IsRevoked(string sessionId)
        {
            // Checks the cache, then the stored active session. A token found in neither is
            // reported revoked, and expiry is not checked here.
            authtoken cachedSession = this._sessionCache.Get(this._dataSourceName, sessionId) ?? this._context.GetActiveSessionByGuid(sessionId);
            if (cachedSession == null)
            {
                return true;
            }
            // A found token is added to the cache again, even if it came from the cache.
            this._sessionCache.Add(this._dataSourceName, cachedSession);
            return false;
        }

        public void CleanupSessionLocks(long ID, long SessionID)
        {
            // A single sustained connection covers all three deletes for this user and session:
            // lock keys, work item locks and document checkouts.
            using (this._context.ObtainSustainedConnection())
            {
                this._context.DeleteLockKeysByUserNumAndSessionID(ID, SessionID);
                this._context.DeleteWorkItemLockByUserNumAndSessionID(ID, SessionID);
                this._context.DeleteDocCheckoutByUserNumAndSessionID(ID, SessionID);
            }
        }

        public void Register(long sessionID, string authTokenId, long userID, bool AuthTokenExpires, AuthenticationProperties Authentication)
        {
            // Only the token ID is checked; Authentication is serialized as given.
            Guard.VerifyArgumentNotNull<string>(authTokenId, "authTokenId");
            authtoken authToken = new authtoken
            {
                sessionid=sessionID,
                authtokenid=authTokenId,
                usernum=userID,
                expiredate=AuthTokenExpires ? this._clock.GetCurrentTimeUTC().Add(_heartbeatWindow) : System.DateTime.MaxValue,
                authprops=JsonConvert.SerializeObject(Authentication, _serializerSettings)
            };
            // Insert comes before caching, so if the insert throws, nothing is cached.
            this._context.InsertAuthToken(authToken);
            this._sessionCache.Add(this._dataSourceName, authToken);
            Logger.ILogger.LogTraceProfile("Authtoken registered " + MaskToken(authToken.authtokenid), new object[0]);
        }

        private static string MaskToken(string authTokenID)
        {
            // Example: "abcdef12" logs as "abcd****", while IDs of four characters or fewer log as
            // just "****".
            if (string.IsNullOrEmpty(authTokenID) || authTokenID.Length <= 4)
            {
                return "****";
            }
            return authTokenID.Substring(0, 4) + "****";
        }

        /// <summary>
        /// Wraps listener resolver setup in an overridable method, so GetSession's registration
        /// step can be replaced.
        /// </summary>
        public class RegisterDataCache
        {
            public virtual void Register(string datasourceName)
            {
                // Initialize is called on every registration, before Register, on the resolver the
                // factory returns.
                ListenerResolverFactory.GetResolver().Initialize();
                ListenerResolverFactory.GetResolver().Register(datasourceName);
            }
        }
    }
}
