/*
 * Lists coding queues: all of them, those linked to one lifecycle, or those linked to one user.
 * The filtered lists come from an inner join of codingqueue with a cross-reference table,
 * selecting only the queue columns and ordering by queue name. The session set by the second
 * constructor is handed to attached objects and used to fetch the default queue.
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
using FenteLor;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CodingQueueDataAccess : DataAccessBase
    {
        private Session _session;

        /// <summary>
        /// Built this way the session stays null, so OnSessionAttach sets nothing.
        /// </summary>
        public CodingQueueDataAccess(string datasourceName) : base(datasourceName) { }

        public CodingQueueDataAccess(Session session) : base (session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        internal CodingQueueList GetQueues()
        {
            return NewDataOperation().SelectList<CodingQueueList>();
        }

        internal CodingQueueList GetQueuesForLifecycle(long lifecycleID)
        {
            JoinTable queueTable = new JoinTable(typeof(codingqueue));
            JoinTable queueXref = new JoinTable(typeof(codingflowxqueue));

            Join j = new Join(queueTable, queueXref, JoinType.Inner);
            // Only codingqueue columns are selected, so each joined row maps onto a
            // CodingQueueList entry.
            j.AddSelectColumns(queueTable.Columns);
            j.Condition.Add(queueTable[codingqueue.Columns.CODINGQUEUENUM], queueXref[codingqueue.Columns.CODINGQUEUENUM]);
                        
            JoinWhereClause where = new JoinWhereClause();
            where.Add(queueXref[codingflowxqueue.Columns.CODINGFLOWNUM], lifecycleID);

            JoinOrderClause ordering = new JoinOrderClause();
            ordering.Add(queueTable[codingqueue.Columns.CODINGQUEUENAME]);
            
            return NewDataOperation().SelectList<CodingQueueList>(j, where, ordering);
        }

        internal CodingQueueList GetQueuesForUser(long userID)
        {
            JoinTable queueTable = new JoinTable(typeof(codingqueue));
            JoinTable queueUserXref = new JoinTable(typeof(codingqueuexuser));

            Join j = new Join(queueTable, queueUserXref, JoinType.Inner);
            j.AddSelectColumns(queueTable.Columns);
            j.Condition.Add(queueTable[codingqueue.Columns.CODINGQUEUENUM], queueUserXref[codingqueue.Columns.CODINGQUEUENUM]);

            JoinWhereClause where = new JoinWhereClause();
            // A userID of zero or less adds no filter, so queues linked to any user are returned.
            if (userID > 0) where.Add(queueUserXref[codingqueuexuser.Columns.USERNUM], userID);

            JoinOrderClause ordering = new JoinOrderClause();
            ordering.Add(queueTable[codingqueue.Columns.CODINGQUEUENAME]);

            CodingQueueList cjl = NewDataOperation().SelectList<CodingQueueList>(j, where, ordering);

            CodingQueue defaultQueue = CodingQueue.GetDefaultQueue(_session);
            // The default queue is appended after the query, so it comes last rather than in name
            // order, and it is added for every userID.
            cjl.Add(defaultQueue);
            
            return cjl;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Attaches this instance's session to loaded objects only when one was supplied.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
