/*
 * Reports that a task list contains no tasks, through one shared instance under task list
 * configuration issues, taking that category's default severity each time Severity is read and
 * giving no highlight context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TaskListNoTaskItemsIssue : IValidationIssue
    {
        public static readonly TaskListNoTaskItemsIssue Value = new TaskListNoTaskItemsIssue();

        private TaskListNoTaskItemsIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskListConfigurationIssue;

        public string Description => Strings.GetString("STR_TASKLIST_HAS_NO_TASKS");

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
