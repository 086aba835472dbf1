/*
 * Reports that an action is disabled, through one shared instance built by a private constructor;
 * the localized description is fetched again on every read, and no highlight context is given.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class ActionIsDisabledIssue : IValidationIssue
    {
        public static readonly ActionIsDisabledIssue Value = new ActionIsDisabledIssue();

        private ActionIsDisabledIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskDisabled;

        public string Description => Strings.GetString("STR_RC_ACTION_IS_DISABLED");

        /// <summary>
        /// Severity follows the task-disabled category default, so changing that default changes
        /// this issue too.
        /// </summary>
        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
