/*
 * Loads medical-records privileges per user by spreading group-level privilege rows to every user
 * of that group. One query joins medrecprivs to userxusergroup on the group number. Each joined
 * row becomes a Privilege carrying that user's number, so a user in several groups receives one
 * Privilege per group.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// Data access route for Privileges objects.
    /// </summary>
    internal class PrivilegeDataAccess : DataAccessBase
    {
        /// <summary>
        /// Creates a new instance of <see cref="PrivilegeDataAccess"/>.
        /// </summary>
        /// <param name="datasourceName">Datasource name</param>
        public PrivilegeDataAccess(string datasourceName) : base(datasourceName) { }

        /// <summary>
        /// Fetches all privileges.
        /// </summary>
        /// <returns>The privileges collection object</returns>
        internal PrivilegeList GetPrivileges()
        {
            // No values are passed because the only filter is the constant 0 built into the query.
            var aggregteData = _getPrivilegesQuery
                .ExecuteList(NewDataOperation());

            var returnList = new PrivilegeList();
            returnList.AddRange(aggregteData.As<medrecprivs, Privilege>((a, privilege) =>
            {
                // The privilege settings come from the medrecprivs columns, while UserID comes
                // from the membership side of the row. For example, group 5 with users 8 and 11
                // yields two Privilege objects with the same settings and UserID 8 and 11.
                privilege.UserID = a.GetDataObject<userxusergroup>().usernum;
            }));
            return returnList;
        }

        /// <summary>
        /// USERNUM greater than 0 drops rows whose user number is zero or negative. Ordering by
        /// user number places each user's privileges next to each other.
        /// </summary>
        private static IQuery _getPrivilegesQuery = Select
            .Columns(userxusergroup.Columns.USERNUM, medrecprivs.Columns.All)
            .From<medrecprivs>()
            .InnerJoin<userxusergroup>().On
            .Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(medrecprivs.Columns.USERGROUPNUM)
            .Where.Column(userxusergroup.Columns.USERNUM).GreaterThan.ConstantValue(0)
            .OrderAscendingBy.Column(userxusergroup.Columns.USERNUM)
            .EndQuery;
    }
}
