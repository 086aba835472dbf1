/*
 * Saves chart change history records, optionally bound to a session. When the object is built from
 * a session, that session is kept and given to each object attached through OnSessionAttach. When
 * it is built from a data source name alone, attached objects keep whatever session they already
 * had.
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
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ChartChangeHistoryDataAccess : DataAccessBase
    {
        private Session _session;

        public ChartChangeHistoryDataAccess(string datasourceName)
            : base(datasourceName)
        {
            
        }

        public ChartChangeHistoryDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Each insert runs on a newly created data operation from the base class.
        /// </summary>
        internal void Insert(ChartChangeHistory history)
        {
            NewDataOperation().Insert(history);
        }
    }
}
