/*
 * Reads every nursing station row through the data access base, sorted by station number. When
 * built with a session, it also tags each session state it attaches with that session.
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
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;


namespace Meldanix.Core.MedicalRecords.Data
{
    internal class NursingStationDataAccess : DataAccessBase
    {
        private Session __Session;

        public NursingStationDataAccess(string datasourceName) : base(datasourceName) { }
        /// <summary>
        /// The base call reads session.DataSourceName, so a null session throws there before the
        /// body runs.
        /// </summary>
        public NursingStationDataAccess(Session session) : base(session.DataSourceName)
        {
            __Session = session;
        }
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Only the Session constructor sets __Session; after the data source constructor it
            // stays null, and the state's SessionObject is left unchanged.
            if (__Session != null)
                obj.SessionObject = __Session;
        }

        /// <summary>
        /// Returns every nursing station, ordered by station number ascending.
        /// </summary>
        public NursingStationList All()
        {
           // A null where clause applies no filter, so all rows are selected.
           WhereClause where = null;
           OrderClause order = new OrderClause();
           order.Add(nursingstation.Columns.NURSESTATIONNUM, OrderType.Ascending);
           return NewDataOperation().SelectList<NursingStationList>(where, order);                    
        }
    }
}
