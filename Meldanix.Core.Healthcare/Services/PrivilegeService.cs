/*
 * Decides whether a session's user holds a medical-records privilege by testing flags in two
 * privilege words. getUserPrivilegesLoader builds the words by ORing together each privilege
 * record of the user. They are kept in the session cache under CacheKey.MRMPrivilegesCollection,
 * so later calls reuse them.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Healthcare.Data;

namespace Meldanix.Core.Healthcare.Services
{
    public class PrivilegeService : IPrivilegeService
    {
        private readonly Session _session;

        public PrivilegeService(Session session)
        {
            _session = session;
        }

        public bool HasPrivilege(MedicalRecordsPrivilegeType privilege)
        {
            var usersPrivileges = getUserPrivileges(_session);

            // An empty array means the user had no privilege records, so the privilege is denied.
            if (usersPrivileges.Length == 0)
            {
                return false;
            }
            else if (privilege == MedicalRecordsPrivilegeType.DocumentPermission)
            {
                // DocumentPermission is granted when the user holds it, DocumentDelete or
                // DocumentArchive.
                return
                    FlagUtility.IsMultiFlagSet(
                        MedicalRecordsPrivilegeType.DocumentPermission, usersPrivileges) ||
                    FlagUtility.IsMultiFlagSet(
                        MedicalRecordsPrivilegeType.DocumentDelete, usersPrivileges) ||
                    FlagUtility.IsMultiFlagSet(
                        MedicalRecordsPrivilegeType.DocumentArchive, usersPrivileges);
            }
            else
            {
                return FlagUtility.IsMultiFlagSet(privilege, usersPrivileges);
            }
        }

        private static long[] getUserPrivileges(Session session)
        {
            return CoreUtility.GetSessionCollection<IList<long>>(session, _getUserPrivilegesLoader, CacheKey.MRMPrivilegesCollection).ToArray();
        }
        
        private static long[] getUserPrivilegesLoader(Session session)
        {
            long[] privileges = new long[0];
            var userPrivileges = new PrivilegeDataAccess(session).GetUserPrivileges();

            foreach(Privilege privilege in userPrivileges)
            {
                // The first record allocates the two-word array and copies in its values; each
                // later record ORs its bits in. Example: first words 0x1 and 0x4 from two records
                // merge to 0x5.
                if (privileges.Length > 1)
                {
                    privileges[0] |= privilege.UserPrivilege0;
                    privileges[1] |= privilege.UserPrivilege1;
                }
                else
                {
                    privileges = new long[2];
                    privileges[0] = privilege.UserPrivilege0;
                    privileges[1] = privilege.UserPrivilege1;
                }
            }
            return privileges;
        }

        private static SessionLoader<IList<long>> _getUserPrivilegesLoader = 
            new SessionLoader<IList<long>>(getUserPrivilegesLoader);

    }
}
