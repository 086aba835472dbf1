/*
 * Writes HL7 event log rows and moves a document's log entries into purge-related states.
 * UpdateEventLogPurgeStatus runs two updates in a fixed order, and each writes only the STATUS
 * column. Entries not in Purging or PurgeFailed become WaitingPurge, and those that were in either
 * state become DocumentDeleted. A stored Session reaches the data layer's session state through
 * OnSessionAttach.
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
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class HL7EventLogDataAccess : DataAccessBase
    {
        #region Private Members

        private Session _session;

        #endregion

        #region Constructors

        public HL7EventLogDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public HL7EventLogDataAccess(Session session)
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

        #region HL7 Event Log Methods

        internal void Insert(HL7EventLog log)
        {
            NewDataOperation().Insert<HL7EventLog>(log);
        }

        /// <summary>
        /// Updates an HL7 Event Status for a specific documentID
        /// </summary>
        /// <param name="documentID"></param>
        public void UpdateEventLogPurgeStatus(long documentID)
            {
            // Excludes rows already in Purging or PurgeFailed; the three conditions are joined
            // with And and limited to this document's ITEMNUM.
            WhereClause where = new WhereClause();
            where.Add(
                hl7eventlog.Columns.STATUS,
                HL7EventLogStatus.Purging,
                Operator.NotEquals,
                Connector.And);
            where.Add(
                hl7eventlog.Columns.STATUS, 
                HL7EventLogStatus.PurgeFailed, 
                Operator.NotEquals, 
                Connector.And);
            where.Add(
                hl7eventlog.Columns.ITEMNUM,
                documentID,
                Operator.Equals,
                Connector.And);

            // A fresh entity carries only the new status; the column argument below names STATUS
            // as the field that is written.
            hl7eventlog hl7Status = new hl7eventlog();
            hl7Status.status = (long) HL7EventLogStatus.WaitingPurge;
            NewDataOperation().Update<hl7eventlog>(
                hl7Status,
                where,
                hl7eventlog.Columns.STATUS);

            // After the first update, every other row of the document is WaitingPurge, so this
            // clause picks out the rows left in Purging or PurgeFailed. Example: statuses
            // Received, Purging, PurgeFailed become WaitingPurge, Purging, PurgeFailed, then
            // WaitingPurge, DocumentDeleted, DocumentDeleted. If the two updates ran in the other
            // order, every row would end as WaitingPurge.
            var waitingWhere = new WhereClause();
            waitingWhere.Add(
                hl7eventlog.Columns.STATUS,
                HL7EventLogStatus.WaitingPurge,
                Operator.NotEquals,
                Connector.And);
            waitingWhere.Add(
                hl7eventlog.Columns.ITEMNUM,
                documentID,
                Operator.Equals,
                Connector.And);

            // The same entity is reused; only its status changes between the two updates.
            hl7Status.status = (long) HL7EventLogStatus.DocumentDeleted;
            NewDataOperation().Update<hl7eventlog>(
                hl7Status,
                waitingWhere,
                hl7eventlog.Columns.STATUS);
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }
}
