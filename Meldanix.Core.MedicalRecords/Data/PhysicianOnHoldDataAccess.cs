/*
 * Reads and writes physician hold periods stored as physicianonhold rows. A stored hold is located
 * by the physician's user number together with its start date. Delete and update match on that
 * pair, while the single-hold lookup also requires the end date. Every method opens its own data
 * operation.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;
    using System;

    internal class PhysicianOnHoldDataAccess : DataAccessBase
    {
        public PhysicianOnHoldDataAccess(string datasourceName) : base(datasourceName) { }

        private Session _session;
        public PhysicianOnHoldDataAccess(Session session) : base(session.DataSourceName) => _session = session;
        protected Session Session => _session;
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // for PHI logging purposes
            if (_session != null)
                obj.SessionObject = _session;
        }

        /// <summary>
        /// Physician, start date and end date are all added as conditions, so the caller must
        /// supply the stored start and end values, not just a date that falls inside the hold.
        /// </summary>
        internal PhysicianOnHold GetHold(long physicianId, DateTime startDate, DateTime endDate)
        {
            var whereClause = new WhereClause();
            whereClause.Add(physicianonhold.Columns.PHYSUSERNUM, physicianId);
            whereClause.Add(physicianonhold.Columns.STARTDATE, startDate);
            whereClause.Add(physicianonhold.Columns.ENDDATE, endDate);

            var hold = NewDataOperation().Select<PhysicianOnHold>(whereClause);

            return hold;
        }

        /// <summary>
        /// Returns every hold for one physician, past and future alike.
        /// </summary>
        internal PhysicianOnHoldList GetHolds(long physicianId)
        {
            var whereClause = new WhereClause();
            whereClause.Add(physicianonhold.Columns.PHYSUSERNUM, physicianId);

            var holdList = NewDataOperation().SelectList<PhysicianOnHoldList>(whereClause);

            return holdList;
        }

        /// <summary>
        /// Without a where clause this returns holds for all physicians.
        /// </summary>
        internal PhysicianOnHoldList GetHolds()
        {
            var holdList = NewDataOperation().SelectList<PhysicianOnHoldList>();

            return holdList;
        }

        internal PhysicianOnHoldList GetActiveAndFutureHolds()
        {
            var whereClause = new WhereClause();
            // Keeps holds whose end lies after the current local time, including holds that have
            // not started yet. With the time now 10:00, a hold ending at 09:00 today is dropped
            // and one ending at 17:00 is kept.
            whereClause.Add(physicianonhold.Columns.ENDDATE, DateTime.Now, Operator.GreaterThan);
            var holdList = NewDataOperation().SelectList<PhysicianOnHoldList>(whereClause);

            return holdList;
        }

        internal void Delete(PhysicianOnHold hold)
        {
            // The end date is not part of the match, so the hold is found by physician and start
            // date alone.
            var whereClause = new WhereClause();
            whereClause.Add(physicianonhold.Columns.PHYSUSERNUM, hold.UserID);
            whereClause.Add(physicianonhold.Columns.STARTDATE, hold.StartDate);
            NewDataOperation().Delete(hold, whereClause);
        }

        internal void Insert(PhysicianOnHold hold)
        {
            NewDataOperation().Insert(hold);
        }

        /// <summary>
        /// The caller passes the start date the row had before editing, because hold.StartDate may
        /// already carry a new value. The row is found by its old key and then written with the
        /// hold's current values.
        /// </summary>
        internal void Update(PhysicianOnHold hold, DateTime origionalStartDate)
        {
            var whereClause = new WhereClause();
            whereClause.Add(physicianonhold.Columns.PHYSUSERNUM, hold.UserID);
            whereClause.Add(physicianonhold.Columns.STARTDATE, origionalStartDate);
            NewDataOperation().Update(hold, whereClause);
        }
    }
}
