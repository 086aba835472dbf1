/*
 * Lists the users assigned to a review queue. Assignment rows for the queue are read from
 * userxreviewqueue, and each one is resolved against the cached list of active users for the
 * session's data source. The constructor requires a session, because the data source name for the
 * cache lookup comes from it.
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
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    public class UserXReviewQueueDataAccess : DataAccessBase
    {
        public UserXReviewQueueDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this._session = session;
        }

        /// <summary>
        /// The user details come from the cached active-user list, not from a database join. Only
        /// the assignment rows are queried.
        /// </summary>
        public UserInfoList GetReviewQueueAssignedUsers(long queueID)
        {
            UserInfoList result = new UserInfoList();
            UserInfoList users = UserInfoList.GetCachedUserInfo(this._session.DataSourceName).ActiveUsers;
            WhereClause where = new WhereClause();
            where.Add(userxreviewqueue.Columns.MRREVIEWQUEUENUM, queueID);
            UserXReviewQueueList assignedUsers = this.NewDataOperation().SelectList<UserXReviewQueueList>(where);
            // Each assignment row is looked up by its UserID, and the found entry is added in
            // assignment-row order.
            assignedUsers.ToList().ForEach(delegate (UserXReviewQueue dataObject)
            {
                UserInfo user = users.Find(dataObject.UserID);
                result.Add(user);
            });

            return result;
        }

        private Session _session;
    }
}
