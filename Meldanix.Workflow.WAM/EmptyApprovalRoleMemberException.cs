using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when an approval role returns null members.
    /// </summary>
    /// <remarks>This exception should only be used in relation to Set Approval Configuration.</remarks>
    public class EmptyApprovalRoleMemberException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyApprovalRoleMemberException"/> class.
        /// </summary>
        /// <param name="approvalRole">The approval role that encounteredthe error.</param>
        public EmptyApprovalRoleMemberException(IApprovalRole approvalRole)
            : base(
                string.Format(
                    "The approval role [{0}] {1} did not return any users", approvalRole.ID, approvalRole.Name),
                "INVALID_APPROVAL_ROLE_MEMBER")
        {
            // The role is stored for callers. This case uses the error code
            // "INVALID_APPROVAL_ROLE_MEMBER", which is distinct from "APPROVAL_ROLE_NO_MEMBERS",
            // even though the messages are similar.
            Guard.VerifyArgumentNotNull(approvalRole, "approvalRole");
            Role = approvalRole;
        }

        /// <summary>
        /// Gets the role that encountered the error
        /// </summary>
        public IApprovalRole Role { get; private set; }
    }
}
