/*
 * Reports that an ad hoc task is disabled, through one shared instance; it belongs to the
 * task-list-disabled category and reads that category's default severity each time Severity is
 * accessed.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class AdhocTaskIsDisabledIssue : IValidationIssue
    {
        public static readonly AdhocTaskIsDisabledIssue Value = new AdhocTaskIsDisabledIssue();

        private AdhocTaskIsDisabledIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskListDisabled;

        public string Description => Strings.GetString("STR_ADHOC_TASK_IS_DISABLED");

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
