using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a relationship between a OnBase user and an MR Review Queue.
    /// </summary>
    public class UserXReviewQueue : DataObjectContainer<userxreviewqueue>
    {
        #region Properties
        /// <summary>
        /// Gets or sets the ID of the queue that this is.
        /// </summary>
        public long ID
        {
            // ID is the review queue number, not the user, so a list of these holds one entry per
            // user and queue pair.
            get
            {
                return dataObject.mrreviewqueuenum;
            }
            set
            {
                dataObject.mrreviewqueuenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the ID of the user that this is
        /// </summary>
        public long UserID
        {
            get
            {
                return dataObject.usernum;
            }
            set
            {
                dataObject.usernum = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Gets the users that are assigned to the queue.
        /// </summary>
        /// <param name="session">Session that is used to access the database.</param>
        /// <param name="queueID">ID of the Review Queue.</param>
        /// <returns>A list of users that are assigned to the queue.</returns>
        public static UserInfoList GetReviewQueueAssignedUsers(Session session, long queueID)
        {
            UserXReviewQueueDataAccess dataAccess = new UserXReviewQueueDataAccess(session);
            // Returns the users themselves, not the link rows.
            return dataAccess.GetReviewQueueAssignedUsers(queueID);
        }
    }

    /// <summary>
    /// Represents a collection of UserXReviewQueue objects.
    /// </summary>
    public class UserXReviewQueueList : DataObjectList<UserXReviewQueue>
    {
    }
}
