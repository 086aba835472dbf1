/*
 * Reads user group and facility links from usergfacility. Rows are fetched either by exact group
 * and facility IDs, or through a join with group membership that can be filtered by user, by
 * facility, or by both. A session given to the constructor is copied onto each object the instance
 * attaches.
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
    internal class UserGroupXFacilityDataAccess : DataAccessBase
    {
        public UserGroupXFacilityDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public UserGroupXFacilityDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session => this._session;

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        /// <summary>
        /// Filters on both USERGROUPNUM and FACILITYNUM with equality and returns a single
        /// UserGroupXFacility for that pair.
        /// </summary>
        public UserGroupXFacility ForIDs(long userGroupID, long facilityID)
        {
            var where = new WhereClause();
            where.Add(usergfacility.Columns.USERGROUPNUM, userGroupID, Operator.Equals);
            where.Add(usergfacility.Columns.FACILITYNUM, facilityID, Operator.Equals);

            return this.NewDataOperation().Select<UserGroupXFacility>(where);
        }

        /// <summary>
        /// Joins facility links to group memberships on USERGROUPNUM, so each row pairs a user with
        /// a facility through one of that user's groups. Only user number, group number, facility
        /// number and USERPRIVILEGE0 are selected. Each null argument drops its filter, and with
        /// both null every joined row is returned. For example, userID 8 with a null facilityID
        /// lists every facility of every group user 8 belongs to.
        /// </summary>
        internal UserGroupXFacilityList ForUserOrFacility(long? userID, long? facilityID)
        {
            var userGroup = new JoinTable(typeof(userxusergroup));
            var facility = new JoinTable(typeof(usergfacility));

            var join = new Join(facility, userGroup);
            join.Condition.Add(userGroup[userxusergroup.Columns.USERGROUPNUM],
                facility[usergfacility.Columns.USERGROUPNUM]);
            join.AddSelectColumn(userGroup[userxusergroup.Columns.USERNUM]);
            join.AddSelectColumn(facility[usergfacility.Columns.USERGROUPNUM]);
            join.AddSelectColumn(facility[usergfacility.Columns.FACILITYNUM]);
            join.AddSelectColumn(facility[usergfacility.Columns.USERPRIVILEGE0]);

            var where = new JoinWhereClause();
            if (userID != null || facilityID != null)
            {
                if (userID != null)
                {
                    where.Add(userGroup[userxusergroup.Columns.USERNUM], (long)userID, Operator.Equals);
                }

                if (facilityID != null)
                {
                    where.Add(facility[usergfacility.Columns.FACILITYNUM], (long)facilityID, Operator.Equals);
                }
            }

            // Results are sorted by user number ascending. No sort is given for the rows of a
            // single user.
            var order = new JoinOrderClause();
            order.Add(userGroup[userxusergroup.Columns.USERNUM], OrderType.Ascending);

            var result = this.NewDataOperation();

            return result.SelectList<UserGroupXFacilityList>(join, where, order);
        }

        private Session _session;
    }
}
