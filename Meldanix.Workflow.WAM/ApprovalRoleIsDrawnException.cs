using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when an approval role is drawn
    /// </summary>
    /// <remarks>This exception should only be used in relation to Set Approval Configuration.</remarks>
    public class ApprovalRoleIsDrawnException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalRoleIsDrawnException"/> class.
        /// </summary>
        /// <param name="approvalRole">The approval role that encounteredthe error.</param>
        public ApprovalRoleIsDrawnException(IApprovalRole approvalRole)
            : base(
                string.Format(
                    "The approval role [{0}] {1} is drawn", approvalRole.ID, approvalRole.Name),
                "APPROVAL_ROLE_IS_DRAWN")
        {
            // The role is stored for callers. The error code is "APPROVAL_ROLE_IS_DRAWN".
            Guard.VerifyArgumentNotNull(approvalRole, "approvalRole");
            Role = approvalRole;
        }

        /// <summary>
        /// Gets the role that encountered the error
        /// </summary>
        public IApprovalRole Role { get; private set; }
    }
}
