/*
 * Reads and deletes completed chart deficiency rows by their DFCYNUM column. The session from the
 * second constructor is given to attached objects; with the string constructor none is set.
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
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CompletedChartDeficiencyDataAccess : DataAccessBase
    {
        private Session __Session;

        public CompletedChartDeficiencyDataAccess(string datasourceName) : base(datasourceName) { }

        public CompletedChartDeficiencyDataAccess(Session session) : base(session.DataSourceName)
        {
            __Session = session;
        }

        /// <summary>
        /// Returns one CompletedChartDeficiency matched on DFCYNUM; DeleteByDfcyNum below uses the
        /// same filter.
        /// </summary>
        public CompletedChartDeficiency ForDocumentDfcyNum(long dfcyNum)
        {
            WhereClause cmdWhere = new WhereClause();
            cmdWhere.Add(completedchtdfcy.Columns.DFCYNUM, dfcyNum);
            return NewDataOperation().Select<CompletedChartDeficiency>(cmdWhere);
        }

        /// <summary>
        /// Returns the delete operation's result for the rows whose DFCYNUM equals dfcyNum.
        /// </summary>
        public bool DeleteByDfcyNum(long dfcyNum)
        {
            WhereClause cmdWhere = new WhereClause();
            cmdWhere.Add(completedchtdfcy.Columns.DFCYNUM, dfcyNum);
            return NewDataOperation().Delete<CompletedChartDeficiency>(cmdWhere);
        }

        /// <summary>
        /// Hands this instance's session to attached objects only when one was supplied.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (__Session != null)
            {
                obj.SessionObject = __Session;
            }
        }
    }
}
