/*
 * Lists every medical department, sorted ascending by department name, through the base class's
 * data operation. When the class is built from a Session, OnSessionAttach passes that session to
 * objects. When it is built from a data source name, they receive none.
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
    internal class MedicalDepartmentDataAccess : DataAccessBase
    {
        /// <summary>
        /// Null under the string constructor, so OnSessionAttach then leaves SessionObject
        /// untouched.
        /// </summary>
        private Session __Session;

        public MedicalDepartmentDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public MedicalDepartmentDataAccess(Session session) : base(session.DataSourceName)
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

        public MedicalDepartmentList All()
        {
            // No filter is built: the where is passed as null, and only the ordering shapes the
            // select.
            WhereClause where = null;
            OrderClause order = new OrderClause();
            order.Add(Schema.meddepartment.Columns.DPTNAME, OrderType.Ascending);
            return NewDataOperation().SelectList<MedicalDepartmentList>(where, order);
        }
    }
}
