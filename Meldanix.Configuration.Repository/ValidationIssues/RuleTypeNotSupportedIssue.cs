/*
 * Reports that a rule's configuration is not supported, through one shared instance filed under
 * task configuration issues with a fixed Error severity; the description is looked up through the
 * localization strings on every read.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class RuleTypeNotSupportedIssue : IValidationIssue
    {
        public static readonly RuleTypeNotSupportedIssue Value = new RuleTypeNotSupportedIssue();

        private RuleTypeNotSupportedIssue()
        { }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_WF_RULE_CONFIG_NOT_SUPPORT");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Error;

        public object DoctorHightlightContext => null;
    }
}
