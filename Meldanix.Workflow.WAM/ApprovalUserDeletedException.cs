using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WAM
{
    /// <summary>
    /// Raised when SetApprovalConfiguration attempts to use a user that has been deleted.
    /// </summary>
    /// <remarks>This exception should only be used in relation to Set Approval Configuration.</remarks>
    public class ApprovalUserDeletedException : WorkflowException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ApprovalUserDeletedException"/> class.
        /// </summary>
        /// <param name="userInfo">The user info that is invalid.</param>
        public ApprovalUserDeletedException(IUserInfo userInfo)
           : base(
                string.Format("The approval user [{0}] {1} cannot be assigned to the document as they have been deleted", userInfo.ID, userInfo.Name),
                "INVALID_APPROVAL_USER_DELETED")
        {
            // The user is kept so that callers can tell which deleted user blocked the assignment.
            // The error code is "INVALID_APPROVAL_USER_DELETED".
            Guard.VerifyArgumentNotNull(userInfo, "userInfo");
            UserInfo = userInfo;
        }

        /// <summary>
        /// Gets the user that cannot be used.
        /// </summary>
        public IUserInfo UserInfo { get; private set; }
    }
}
