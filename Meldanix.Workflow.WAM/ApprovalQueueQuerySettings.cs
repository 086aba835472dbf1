using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Encapsulates settings for an approval queue query.
    /// </summary>
    public class ApprovalQueueQuerySettings
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalQueueQuerySettings"/> class.
        /// </summary>
        public ApprovalQueueQuerySettings()
        {
            // Queries default to pending approvals unless the caller sets another status.
            // ApprovalProcessID defaults to 0 and ShowAllApproversItems defaults to false.
            ApprovalStatusType = ApprovalStatusType.Pending;
        }

        /// <summary>
        /// Gets or sets the level set ID to filter by.
        /// </summary>
        public long ApprovalProcessID { get; set; }

        /// <summary>
        /// Gets or sets whether to show all approvers.
        /// </summary>
        public bool ShowAllApproversItems { get; set; }

        /// <summary>
        /// Gets or sets the approval status type.
        /// </summary>
        public ApprovalStatusType ApprovalStatusType { get; set; }
    }
}
