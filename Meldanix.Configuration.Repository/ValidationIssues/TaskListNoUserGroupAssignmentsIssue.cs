/*
 * Reports that a task list has no user groups assigned, through one shared instance under task
 * list configuration issues; it reuses the description key and highlight context of the queue and
 * life cycle variants.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TaskListNoUserGroupAssignmentsIssue : IValidationIssue
    {
        public static readonly TaskListNoUserGroupAssignmentsIssue Value = new TaskListNoUserGroupAssignmentsIssue();

        private TaskListNoUserGroupAssignmentsIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskListConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_NO_USER_GROUPS_ASSIGNED");

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => "NoUserGroupAccess";
    }
}
