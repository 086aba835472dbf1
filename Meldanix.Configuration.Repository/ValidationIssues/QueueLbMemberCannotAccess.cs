/*
 * Reports that a named member cannot access a queue, building the localized description once in
 * the constructor from the member's type and name; severity is the queue configuration default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class QueueLbMemberCannotAccess : IValidationIssue
    {
        public QueueLbMemberCannotAccess(RepositoryItemType memberType, string memberName)
        {
            MemberName = memberName;
            // The member type is localized first and passed with the raw name as the two format
            // arguments of the resource string.
            Description = Strings.GetString("STR_RC_WF_LBMEMBER_CANNOT_ACCESS_QUEUE", memberType.ToLocalizedString(), memberName);
        }

        public string MemberName { get; private set; }

        public IValidationCategory Category => ValidationCategories.QueueConfigurationIssue;

        public string Description { get; private set; }

        public Meldanix.Common.Core.Repository.ValidationIssueSeverity Severity => ValidationCategories.QueueConfigurationIssue.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
