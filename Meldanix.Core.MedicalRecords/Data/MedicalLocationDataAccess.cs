/*
 * Lists medical locations in two ways: all of them by location number, or those a given user
 * reaches through user group membership. The per-user lookup chains four tables with inner joins:
 * medlocation to usergxmedloc to userxusergroup to useraccount. It keeps only location columns,
 * filters on the user number and excludes accounts whose type is user group. A Session supplied at
 * construction is passed to objects through OnSessionAttach.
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
    internal class MedicalLocationDataAccess : DataAccessBase
    {
        private Session __Session;

        public MedicalLocationDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public MedicalLocationDataAccess(Session session) : base(session.DataSourceName)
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

        public MedicalLocationList All()
        {
            // No filter: every location row is requested, ordered by MEDLOCATIONNUM.
            WhereClause where = null;
            OrderClause order = new OrderClause();
            order.Add(medlocation.Columns.MEDLOCATIONNUM, OrderType.Ascending);
            return NewDataOperation().SelectList<MedicalLocationList>(where, order);
        }

        public MedicalLocationList ForUserID(long userID)
        {
            // Each table is wrapped once so the join conditions, select list and where clause can
            // all index its columns.
            JoinTable medLocation = new JoinTable(typeof(medlocation));
            JoinTable userXMedLocation = new JoinTable(typeof(usergxmedloc));
            JoinTable userXUserGroup = new JoinTable(typeof(userxusergroup));
            JoinTable userAccount = new JoinTable(typeof(useraccount));

            // The inner joins link locations to groups through usergxmedloc, then groups to users
            // through userxusergroup, so a location with no group held by the user drops out.
            Join join1 = new Join(medLocation, userXMedLocation, JoinType.Inner);
            join1.Condition.Add(medLocation[medlocation.Columns.MEDLOCATIONNUM], userXMedLocation[usergxmedloc.Columns.MEDLOCATIONNUM]);

            Join join2 = new Join(join1, userXUserGroup, JoinType.Inner);
            join2.Condition.Add(userXMedLocation[usergxmedloc.Columns.USERGROUPNUM], userXUserGroup[userxusergroup.Columns.USERGROUPNUM]);

            Join join3 = new Join(join2, userAccount, JoinType.Inner);
            join3.Condition.Add(userXUserGroup[userxusergroup.Columns.USERNUM], userAccount[useraccount.Columns.USERNUM]);

            // Only medlocation columns are selected, so each result row carries location fields
            // alone.
            join3.AddSelectColumns(medLocation.Columns);

            // Both conditions apply to the same useraccount row: its USERNUM must equal userID and
            // its USERTYPE must differ from UserGroup.
            JoinWhereClause where = new JoinWhereClause();
            where.Add(userAccount[useraccount.Columns.USERNUM], userID, Operator.Equals);
            // Ensure we don't return users who are *actually* user groups.
            where.Add(userAccount[useraccount.Columns.USERTYPE], Meldanix.UserType.UserGroup, Operator.NotEquals);

            // Sorted by location number, the same order All uses.
            JoinOrderClause order = new JoinOrderClause();
            order.Add(medLocation[medlocation.Columns.MEDLOCATIONNUM], OrderType.Ascending);

            return NewDataOperation().SelectList<MedicalLocationList>(join3, where, order);
        }

	}
}
