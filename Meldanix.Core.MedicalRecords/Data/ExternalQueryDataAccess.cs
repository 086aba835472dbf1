/*
 * Reads one external query row joined with the connection string of its integration, matched on
 * EXTMEDNUM. A session given to the constructor is stored and handed to each data operation
 * through OnSessionAttach. An instance built from a data source name carries no session and leaves
 * the operation's session as it is. GetExternalQuery builds the join, the selected columns and the
 * filter afresh on every call.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ExternalQueryDataAccess : DataAccessBase
    {
        #region Private Members

        private Session _session;

        #endregion

        #region Constructors

        public ExternalQueryDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// Only this constructor stores a session; the data source name is still taken from that
        /// session.
        /// </summary>
        public ExternalQueryDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Properties

        protected Session Session
        {
            get { return _session; }
        }

        #endregion

        #region External Method Resource Methods

        /// <summary>
        /// Builds the query row together with the connection string of its integration.
        /// </summary>
        internal ExternalQuery GetExternalQuery(Int64 extMedQueryNum)
        {
            // Both tables hold an EXTMEDNUM column, so columns are named through these join tables
            // to tell them apart in the condition and the filter.
            JoinTable extMedQuery = new JoinTable(typeof(extmedquery));
            JoinTable extMedIntegration = new JoinTable(typeof(extmedintegration));
            // Because this is an inner join, a query whose EXTMEDNUM has no matching integration
            // row returns no result.
            Join queryIntegration = new Join(extMedQuery, extMedIntegration, JoinType.Inner);
            queryIntegration.Condition.Add(
                extMedQuery[extmedquery.Columns.EXTMEDNUM],
                extMedIntegration[extmedintegration.Columns.EXTMEDNUM]);

            // Selects every query column but only the connect string from the integration table.
            queryIntegration.AddSelectColumns( extMedQuery.Columns );
            queryIntegration.AddSelectColumn(
                extMedIntegration[extmedintegration.Columns.CONNECTSTRING]);

            // The filter uses the query table's EXTMEDQUERYNUM, so only rows for the requested
            // query number are joined and read.
            JoinWhereClause where = new JoinWhereClause();
            where.Add(extMedQuery[extmedquery.Columns.EXTMEDQUERYNUM], extMedQueryNum);

            return NewDataOperation().Select<ExternalQuery>(queryIntegration, where);
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // Without a stored session, the state object's session is left unchanged.
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }
}
