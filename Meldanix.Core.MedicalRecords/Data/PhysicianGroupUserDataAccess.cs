/*
 * Lists the members of the given physician groups, leaving out one user. One query loads every
 * membership row whose user number differs from the excluded user. A set of the wanted group IDs
 * then filters those rows in memory. The method is an iterator, so the query runs only when the
 * caller starts enumerating.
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
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class PhysicianGroupUserDataAccess : DataAccessBase
    {
        public PhysicianGroupUserDataAccess(string datasourceName) : base(datasourceName) { }

        private Session _session;
        /// <summary>
        /// Instances built from a datasource name keep _session null, and then OnSessionAttach
        /// leaves the session state unchanged.
        /// </summary>
        public PhysicianGroupUserDataAccess(Session session) : base(session.DataSourceName) => _session = session;
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // for PHI logging purposes
            if (_session != null)
                obj.SessionObject = _session;
        }

        /// <summary>
        /// Return all Users in the Physician Groups supplied, make sure we don't return the user supplied
        /// </summary>
        public IEnumerable<PhysicianGroupUser> UsersForPhysicianGroups(PhysicianGroupList physicianGroups, long excludedUserID)
        {
            // A null list yields nothing, the same as an empty one, and in both cases no query
            // runs.
            if (physicianGroups != null)
            {
                if (physicianGroups.Count == 0)
                    yield break;

                // The query filters only by user, not by group, so it returns memberships across
                // all groups. Group filtering happens below.
                var allGroupUsers = _getPhysicianGroupByGroupIDQuery
                .ExecuteListAs<PhysicianGroupUserList>(NewDataOperation(), excludedUserID);

                var userLookup = new HashSet<long>();
                foreach (PhysicianGroup physG in physicianGroups)
                {
                    // Duplicate groups in the input collapse into one set entry, so groups 4, 4
                    // and 9 give the set {4, 9}.
                    if (!userLookup.Contains(physG.ID))
                        userLookup.Add(physG.ID);
                }
                // Example: excluded user 12 and groups {4, 9}, with rows (user 7, group 4), (user
                // 12, group 4) and (user 3, group 5). The query drops user 12 and this loop drops
                // group 5, so only user 7 in group 4 is yielded.
                foreach (PhysicianGroupUser physGUser in allGroupUsers)
                {
                    if (userLookup.Contains(physGUser.PhysicianGroupID))
                        yield return physGUser;
                }
            }
        }
        private static IQuery _getPhysicianGroupByGroupIDQuery = Select
            .From<physmedgroupxuser>()
            .Where.Column(physmedgroupxuser.Columns.USERNUM).NotEquals.Value
            .EndQuery;
    }
}
