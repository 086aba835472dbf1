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
    /// <summary>
    /// Holds the data source and an optional session, and reads a chart's location changes.
    /// </summary>
    internal class PatientLocationHistoryDataAccess : DataAccessBase
    {
        private Session _session;

        public PatientLocationHistoryDataAccess(string datasourceName) : base(datasourceName) { }
        public PatientLocationHistoryDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// A session is attached only when one was passed in; otherwise the state keeps its own.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
                obj.SessionObject = _session;
        }

        /// <summary>
        /// The location column changes recorded for the chart, in the order the database gives
        /// them.
        /// </summary>
        internal PatientLocationHistoryChangeList GetPatientLocationHistoryChangeList(long chartID)
        {
            return _getChangesForChartQuery.ExecuteListAs<PatientLocationHistoryChangeList>(NewDataOperation(), chartID);
        }

        private static IQuery _getChangesForChartQuery =
            Select.From<chartcolhist>().Where.Column(chartcolhist.Columns.CHTNUM).Equals.Value.EndQuery;
    }
}
