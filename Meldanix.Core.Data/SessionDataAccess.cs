/*
 * Stores login sessions as authtoken rows and keeps copies in an ISessionObjectCache keyed by
 * datasource name and token ID. Register inserts a row whose expiry starts five minutes ahead, or
 * at DateTime.MaxValue for tokens that never expire, and caches it. GetSession checks the cache
 * and then the database, extends tokens loaded from the database with Heartbeat, and deletes
 * tokens more than ten minutes past expiry through Remove. IsRevoked and SessionExists use the
 * same cache-then-database lookup. CleanupSessionLocks deletes the lock, work item lock and
 * checkout rows held by one user's session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.PlatformRuntimeServices;
using FenteLor;
using Meldanix.Common;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Newtonsoft.Json;
using Meldanix.Logging;
using Newtonsoft.Json.Serialization;
using System.Reflection;
using Meldanix.Core.Registration;
using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// The current implementation of the SessionDataAccess, implements <see cref="ISessionDataAccess"/> interface.
    /// </summary>
    internal class SessionDataAccess : ISessionStore, ISessionDataAccess
    {

        /// <summary>
        /// Every expiry calculation uses UTC time from this clock; the datasource-only constructor
        /// supplies a DatabaseClock.
        /// </summary>
        private readonly IClock _clock;
        private readonly DatabaseContext _dbContext;
        private readonly ISessionObjectCache _sessionCache;
        

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbContext">Database context</param>
        /// <param name="clock">Clock to calculate timestamps</param>
        /// <param name="sessionCache">Session cache to use</param>
        public SessionDataAccess(
            DatabaseContext dbContext,
            IClock clock,
            ISessionObjectCache sessionCache)
        {
            _dbContext = dbContext ?? throw new ArgumentNullException(nameof(dbContext));

            _clock = clock ?? throw new ArgumentNullException(nameof(clock));

            _sessionCache = sessionCache ?? throw new ArgumentNullException(nameof(sessionCache));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSourceName">Datasource name to use.</param>
        /// <param name="clock">Clock to calculate timestamps</param>
        public SessionDataAccess(string dataSourceName, IClock clock)
        {
            // An empty name is rejected as well as null, and both cases raise
            // ArgumentNullException.
            if (string.IsNullOrEmpty(dataSourceName))
            {
                throw new ArgumentNullException(nameof(dataSourceName));
            }
            _dbContext = new DatabaseContext(dataSourceName);

            _clock = clock ?? throw new ArgumentNullException(nameof(clock));

            // Every instance built from a datasource name shares this one process-wide cache, so
            // tokens cached by one instance are visible to the others.
            _sessionCache = SessionStoreCacheManager.GetSessionCache();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataSourceName">Datasource name to use.</param>
        public SessionDataAccess(string dataSourceName)
        : this(dataSourceName, new DatabaseClock(dataSourceName))
        {
        }


        #region WebSessionDataAccess

        /// <summary>
        /// Each of the three delete queries takes the user number first and the session ID second,
        /// matching the order of its placeholders.
        /// </summary>
        private static readonly IModifierQuery<lockkeys> _deleteLockKeysForSessionQuery =
            Delete<lockkeys>.Where.Column(lockkeys.Columns.USERNUM).Equals.Value.And
            .Column(lockkeys.Columns.SESSIONID).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<workitemlock> _deleteWorkitemLockForSessionQuery =
            Delete<workitemlock>.Where.Column(workitemlock.Columns.USERNUM).Equals.Value.And
            .Column(workitemlock.Columns.SESSIONID).Equals.Value
            .EndQuery;

        private static readonly IModifierQuery<doccheckout> _deleteDocCheckoutForSessionQuery =
            Delete<doccheckout>.Where.Column(doccheckout.Columns.USERNUM).Equals.Value.And
            .Column(doccheckout.Columns.SESSIONID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Clean up all session locks.
        /// </summary>
        public void CleanupSessionLocks(Session session)
        {
            // Failures are logged and not rethrown; when one delete throws, the deletes after it
            // do not run.
            try
            {
                // A session without a user deletes nothing.
                if (session.User != null)
                {
                    // The three deletes run while the sustained connection is held, and it is
                    // released when the using block ends.
                    using (var sustainedConnection = _dbContext.ObtainSustainedConnection())
                    {
                        _dbContext.Execute(_deleteLockKeysForSessionQuery, session.User.ID, session.SessionID);

                        _dbContext.Execute(_deleteWorkitemLockForSessionQuery, session.User.ID, session.SessionID);

                        _dbContext.Execute(_deleteDocCheckoutForSessionQuery, session.User.ID, session.SessionID);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }
        }

        #endregion

        #region SessionStoreRegistry


        /// <summary>
        /// Used only when Register serializes the authentication properties into the authprops
        /// column.
        /// </summary>
        private static readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings()
        {
            ContractResolver = new IgnoreSensitiveProperties()
        };

        private static readonly IModifierQuery<authtoken> _deleteActiveSession = Delete<authtoken>.Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
            .EndQuery;

        private static readonly IQuery _getActiveSessionByGuid = Select
            .Columns(
                authtoken.Columns.AUTHTOKENID,
                authtoken.Columns.SESSIONID,
                authtoken.Columns.USERNUM,
                authtoken.Columns.EXPIREDATE)
            .From<authtoken>()
                .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
            .EndQuery;

        private static readonly IQuery _getAuthPropsByBlobByGUID = Select
            .Columns(authtoken.Columns.AUTHPROPS)
            .From<authtoken>()
                .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes four values in order: the new expiry, the token ID, the oldest expiry still
        /// allowed, and DateTime.MaxValue. The last value excludes tokens that never expire from
        /// being changed.
        /// </summary>
        private static readonly IModifierQuery<authtoken> _updateExpireDataByGuid = Update<authtoken>.Set
            .Column(authtoken.Columns.EXPIREDATE).Equals.Value
            .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
            .And.Column(authtoken.Columns.EXPIREDATE).GreaterThanEquals.Value
            .And.Column(authtoken.Columns.EXPIREDATE).NotEquals.Value
            .EndQuery;
        
        private static readonly IQuery _doesGuidExist = Select
            .Columns(FunctionExtensions.SQLCountOf(authtoken.Columns.AUTHTOKENID))
            .From<authtoken>()
            .Where
            .Column(authtoken.Columns.AUTHTOKENID).Equals.Value
            .EndQuery;

        /// <summary>
        /// A 5-minute window determined to lessen amount of database writes during heartbeats.
        /// Only update the DB if the heartbeat call is within that specified 5-minute window.
        /// </summary>
        private static readonly TimeSpan HeartbeatWindow = TimeSpan.FromMinutes(5);

        /// <summary>
        /// Holds a single SessionStoreCache, created when this class is first used and shared by
        /// every caller of GetSessionCache.
        /// </summary>
        private static class SessionStoreCacheManager
        {
            public static ISessionObjectCache GetSessionCache()
            {
                return _internalCache;
            }

            private static ISessionObjectCache _internalCache = new SessionStoreCache();
        }

        /// <summary>
        /// This class contains a list of properties that will be ignored from serialization for security purposes.
        /// </summary>
        private class IgnoreSensitiveProperties : DefaultContractResolver
        {
            /// <summary>
            /// Entries are matched case-sensitively against each property's JSON name.
            /// </summary>
            private static readonly HashSet<string> _ignoredProperties = new HashSet<string>(new string[] { "Password", "PasswordEquivalent" });

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);

                if (_ignoredProperties.Contains(property.PropertyName))
                {
                    // Only writing is suppressed; properties with these names are left out of the
                    // serialized JSON.
                    property.ShouldSerialize = i => false;
                }

                return property;
            }
        }

        public void Register(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(session.Authentication, nameof(session.Authentication));

            // Example: a token that expires, registered at 12:00 UTC, is stored with an expiry of
            // 12:05; a token that does not expire gets DateTime.MaxValue, which Heartbeat never
            // changes and which GetSession never treats as stale.
            authtoken token = new authtoken
            {
                sessionid = session.SessionID,
                authtokenid = session.ID,
                usernum = session.User.ID,
                expiredate = session.Authentication.AuthTokenExpires ? _clock.GetCurrentTimeUTC().Add(HeartbeatWindow) : DateTime.MaxValue,
                authprops = JsonConvert.SerializeObject(session.Authentication, _serializerSettings)
            };

            _dbContext.Insert(token, false);
            // Cached after the insert, so later lookups for this token on the same datasource skip
            // the database.
            _sessionCache.Add(session.DataSourceName, token);
            Logger.ILogger.LogTraceProfile("Authtoken registered");
        }

        public void Remove(string authTokenID)
        {
            Guard.StringIsNotNullOrWhitespace(authTokenID, nameof(authTokenID));

            // The cache entry is removed even when no row was deleted.
            long rowsAffected = _dbContext.Execute(_deleteActiveSession, authTokenID);
            _sessionCache.Remove(_dbContext.DataSourceName, authTokenID);

            if (rowsAffected == 1)
            {
                Logger.ILogger.LogTraceProfile("authtoken removed");
            }
            else
            {
                Logger.ILogger.LogTraceProfile("Attempted authtoken removal: not found");
            }
        }

        public bool Heartbeat(string authTokenID)
        {
            bool retVal = false;

            Guard.StringIsNotNullOrWhitespace(authTokenID, nameof(authTokenID));
            
            // get and test for expiration
            DateTime currentTimeUTC = _clock.GetCurrentTimeUTC();

            // only extend a token that has not been expired for longer than the heartbeat window; tokens without expiration time are left as they are
            retVal = _dbContext.Execute(_updateExpireDataByGuid, currentTimeUTC.Add(HeartbeatWindow), authTokenID, currentTimeUTC.Subtract(HeartbeatWindow), DateTime.MaxValue) > 0;
            // Example: at 12:00, a row expiring at 11:57 is not earlier than 11:55, so it moves to
            // 12:05 and the method returns true; a row expiring at 11:54, or one at
            // DateTime.MaxValue, is not updated and the method returns false. Only the database
            // row changes; a cached token keeps the expiry it had when it was cached.
            Logger.ILogger.LogTraceProfile($"Auth token heartbeat - did update {retVal}");

            return retVal;
        }

        public bool SessionExists(string authTokenID)
        {
            Guard.StringIsNotNullOrWhitespace(authTokenID, nameof(authTokenID));

            // A cache hit returns true without querying the database.
            if (_sessionCache.Get(_dbContext.DataSourceName, authTokenID) != null)
            {
                return true;
            }

            long ret = _dbContext.ExecuteCount(_doesGuidExist, authTokenID);
            return ret > 0;
        }

        public ISession GetSession(string authTokenID)
        {
            Guard.StringIsNotNullOrWhitespace(authTokenID, nameof(authTokenID));

            // The listener resolver is initialized and this datasource registered on every call,
            // before any lookup.
            ListenerResolverFactory.GetResolver().Initialize();
            ListenerResolverFactory.GetResolver().Register(_dbContext.DataSourceName);

            authtoken token = _sessionCache.Get(_dbContext.DataSourceName, authTokenID);

            if (token is null)
            {
                // The database fallback reads only the ID, session ID, user number and expiry
                // columns, so a token cached here has no authprops.
                token = _dbContext.Execute(_getActiveSessionByGuid, authTokenID).FirstOrDefault()?.GetDataObject<authtoken>();

                if (token != null)
                {
                    _sessionCache.Add(_dbContext.DataSourceName, token);
                    // Only tokens that expire are extended, and only when loaded from the
                    // database; a cache hit does not heartbeat.
                    if (token.expiredate != DateTime.MaxValue)
                    {
                        Heartbeat(authTokenID);
                    }
                }
            }

            // Tokens get a ten-minute grace past expiry: with expiry 12:05, a lookup at 12:14
            // succeeds and one at 12:16 deletes the token and returns null. Now minus
            // DateTime.MaxValue is negative, so tokens that never expire are never stale. The
            // grace is longer than the five-minute window, so a token seven minutes past expiry is
            // accepted here even though Heartbeat would not extend it.
            if (token != null)
            {
                // check login token expiration
                if (_clock.GetCurrentTimeUTC() - token.expiredate > TimeSpan.FromMinutes(10))
                {
                    ErrorViewerWriter.WriteMessage("Attempted to get expired authtoken");
                    // return not found if token is stale and delete the entry
                    Remove(authTokenID);
                    return null;
                }

                Logger.ILogger.LogTraceProfile("Created session from authtoken");

                // The session gets this store, so it can call back into this object.
                return new TrustedSession(_dbContext.DataSourceName, token, this);
            }
            
            // return not found if token is not found
            ErrorViewerWriter.WriteMessage("Unable to locate session with the given identifier.");

            return null;
        }

        /// <summary>
        /// Reads the database on every call and never the cache, because authprops is read only by
        /// this query.
        /// </summary>
        public AuthenticationProperties GetAuthenticationProperties(string authTokenID)
        {
            Guard.StringIsNotNullOrWhitespace(authTokenID, nameof(authTokenID));

            authtoken token = _dbContext.Execute(_getAuthPropsByBlobByGUID, authTokenID).FirstOrDefault()?.GetDataObject<authtoken>();
            if (token != null)
            {
                // Properties that IgnoreSensitiveProperties left out at Register are missing from
                // the JSON, so they keep whatever default deserialization gives them.
                AuthenticationProperties data = JsonConvert.DeserializeObject<AuthenticationProperties>(token.authprops);
                return data;
            }
            return null;
        }

        public bool IsRevoked(string sessionId)
        {
            // No expiry check is made; any token found in the cache or the database counts as not
            // revoked.
            authtoken token = _sessionCache.Get(_dbContext.DataSourceName, sessionId)
                ?? _dbContext.Execute(_getActiveSessionByGuid, sessionId).FirstOrDefault()?.GetDataObject<authtoken>();

            if (token != null)
            {
                // A token found in the database is cached here, so later checks skip the database.
                _sessionCache.Add(_dbContext.DataSourceName, token);
                return false;
            }

            return true;
        }

        #endregion

    }

}
