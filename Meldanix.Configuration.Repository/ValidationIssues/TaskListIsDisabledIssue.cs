/*
 * Reports that a task list is disabled, through one shared instance in the task-list-disabled
 * category it shares with the ad hoc task variant, using that category's default severity and no
 * highlight context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TaskListIsDisabledIssue : IValidationIssue
    {
        public static readonly TaskListIsDisabledIssue Value = new TaskListIsDisabledIssue();

        private TaskListIsDisabledIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskListDisabled;

        public string Description => Strings.GetString("STR_RC_TASK_LIST_IS_DISABLED");

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
