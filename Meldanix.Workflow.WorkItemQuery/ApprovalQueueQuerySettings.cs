using System;
using System.Collections.Generic;

using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WorkItemQuery
{
    /// <summary>
    /// Settings to control approval queue queries.
    /// </summary>
    public class ApprovalQueueQuerySettings
    {
        /// <summary>
        /// Creates a new ApprovalQueueQuerySettings initilaized for the specified queue and query type.
        /// </summary>
        /// <param name="queue">The Queue</param>
        /// <param name="queueQueryType">The query type.</param>
        /// <since>13.0.1</since>
        public ApprovalQueueQuerySettings(IQueue queue, QueueQueryListType queueQueryType)
        {
            Guard.VerifyArgumentNotNull(queue, "queue");

            // Only approval queues are accepted; anything else throws InvalidOperationException in
            // the else branch.
            if (queue.QueueType == QueueType.ApprovalQueue)
            {
                // A queue that reports the approval type but does not implement IApprovalQueue is
                // inconsistent and is rejected.
                if (queue is not WAM.IApprovalQueue approvalQueue)
                {
                    throw new Exception(string.Format("Approval Queue {0} is invalid", queue));
                }

                // The approval process must exist and have a positive ID, because that ID is what
                // the query filters on.
                if (approvalQueue.ApprovalProcess == null || approvalQueue.ApprovalProcess.ID <= 0)
                {
                    throw new Exception(string.Format("Invalid Approval Process for Approval Queue {0}", queue));
                }

                ApprovalProcessID = approvalQueue.ApprovalProcess.ID;

                // An owned-by-current-user query on an approval queue always shows every
                // approver's items.
                if (queueQueryType == QueueQueryListType.AllOwnedByCurrentUser)
                {
                    //Overrides the user owned setting
                    ShowAllApproversItems = true;
                }
            }
            else
            {
                throw new InvalidOperationException(string.Format("Queue '{0}' is not a valid approval queue", queue));
            }
        }

        /// <summary>
        /// Gets the approval status that documents must match in the queue query
        /// to be returned in the query results.
        ///
        ///  NOTE: This setting does not do anything for queue queries that go to an
        /// approval queue, just for the persons with ApproverQueue access.
        /// </summary>
        /// <value>
        /// The required approval status to appear in the query results.
        /// </value>
        /// <since>13.0.3</since>
        public ApprovalStatusType ApprovalStatusType { get; set; } = ApprovalStatusType.Pending;

        /// <summary>
        /// Gets and sets the approval process ID for the queue (first active version is used).
        /// </summary>
        public long ApprovalProcessID { get; set; }

        /// <summary>
        /// Gets and sets whether this is a global query that must show all approvers who have approved it.
        /// </summary>
        public bool ShowAllApproversItems { get; set; }
    }
}
