/*
 * Stores and reads chart queue transaction log rows in the chartqueuetxlog table. Insert writes
 * one log object through a new data operation, and SelectList returns every log row for one chart
 * without ordering. When built with a Session, the instance hands that session to objects passed
 * to OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ChartQueueTransactionLogDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when the data source name constructor is used.
        /// </summary>
        private Session _session;
        public ChartQueueTransactionLogDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Session based ctor
        /// </summary>
        public ChartQueueTransactionLogDataAccess(Session session) : base(session.DataSourceName) { _session = session; }

        protected Session Session
        {
            get { return _session; }
        }


        internal void Insert(ChartQueueTransactionLog log)
        {
            NewDataOperation().Insert<ChartQueueTransactionLog>(log);
        }

        /// <summary>
        /// Filters on CHTNUM only, so rows come back in database order.
        /// </summary>
        internal ChartQueueTransactionLogList SelectList(long chartID)
        {
            var where = new WhereClause();
            where.Add(chartqueuetxlog.Columns.CHTNUM, chartID);

            return NewDataOperation().SelectList<ChartQueueTransactionLogList>(where);
        }

        /// <summary>
        /// Copies this instance's session onto the object only when one was supplied.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
