using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Shared.WAM;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.WAM
{
    /// <summary>
    /// One approver entry, either a user or an approval role, whose type decides how Name is
    /// resolved.
    /// </summary>
    internal class ApprovalUser : IApprovalUser
    {
        #region Members
        private readonly string _datasourceName;
        private readonly IApprovalProviderFacade _approvalProviderFacade;

        #endregion

        #region Constructors

        internal ApprovalUser(string datasourceName, ApprovalUserType type, long id, IApprovalProviderFacade approvalProviderFacade)
        {
            Guard.StringIsNotNullOrWhitespace(datasourceName, "datasourceName");
            // IDs must be positive, so zero and negative IDs are rejected at construction.
            Guard.VerifyArgumentGreaterThanZero(id, "id");
            Guard.VerifyArgumentNotNull(approvalProviderFacade, "approvalProviderFacade");

            _datasourceName = datasourceName;
            UserType = type;
            UserID = id;
            _approvalProviderFacade = approvalProviderFacade;
        }

        #endregion

        #region IApprovalUser

        public ApprovalUserType UserType { get; private set; }

        public long UserID { get; private set; }

        /// <summary>
        /// Gets the name of the user.
        /// New approval processes cannot have null user names when an Approval user rule is created, but legacy approvals have
        /// an optional username field, so null values are possible for the username GetName may be called on those.
        /// </summary>
        public string Name { get { return GetName(); } }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Looked up on every Name read without caching; an unknown user or role, or any other
        /// type, yields an empty string, not null.
        /// </summary>
        private string GetName()
        {
            var returnValue = string.Empty;
            switch (UserType)
            {
                case ApprovalUserType.User:
                    IUserInfo user = _approvalProviderFacade.CachedUserInfoProvider.GetUserInfo(_datasourceName, UserID);

                    if (user != null)
                        returnValue = user.DisplayName;
                    break;
                case ApprovalUserType.ApprovalRole:
                    var role = _approvalProviderFacade.ApprovalRoleProvider.GetApprovalRole(_datasourceName, UserID);
                    if (role != null)
                        returnValue = role.Name;
                    break;
            }
            return returnValue;
        }

        #endregion
    }
}
