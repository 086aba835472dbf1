/*
 * Manages database state tied to a user session. It deletes the lock key, work item lock and
 * document checkout rows for a user and session, and it inserts, reads, extends and removes auth
 * token rows. Each operation runs a query that is built once as a static field, with values passed
 * by position in the order of its Value placeholders. Delete and update methods return the number
 * of affected rows, and the two token lookups return null when nothing matches.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class SessionDataContext : ISessionDataContext
    {
        private DatabaseContext _context;

        internal SessionDataContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ISessionDataContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }
        public static ISessionDataContext Create(DatabaseContext context)
        {
            return new SessionDataContext(context);
        }

        /// <summary>
        /// Returns the context's sustained connection as an IDisposable, which the caller owns and
        /// must dispose, for example with a using block.
        /// </summary>
        public IDisposable ObtainSustainedConnection()
        {
            return _context.ObtainSustainedConnection();
        }

        /// <summary>
        /// Values bind in order, user number first and then session id, and both must match for a
        /// row to be deleted.
        /// </summary>
        private static IModifierQuery _deleteLockKeysForSessionQuery =
            Delete<lockkeys>
                .Where.Column(lockkeys.Columns.USERNUM).Equals.Value.And.Column(lockkeys.Columns.SESSIONID).Equals.Value
                .EndQuery;

        /// <summary>
        /// Delete by userNum and session id
        /// </summary>
        public long DeleteLockKeysByUserNumAndSessionID(long userNum, long sessionID)
        {
            // Returns the number of lock key rows removed, which is 0 if the session held none.
            return _context.Execute(_deleteLockKeysForSessionQuery, userNum, sessionID);
        }

        private static IModifierQuery _deleteWorkitemLockForSessionQuery =
            Delete<workitemlock>
                .Where.Column(workitemlock.Columns.USERNUM).Equals.Value.And.Column(workitemlock.Columns.SESSIONID).Equals.Value
                .EndQuery;

        /// <summary>
        /// Delete by userNum and session id
        /// </summary>
        public long DeleteWorkItemLockByUserNumAndSessionID(long userNum, long sessionID)
        {
            return _context.Execute(_deleteWorkitemLockForSessionQuery, userNum, sessionID);
        }

        private static IModifierQuery _deleteDocCheckoutForSessionQuery =
            Delete<doccheckout>
                .Where.Column(doccheckout.Columns.USERNUM).Equals.Value.And.Column(doccheckout.Columns.SESSIONID).Equals.Value
                .EndQuery;

        /// <summary>
        /// Delete by userNum and session id
        /// </summary>
        public long DeleteDocCheckoutByUserNumAndSessionID(long userNum, long sessionID)
        {
            // As with the other session deletes, a row is removed only when both the user number
            // and the session id match, and the count is returned.
            return _context.Execute(_deleteDocCheckoutForSessionQuery, userNum, sessionID);
        }
        
        public bool InsertAuthToken(authtoken authToken)
        {
            // Returns the bool result of DatabaseContext.Insert, passing false as its second
            // argument.
            return _context.Insert(authToken, false);
        }

        /// <summary>
        /// Despite the field name, this deletes the authtoken row whose AUTHTOKENID equals the one
        /// value given.
        /// </summary>
        private static readonly IModifierQuery _deleteActiveSession =
                Delete<authtoken>
                    .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
                    .EndQuery;
        /// <summary>
        /// Deletes the auth token from the database
        /// </summary>
        /// <returns> The number of rows deleted from the database </returns>
        public long DeleteAuthToken(string authTokenID)
        {
            return _context.Execute(_deleteActiveSession, authTokenID);
        }

        /// <summary>
        /// Takes four values in order: the new expiry date, the token id, a lower bound that the
        /// current expiry must be at or above, and an expiry value the row must not equal. A token
        /// whose expiry fails either test is left unchanged.
        /// </summary>
        private static readonly IModifierQuery _updateExpireDataByGuid =
            Update<authtoken>.Set.Column(authtoken.Columns.EXPIREDATE).Equals.Value
                .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value.And.Column(authtoken.Columns.EXPIREDATE).GreaterThanEquals.Value.And.Column(authtoken.Columns.EXPIREDATE).NotEquals.Value
                    .EndQuery;
        /// <summary>
        /// Updates the expiry date for authtoken
        /// </summary> 
        /// <returns> The number of rows updated in the database </returns>
        public long UpdateAuthToken(DateTime expiredate, string authTokenID, DateTime subtract, DateTime maxValue)
        {
            // Arguments fill the placeholders in parameter order. For example, with subtract set
            // to now and maxValue set to DateTime.MaxValue, only tokens not yet past their expiry
            // and not set to MaxValue get the new date, and any other token returns 0.
            return _context.Execute(_updateExpireDataByGuid, expiredate, authTokenID, subtract, maxValue);
        }

        private static readonly IQuery _doesGuidExist =
            Select.Columns(authtoken.Columns.AUTHTOKENID.SQLCountOf())
                .From<authtoken>()
                    .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Checks the database to see if the authtoken exists
        /// </summary>
        /// <returns> authtoken count from the database </returns>
        public long AuthTokenExist(string authTokenID)
        {
            // Returns a count rather than a bool: 0 means no token has this id, and a value above
            // 1 would mean the id is stored more than once.
            return _context.ExecuteCount(_doesGuidExist, authTokenID);
        }

        /// <summary>
        /// Selects only AUTHPROPS, so the mapped authtoken is built from that one column.
        /// </summary>
        private static readonly IQuery _getAuthPropsByBlobByGUID =
            Select.Columns(authtoken.Columns.AUTHPROPS)
                .From<authtoken>()
                .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Get the auth properties of the matching auth token
        /// </summary>
        /// <returns> authToken </returns>
        public authtoken GetAuthProperties(string authTokenID)
        {
            // FirstOrDefault combined with ?. returns null instead of throwing when no row
            // matches, and if several rows match only the first is used.
            return _context
                .Execute(_getAuthPropsByBlobByGUID, authTokenID)
                .FirstOrDefault()
                ?.GetDataObject<authtoken>();
        }

        /// <summary>
        /// Selects the id, session, user and expiry columns but not AUTHPROPS, so the properties
        /// blob is not read for session lookups.
        /// </summary>
        private static readonly IQuery _getActiveSessionByGuid =
            Select.Columns(
                    authtoken.Columns.AUTHTOKENID,
                    authtoken.Columns.SESSIONID,
                    authtoken.Columns.USERNUM,
                    authtoken.Columns.EXPIREDATE
                )
                .From<authtoken>()
                .Where.Column(authtoken.Columns.AUTHTOKENID).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Return the Active Session by SessionID
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <returns> the session</returns>
        public authtoken GetActiveSessionByGuid(string sessionId)
        {
            // The sessionId argument is bound to AUTHTOKENID, not SESSIONID, so it must hold the
            // token id. The method returns null when no row matches.
            return _context
                .Execute(_getActiveSessionByGuid, sessionId)
                .FirstOrDefault()
                ?.GetDataObject<authtoken>();
        }
    }
}
