/*
 * Reads and updates plan-review departments and their user assignments on one session's
 * datasource. Department lists come from the department table alone, or from it inner-joined to
 * the user-department cross-reference table. Default-department handling sets or clears the
 * IsDefault flag on a single cross-reference row. User names for a department come from a static
 * query that is built once and shared by all instances, and OnSessionAttach hands the stored
 * session to the session state the base class passes in.
 */
using System;
using System.Collections.Generic;

using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core;

namespace Meldanix.Applications.PlanReview.Data
{
    public class PlanDepartmentDataAccess : DataAccessBase
    {
        /// <summary>
        /// Kept so that OnSessionAttach can supply it; it is set only in the constructor.
        /// </summary>
        private Session _session;

        // Combining all constructors into one to make IntellTrace more effective
        public PlanDepartmentDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        public PlanDepartmentList GetDepartments()
        {
            NewDataOperation();

            OrderClause orderClause = new OrderClause();
            // With no filter argument and only this order clause, rows come back sorted by
            // department name, ascending.
            orderClause.Add(eplandepartment.Columns.EPDEPTNAME, OrderType.Ascending);

            return NewDataOperation().SelectList<PlanDepartmentList>(null, orderClause);
        }

        public PlanDepartmentList GetDepartmentsForUser(long userID)
        {
            NewDataOperation(); // Select cannot deal with more than one join. The data operation will get disposed later.            
            JoinTable departmentTable = new JoinTable(typeof(eplandepartment));
            JoinTable xrefTable = new JoinTable(typeof(eplanuserxdepartment));
            // The inner join on department number keeps only departments that have a
            // cross-reference row, which, after the user filter below, means departments the user
            // is assigned to.
            Join departmentXrefDeptJoin = new Join(departmentTable, xrefTable, JoinType.InnerJoin);
            departmentXrefDeptJoin.Condition.Add(
                departmentTable[eplandepartment.Columns.EPDEPARTMENTNUM],
                xrefTable[eplanuserxdepartment.Columns.EPDEPARTMENTNUM]);
            // Only department columns are selected, so each row maps onto PlanDepartment.
            departmentXrefDeptJoin.AddSelectColumns(departmentTable.Columns);
            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(xrefTable[eplanuserxdepartment.Columns.USERNUM], userID);
            return NewDataOperation().SelectList<PlanDepartmentList>(departmentXrefDeptJoin, whereClause);
        }

        public EPlanUserxDepartment GetDefaultDepartmentForUser(long userID)
        {
            NewDataOperation(); // Select cannot deal with more than one join. The data operation will get disposed later.
            JoinTable departmentTable = new JoinTable(typeof(eplandepartment));
            JoinTable xrefTable = new JoinTable(typeof(eplanuserxdepartment));
            Join departmentXrefDeptJoin = new Join(departmentTable, xrefTable, JoinType.InnerJoin);
            departmentXrefDeptJoin.Condition.Add(
                departmentTable[eplandepartment.Columns.EPDEPARTMENTNUM],
                xrefTable[eplanuserxdepartment.Columns.EPDEPARTMENTNUM]);
            // The cross-reference columns are selected here instead, so the result is the user's
            // assignment row with its IsDefault flag, not the department itself.
            departmentXrefDeptJoin.AddSelectColumns(xrefTable.Columns);
            JoinWhereClause whereClause = new JoinWhereClause();
            whereClause.Add(xrefTable[eplanuserxdepartment.Columns.USERNUM], userID);
            // Filters on IsDefault = 1, and the join still requires the department row to exist.
            whereClause.Add(xrefTable[eplanuserxdepartment.Columns.ISDEFAULT], 1);
            return NewDataOperation().Select<EPlanUserxDepartment>(departmentXrefDeptJoin, whereClause);
        }

        // Sets a username and departmentid to have the default flag = 1
        // Please call this within the context of a data read/write transaction.
        public void SetDefaultDepartmentForUser(long userID, long departmentID)
        {
            // The where clause limits the update to this one user-department pair. Flags on the
            // user's other department rows are left unchanged.
            EPlanUserxDepartment update = new EPlanUserxDepartment();
            update.UserID = userID;
            update.DepartmentID = departmentID;
            update.IsDefault = 1;
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eplanuserxdepartment.Columns.USERNUM, userID);
            whereClause.Add(eplanuserxdepartment.Columns.EPDEPARTMENTNUM, departmentID);
            NewDataOperation().Update<EPlanUserxDepartment>(update, whereClause);
        }

        //Removes the default flag for a username and departmentid combination.
        public void ClearDefaultDepartmentForUser(long userID, long departmentID)
        {
            EPlanUserxDepartment update = new EPlanUserxDepartment();
            update.UserID = userID;
            update.DepartmentID = departmentID;
            update.IsDefault = 0;
            WhereClause whereClause = new WhereClause();
            whereClause.Add(eplanuserxdepartment.Columns.USERNUM, userID);
            whereClause.Add(eplanuserxdepartment.Columns.EPDEPARTMENTNUM, departmentID);
            // Matching only rows already flagged 1 means a pair that is not currently the default
            // is left untouched.
            whereClause.Add(eplanuserxdepartment.Columns.ISDEFAULT, 1);
            NewDataOperation().Update<EPlanUserxDepartment>(update, whereClause);
        }

        // Note: As select into list cannot handle large joins, select multiple columns instead of selecting a joined table.
        public Dictionary<long, string> GetUsersForDepartment(long departmentID)
        {
            var result = new Dictionary<long, string>();
            IEnumerable<AggregateDataObject> aggregateDataObject
                = _getUsersForDepartment.ExecuteList(NewDataOperation(), departmentID);

            // The display name prefers the real name and falls back to the login name when the
            // real name is null or empty. For example, realname "" with username "jdoe" gives
            // "jdoe".
            foreach (AggregateDataObject ado in aggregateDataObject)
            {
                useraccount userAccount = ado.GetDataObject<useraccount>();
                // Dictionary.Add throws ArgumentException if the same user number appears twice,
                // such as a user with two cross-reference rows for this department.
                result.Add(
                    userAccount.usernum,
                    String.IsNullOrEmpty(userAccount.realname) ? userAccount.username : userAccount.realname);
            }
            return result;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Without a stored session nothing is set, and the session state stays as the base
            // class provided it.
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }

        /// <summary>
        /// Built once per process. The trailing Value placeholder is filled by the department ID
        /// passed to ExecuteList, and only the user number, login name and real name are read.
        /// </summary>
        private static IQuery _getUsersForDepartment = Select
                .Columns(useraccount.Columns.USERNUM, useraccount.Columns.USERNAME, useraccount.Columns.REALNAME)
                .From<useraccount>()
                .InnerJoin<eplanuserxdepartment>().On.Column(useraccount.Columns.USERNUM)
                    .Equals.Column(eplanuserxdepartment.Columns.USERNUM)
                .Where.Column(eplanuserxdepartment.Columns.EPDEPARTMENTNUM).Equals.Value.EndQuery;

    }
}
