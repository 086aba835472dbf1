/*
 * Fetches the medical unit and user link rows for one user number, using a fresh data operation
 * per call. A Session given at construction is passed to objects through OnSessionAttach. The data
 * source constructor leaves them without one.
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
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MedicalUnitXUserDataAccess : DataAccessBase
    {
        private Session __Session;

        public MedicalUnitXUserDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public MedicalUnitXUserDataAccess(Session session) : base(session.DataSourceName)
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

        /// <summary>
        /// Filters on USERNUM alone and passes no order clause, so the rows' order is left to the
        /// data operation.
        /// </summary>
        public MedicalUnitXUserList ForUserID(long userID)
        {
            WhereClause where = new WhereClause();
            where.Add(medunitxuser.Columns.USERNUM, userID);
            return NewDataOperation().SelectList<MedicalUnitXUserList>(where);
        }

    }
}
