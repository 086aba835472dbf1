using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when an approval role fails to reutn any users.
    /// </summary>
    /// <remarks>This exception should only be used in relation to Set Approval Configuration.</remarks>
    public class ApprovalRoleNoMembersException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalRoleNoMembersException"/> class.
        /// </summary>
        /// <param name="approvalRole">The approval role that encounteredthe error.</param>
        public ApprovalRoleNoMembersException(IApprovalRole approvalRole)
            : base(
                string.Format("The approval role [{0}] {1} returned no users", approvalRole.ID, approvalRole.Name),
                "APPROVAL_ROLE_NO_MEMBERS")
        {
            // The role is stored so that callers can inspect which role returned no users. The
            // error code "APPROVAL_ROLE_NO_MEMBERS" separates this case from other role failures.
            Guard.VerifyArgumentNotNull(approvalRole, "approvalRole");
            Role = approvalRole;
        }

        /// <summary>
        /// Gets the role that encountered the error
        /// </summary>
        public IApprovalRole Role { get; private set; }
    }
}
