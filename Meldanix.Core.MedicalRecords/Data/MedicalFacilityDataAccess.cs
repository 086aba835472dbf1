/*
 * Lists every medical facility, sorted ascending by facility name, using a fresh data operation
 * per call. A Session given at construction is passed to objects through OnSessionAttach. Building
 * from a data source name attaches nothing.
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
    internal class MedicalFacilityDataAccess : DataAccessBase
    {
        /// <summary>
        /// Protected, so derived classes can read the session; it stays null under the string
        /// constructor.
        /// </summary>
        protected Session _session;

        public MedicalFacilityDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public MedicalFacilityDataAccess(Session session) : base(session.DataSourceName)
        {
            this._session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        public MedicalFacilityList All()
        {
            // Left null so the select gets no filter, only the facility-name ordering.
            WhereClause where = null;
            OrderClause order = new OrderClause();
            order.Add(medfacility.Columns.FACILITYNAME, OrderType.Ascending);
            return NewDataOperation().SelectList<MedicalFacilityList>(where, order);
        }
    }
}
