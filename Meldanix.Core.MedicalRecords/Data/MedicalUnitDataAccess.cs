/*
 * Lists every medical unit, ordered ascending by unit number, with a fresh data operation per
 * call. A Session given at construction is passed to objects through OnSessionAttach. A data
 * source name alone attaches nothing.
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
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MedicalUnitDataAccess : DataAccessBase
    {
        /// <summary>
        /// Protected, so subclasses can read it; it stays null under the string constructor, and
        /// OnSessionAttach checks for that.
        /// </summary>
        protected Session __Session;

        public MedicalUnitDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public MedicalUnitDataAccess(Session session) : base(session.DataSourceName)
        {
            this.__Session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this.__Session != null)
            {
                obj.SessionObject = this.__Session;
            }
        }

        public MedicalUnitList All()
        {
            // Left null so the select has no filter, only the UNITNUM ordering.
            WhereClause where = null;
            OrderClause order = new OrderClause();
            order.Add(Schema.medunit.Columns.UNITNUM, OrderType.Ascending);
            return NewDataOperation().SelectList<MedicalUnitList>(where, order);
        }
    }
}
