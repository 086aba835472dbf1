/*
 * Finds the confidentiality code IDs granted to a user through the user groups that user belongs
 * to. A join from group-code rows to group-membership rows is filtered by user number. The code
 * numbers are gathered into a set, so a code reached through several groups is returned once.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class UserGroupXConfidentialityCodeDataAccess : DataAccessBase
    {
        internal UserGroupXConfidentialityCodeDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        /// <summary>
        /// userID fills the USERNUM placeholder, and each joined row supplies one group's code. For
        /// example, if groups 2 and 5 both grant code 11, the set holds 11 once. A user with no
        /// group memberships or codes gets an empty set.
        /// </summary>
        internal HashSet<long> GetConfidentialityCodeIDsForCurrentUser(long userID)
        {
            var confidentialityCodes = new HashSet<long>();

            IEnumerable<AggregateDataObject> aggregateList =
                this._confidentialityCodesForUser.ExecuteList(this.NewDataOperation(), userID);

            foreach (AggregateDataObject aggregateItem in aggregateList)
            {
                // Takes the mrusergxconfcode part of the joined row and ignores the membership
                // columns.
                var code = aggregateItem.GetDataObject<mrusergxconfcode>();
                confidentialityCodes.Add(code.confcodenum);
            }

            return confidentialityCodes;
        }

        /// <summary>
        /// An instance field rather than a static one, so the query is built again for every data
        /// access object. It joins mrusergxconfcode to userxusergroup on USERGROUPNUM and filters
        /// by the user.
        /// </summary>
        private IQuery _confidentialityCodesForUser = Select
                                                      .From<mrusergxconfcode>()
                                                      .InnerJoin<userxusergroup>().On
                                                      .Column(mrusergxconfcode.Columns.USERGROUPNUM).Equals
                                                      .Column(
                                                          userxusergroup.Columns.USERGROUPNUM)
                                                      .Where.Column(userxusergroup.Columns.USERNUM).Equals.Value
                                                      .EndQuery;
    }
}
