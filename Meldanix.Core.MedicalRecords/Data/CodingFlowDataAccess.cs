/*
 * Reads coding flows from the database, either all of them or the one linked to an admit type
 * through a cross-reference join. A session-built instance attaches its session to the objects it
 * loads through OnSessionAttach, while one built from a data source name attaches nothing.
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
using Meldanix.Public;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CodingFlowDataAccess : DataAccessBase
    {
        private Session _session;

        /// <summary>
        /// Instances built from a data source name carry no session, so Session returns null and
        /// nothing is attached.
        /// </summary>
        public CodingFlowDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// The data source name is read from the session, so a null session fails here before any
        /// field is set.
        /// </summary>
        public CodingFlowDataAccess(Session session) : base (session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// Finds the coding flow linked to an admit type through the flow-to-admit-type cross
        /// reference; only flow columns are selected.
        /// </summary>
        internal CodingFlow GetLifecycleForAdmitType(long admitTypeID)
        {
            JoinTable flowTable = new JoinTable(typeof(codingflow));
            JoinTable flowAdmitXref = new JoinTable(typeof(codingflowxfacxat));

            Join j = new Join(flowTable, flowAdmitXref, JoinType.Inner);
            // The inner join keeps only flows that have an admit-type link, matched on the shared
            // flow number.
            j.Condition.Add(flowTable[codingflow.Columns.CODINGFLOWNUM], flowAdmitXref[codingflowxfacxat.Columns.CODINGFLOWNUM]);
            j.AddSelectColumns(flowTable.Columns);

            // The admit type filter is applied to the cross-reference table, not to the flow
            // table.
            JoinWhereClause where = new JoinWhereClause();
            where.Add(flowAdmitXref[codingflowxfacxat.Columns.ADMITTYPENUM], admitTypeID);
            return NewDataOperation().Select<CodingFlow>(j, where);
        }

        internal CodingFlowList GetLifecycles()
        {
            // No where clause or ordering is passed, so every flow row is returned in the order
            // the database gives.
            return NewDataOperation().SelectList<CodingFlowList>();
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
