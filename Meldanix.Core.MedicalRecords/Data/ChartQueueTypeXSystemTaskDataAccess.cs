/*
 * Looks up the system task row linked to a chart queue type in the medqueuextask table. The queue
 * type enum is converted to its integer value and matched against QUEUENUM through a single-row
 * select. When built with a Session, the instance hands that session to objects passed to
 * OnSessionAttach.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// 21.0 - Data access for ChartQueueTypeXSystemTask
    /// </summary>
    internal class ChartQueueTypeXSystemTaskDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when the data source name constructor is used.
        /// </summary>
        private Session _session;
        public ChartQueueTypeXSystemTaskDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Session based ctor
        /// </summary>
        public ChartQueueTypeXSystemTaskDataAccess(Session session) : base(session.DataSourceName) { _session = session; }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// The enum is converted to Int32 because QUEUENUM holds the queue type's numeric value.
        /// </summary>
        public ChartQueueTypeXSystemTask GetSystemTaskForChartQueueType(ChartQueueType type)
        {
            var where = new WhereClause();
            where.Add(medqueuextask.Columns.QUEUENUM, Convert.ToInt32(type));
            return NewDataOperation().Select<ChartQueueTypeXSystemTask>(where);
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
