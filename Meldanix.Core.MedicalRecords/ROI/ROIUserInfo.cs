/*
 * Finds active users who hold the privilege to fulfil ROI requests, optionally narrowed to users
 * authorized for given facilities. A loader builds the full list by filtering cached active users
 * by privilege and sorting them by display name. That list is fetched through a session-level
 * cache lookup under a fixed key.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.ROI
{
    public class ROIUserInfo:UserInfo
    {
        private static SessionLoader<UserInfoList> _fulfilRequestUsersLoader =
            new SessionLoader<UserInfoList>(loadFulfilRequestUsers);

        public static UserInfoList GetActiveFulfillRequestUsers(Session session)
        {
            return CoreUtility.GetSessionCollection(session, _fulfilRequestUsersLoader, CacheKey.GetROIFillRequestUsers);
        }

        public static UserInfoList GetActiveFulfillRequestUsersForFacilities(Session session,
                                                                             System.Collections.Generic.IEnumerable<long>
                                                                                 facilityIDs)
        {
            var allUsers = GetActiveFulfillRequestUsers(session);
            // All is also true for an empty sequence, so passing no IDs, or only zero IDs, means
            // no facility filter is applied.
            if (facilityIDs.All(id => id == 0))
                return allUsers; //if there are no facilities just return all the users
            var ulist = new UserInfoList();
            foreach (var user in allUsers)
            {
                // Keeps a user if any of their authorized facilities is in facilityIDs; the
                // facilities are looked up once per user.
                if (ROIFacility.GetAuthorizedFacilities(session, user.ID)
                               .Find(af => facilityIDs.Any(id => id == af.ID)) != null)
                    ulist.Add(user);
            }
            return ulist;
        }

        private static UserInfoList loadFulfilRequestUsers(Session session)
        {
            var activeUsers = UserInfoList.GetCachedUserInfo(session.DataSourceName).ActiveUsers.Cast<UserInfo>();
            return new UserInfoList((from user in activeUsers
                                     where ROIPrivilege.CheckPrivilege(session, user.ID, ROIPrivilegeType.FulFillROIRequest)
                                     orderby user.DisplayName
                                     select user).ToList());
           
        }
    }
}
