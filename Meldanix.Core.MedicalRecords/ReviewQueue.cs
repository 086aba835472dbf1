using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Services.Common;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Represents a container for a mrreviewqueue schema object.
    /// </summary>
    public class ReviewQueue : DataObjectContainer<mrreviewqueue>, IEquatable<ReviewQueue>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
        /// <summary>
        /// Initializes a new instance of the ReviewQueue class;
        /// </summary>
        public ReviewQueue() : this(new mrreviewqueue()) { }

        /// <summary>
        /// Initializes a new instance of the ReviewQueue class.
        /// </summary>
        /// <param name="dataObject">The dataobject to contain.</param>
        public ReviewQueue(mrreviewqueue dataObject) : this(dataObject, 0, 0) { }

        /// <summary>
        /// Initializes a new instance of the ReviewQueue class.
        /// </summary>
        /// <param name="dataObject">The data object to contain.</param>
        /// <param name="activeCharts">The number of active charts for this queue.</param>
        /// <param name="totalCharts">The number of total charts for this queue.</param>
        public ReviewQueue(mrreviewqueue dataObject, long activeCharts, long totalCharts)
            : base(dataObject)
        {
            // The chart counts come only from the constructor; queues loaded without counts report
            // 0 for both.
            this.TotalCharts = totalCharts;
            this.ActiveCharts = activeCharts;
            // Starts as an empty list and is never filled by this class.
            this.AssignedUsers = new UserInfoList();
        }

        #region IDataIndexed

        /// <summary>
        /// Gets or sets the ID for the review queue.
        /// </summary>
        public long ID
        {
            get
            {
                return this.dataObject.mrreviewqueuenum;
            }
            set
            {
                this.dataObject.mrreviewqueuenum = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the review queue.
        /// </summary>
        public string Name
        {
            get
            {
                return this.dataObject.mrreviewqueuename;
            }
            set
            {
                this.dataObject.mrreviewqueuename = value;
            }
        }

        /// <summary>
        /// Gets or sets the description of the review queue.
        /// </summary>
        public string Description
        {
            get
            {
                return this.dataObject.mrreviewqueuedesc;
            }
            set
            {
                this.dataObject.mrreviewqueuedesc = value;
            }
        }

        #endregion

        /// <summary>
        /// Gets the review queue users (request on demand).
        /// </summary>
        public UserInfoList AssignedUsers { get; private set; }

        /// <summary>
        /// Gets or sets the indication of whether document type security is
        /// enabled for the review queue.
        /// </summary>
        public bool DocumentTypeSecurityEnabled
        {
            get
            {
                // Document type security is held as one bit in the queue flags; setting it leaves
                // the other bits unchanged.
                return FlagUtility.IsFlagSet(this.dataObject.flags, ReviewQueueFlags.DocumentTypeSecurity);
            }
            set
            {
                this.dataObject.flags = FlagUtility.SetFlag(this.dataObject.flags, ReviewQueueFlags.DocumentTypeSecurity, value);
            }
        }

        /// <summary>
        /// Gets the number of total charts.
        /// </summary>
        public long TotalCharts { get; private set; }

        /// <summary>
        /// Gets the number of active charts.
        /// </summary>
        public long ActiveCharts { get; private set; }

        #region Public Static Methods
        /// <summary>
        /// Gets a list of review queues with their associated chart counts.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of Review Queues and their chart counts</returns>
        public static ReviewQueueList GetReviewQueuesWithCounts(Session session)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.GetReviewQueuesWithChartCounts();
        }

        /// <summary>
        /// Gets a list of review queues with their associated unexpired chart counts for the current user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of Review Queues and their chart counts</returns>
        public static ReviewQueueList GetReviewQueuesWithCountOfUnexpiredCharts(Session session)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.GetReviewQueuesWithCountOfUnexpiredCharts();
        }

        /// <summary>
        /// Gets a list of review queues with their associated chart counts for the current user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of Review Queues and their chart counts</returns>
        public static ReviewQueueList GetReviewQueuesWithCountsForCurrentUser(Session session)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.GetReviewQueuesWithChartCountsForCurrentUser();
        }

        /// <summary>
        /// Gets a list of review queues for the current user.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of Review Queues.</returns>
        public static ReviewQueueList GetReviewQueuesForCurrentUser(Session session)
        {
            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.GetReviewQueuesForCurrentUser();
        }

        /// <summary>
        /// Gets a list of review queue users.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>A list of review queue users.</returns>
        public static UserInfoList GetReviewQueueUsers(Session session)
        {
            // Returns active review queue users from the medical user lookup rather than those
            // assigned to a specific queue.
            return Meldanix.Core.MedicalRecords.MedicalUserInfo.GetActiveReviewQueueUsers(session);
        }

        /// <summary>
        /// Adds a new review queue.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="name">The review queue name.</param>
        /// <param name="description">The review queue description.</param>
        /// <param name="assignedUsers">The list of users assigned to the queue.</param>
        /// <param name="docTypeList">The list of document types associated with the queue.</param>
        /// <returns>The review queue that was created.</returns>
        public static ReviewQueue AddReviewQueue(Session session, string name, string description, UserList assignedUsers, DocumentTypeList docTypeList)
        {
            // Description and the document type list are not checked here and may be null.
            Meldanix.Common.Guard.VerifyArgumentNotNull(name, "name");
            Meldanix.Common.Guard.VerifyArgumentNotNull(assignedUsers, "assignedUsers");

            // Only user IDs reach the data layer, so the other User fields don't matter.
            IEnumerable<long> assignedUserIDs = Meldanix.EnumerableUtils.Convert(assignedUsers, delegate(User u) { return u.ID; });

            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.AddReviewQueue(name, description, assignedUserIDs, docTypeList);
        }

        /// <summary>
        /// Checks for active charts on the specified review queues.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queueIDs">A list of review queue IDs.</param>
        /// <returns>True if any chart in the queues have a review queue chart status of untouched or inprogress. otherwise false.</returns>
        public static bool CheckActiveCharts(Session session, IEnumerable<long> queueIDs)
        {
            // An empty ID list is allowed; what it returns depends on the data layer.
            Meldanix.Common.Guard.VerifyArgumentNotNull(queueIDs, "queueIDs");

            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            return dataAccess.CheckActiveCharts(queueIDs);
        }

        /// <summary>
        /// Determines if the current user has been assigned to the review queue or is a medical records
        /// administrator.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queueID">The review queue ID.</param>
        /// <returns>True if the current user has been assigned or is an admin, otherwise false.</returns>
        public static bool CurrentUserHasAccess(Session session, long queueID)
        {
            // Loads every queue the user can see and scans it, so access follows the same rule as
            // the current user's queue list, which covers administrators too.
            return GetReviewQueuesForCurrentUser(session).Any(delegate(ReviewQueue queue) { return queue.ID == queueID; });
        }

        /// <summary>
        /// Deletes review queues.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queueIDs">A list of review queue IDs.</param>
        public static void DeleteReviewQueues(Session session, IEnumerable<long> queueIDs)
        {
            // Active charts are not checked here; callers can use CheckActiveCharts first if they
            // need to.
            Meldanix.Common.Guard.VerifyArgumentNotNull(queueIDs, "queueIDs");

            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            dataAccess.DeleteReviewQueues(queueIDs);
        }

        /// <summary>
        /// Updates a review queue for a user with the specified data source.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="queue">The queue to update.</param>
        /// <param name="assignedUsers">The list of users assigned to the queue.</param>
        /// <param name="assignedDocuments">The list of document types associated with the queue.</param>
        public static void UpdateReviewQueue(Session session, ReviewQueue queue, UserList assignedUsers, DocumentTypeList assignedDocuments)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(queue, "queue");
            Meldanix.Common.Guard.VerifyArgumentNotNull(assignedUsers, "assignedUsers");

            // Only user IDs reach the data layer, so the other User fields don't matter.
            IEnumerable<long> assignedUserIDs = Meldanix.EnumerableUtils.Convert(assignedUsers, delegate(User u) { return u.ID; });

            ReviewQueueDataAccess dataAccess = new ReviewQueueDataAccess(session);
            dataAccess.UpdateReviewQueue(queue, assignedUserIDs, assignedDocuments);
        }
        #endregion

        #region IEquatable<ReviewQueue> Members

        /// <summary>
        /// Determines if this review queue is equal to another.
        /// </summary>
        /// <param name="other">The object to compare with.</param>
        /// <returns>True if the ID's are the same, otherwise false.</returns>
        public bool Equals(ReviewQueue other)
        {
            // Equality is by ID alone, so two unsaved queues that both have ID 0 compare equal.
            // GetHashCode is not overridden to match.
            return (object)other != null && this.ID == other.ID;
        }

        #endregion
    }

    /// <summary>
    /// List of review queues.
    /// </summary>
    public class ReviewQueueList : DataObjectList<ReviewQueue>
    {
        /// <summary>
        /// Initializes a new instance of ReviewQueueList class.
        /// </summary>
        public ReviewQueueList() : base() { }
    }
}
