/*
 * Supports cleanup of expired session data. GetExpiredAuthtokens lists auth tokens whose expiry is
 * before the database's current time. The three Remove methods delete workflow session property
 * bag, scoped property bag and task operation rows whose session id matches no auth token row. The
 * Remove methods never look at expiry dates. They only reach rows whose auth tokens are already
 * gone, so they take effect after those tokens have been deleted.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Scheduler.Data
{
    internal class RemoveExpiredSessionInformationDataAccess
    {
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// Only session id, token id and user number are selected, so no other authtoken field is
        /// read from the table.
        /// </summary>
        internal static readonly IQuery _getExpiredAuthtokens = Select.Columns(
                authtoken.Columns.SESSIONID,
                authtoken.Columns.AUTHTOKENID,
                authtoken.Columns.USERNUM)
            .From<authtoken>()
            .Where.Column(authtoken.Columns.EXPIREDATE).LessThan.Value
            .EndQuery;

        /// <summary>
        /// The left outer join plus the IS NULL test on the auth token side keeps only property bag
        /// session ids with no auth token row. For example, bag rows for sessions A and B, with
        /// only A still in authtoken, yield B.
        /// </summary>
        private static readonly ISubQuery _invalidSessionIdInWFSessionPropertyBag = Select.Columns(wfsessionpropertybag.Columns.SESSIONID)
            .From<wfsessionpropertybag>().LeftOuterJoin<authtoken>().On
            .Column(wfsessionpropertybag.Columns.SESSIONID).Equals.Column(authtoken.Columns.SESSIONID)
            .Where.Column(authtoken.Columns.SESSIONID).Is.Null
            .EndQuery;

        private static readonly IModifierQuery<wfsessionpropertybag> _deleteWFSessionPropertyBagForExpiredSessionsQuery = Meldanix.Data.Delete<wfsessionpropertybag>.Where
            .Column(wfsessionpropertybag.Columns.SESSIONID).InQuery(_invalidSessionIdInWFSessionPropertyBag)
            .EndQuery;

        /// <summary>
        /// Same orphan test as the session property bag subquery, applied to scoped property bag
        /// rows.
        /// </summary>
        private static readonly ISubQuery _invalidSessionIdInWFScopedPropertyBag = Select.Columns(wfscopedpropertybag.Columns.SESSIONID)
            .From<wfscopedpropertybag>().LeftOuterJoin<authtoken>().On
            .Column(wfscopedpropertybag.Columns.SESSIONID).Equals.Column(authtoken.Columns.SESSIONID)
            .Where.Column(authtoken.Columns.SESSIONID).Is.Null
            .EndQuery;

        private static readonly IModifierQuery<wfscopedpropertybag> _deleteWFScopedPropertyBagForExpiredSessionsQuery = Meldanix.Data.Delete<wfscopedpropertybag>.Where
            .Column(wfscopedpropertybag.Columns.SESSIONID).InQuery(_invalidSessionIdInWFScopedPropertyBag)
            .EndQuery;

        /// <summary>
        /// Same orphan test, applied to task operation rows.
        /// </summary>
        private static readonly ISubQuery _invalidSessionIdInWFTaskOperation = Select.Columns(wftaskoperation.Columns.SESSIONID)
            .From<wftaskoperation>().LeftOuterJoin<authtoken>().On
            .Column(wftaskoperation.Columns.SESSIONID).Equals.Column(authtoken.Columns.SESSIONID)
            .Where.Column(authtoken.Columns.SESSIONID).Is.Null
            .EndQuery;

        private static readonly IModifierQuery<wftaskoperation> _deleteWFTaskOperationForExpiredSessionsQuery = Meldanix.Data.Delete<wftaskoperation>.Where
            .Column(wftaskoperation.Columns.SESSIONID).InQuery(_invalidSessionIdInWFTaskOperation)
            .EndQuery;

        public RemoveExpiredSessionInformationDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        internal IEnumerable<authtoken> GetExpiredAuthtokens()
        {
            // The cutoff comes from the database clock, converted to UTC, not from the local
            // machine's time.
            var cutoffTime = _dbContext.GetDatabaseDateTimeOffset().UtcDateTime;
            var results = _dbContext.Execute(_getExpiredAuthtokens, cutoffTime);
            // The projection is deferred, so rows are converted each time the result is
            // enumerated.
            return results.Select(ado => ado.GetDataObject<authtoken>());
        }

        public void RemoveExpiredWFSessionPropertyBagRows()
        {
            // Runs as one delete statement with a subquery, so no rows are loaded into memory.
            _dbContext.Execute(_deleteWFSessionPropertyBagForExpiredSessionsQuery);
        }

        public void RemoveExpiredWFScopedPropertyBagRows()
        {
            _dbContext.Execute(_deleteWFScopedPropertyBagForExpiredSessionsQuery);
        }

        public void RemoveExpiredWFTaskOperationRows()
        {
            _dbContext.Execute(_deleteWFTaskOperationForExpiredSessionsQuery);
        }
    }
}
