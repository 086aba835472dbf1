/*
 * Reports that a rule is disabled, through one shared instance in the same task-disabled category
 * as the disabled-action issue, taking that category's default severity and giving no highlight
 * context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class RuleIsDisabledIssue : IValidationIssue
    {
        public static readonly RuleIsDisabledIssue Value = new RuleIsDisabledIssue();

        private RuleIsDisabledIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskDisabled;

        public string Description => Strings.GetString("STR_RC_RULE_IS_DISABLED");

        public ValidationIssueSeverity Severity => Category.DefaultSeverity;

        public object DoctorHightlightContext => null;
    }
}
