/*
 * Reports, through one shared instance, that a queue has no user groups assigned, under the queue
 * configuration category with its default severity and the same description key and highlight
 * context as the life cycle variant.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class QueueNoUserGroupAccess : IValidationIssue
    {
        public static readonly QueueNoUserGroupAccess Value = new QueueNoUserGroupAccess();

        private QueueNoUserGroupAccess()
        { }

        public IValidationCategory Category => ValidationCategories.QueueConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_NO_USER_GROUPS_ASSIGNED");
        public ValidationIssueSeverity Severity => ValidationCategories.QueueConfigurationIssue.DefaultSeverity;

        public object DoctorHightlightContext => "NoUserGroupAccess";
    }
}
