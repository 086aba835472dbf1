/*
 * Reports that a rule type is obsolete, through one shared instance in the task-obsoleted
 * category, with severity fixed at Warning regardless of the category default and no highlight
 * context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class RuleTypeIsObsoleteIssue : IValidationIssue
    {
        public static readonly RuleTypeIsObsoleteIssue Value = new RuleTypeIsObsoleteIssue();

        private RuleTypeIsObsoleteIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskObsoleted;

        public string Description => Strings.GetString("STR_RC_WF_RULE_TYPE_IS_OBSOLETE");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Warning;

        public object DoctorHightlightContext => null;
    }
}
