/*
 * Lists the user links of one coding queue by reading codingqueuexuser rows whose CODINGQUEUENUM
 * equals the given queue ID. The session from the second constructor is passed to attached objects
 * through OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Public;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class CodingQueueXUserDataAccess : DataAccessBase
    {
        private Session _session;

        public CodingQueueXUserDataAccess(string datasourceName)
            : base(datasourceName)
        { }

        public CodingQueueXUserDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get
            {
                return _session;
            }
        }

        internal CodingQueueXUserList GetCodingQueueXUsers(long queueID)
        {
            // Queue 100 is rejected with a MedicalRecordsException before any query runs, as its
            // user list is not supported.
            if (queueID == 100)
            {
                throw new MedicalRecordsException("Coding user list for the default (System) queue (100) not supported");
            }

            // The query is built on each call rather than held in a static field; queueID fills
            // its single Value slot.
            return Select.From<codingqueuexuser>().Where.Column(codingqueuexuser.Columns.CODINGQUEUENUM).Equals
                .Value.EndQuery
                .ExecuteListAs<CodingQueueXUserList>(this.NewDataOperation(), queueID);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
