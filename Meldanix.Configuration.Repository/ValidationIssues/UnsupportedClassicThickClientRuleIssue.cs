/*
 * Marks a rule the classic thick client does not support. It is filed under task configuration at
 * information severity, which is fixed here rather than taken from the category default. Value
 * holds the only instance, and it supplies no highlight context.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class UnsupportedClassicThickClientRuleIssue : IValidationIssue
    {
        public static readonly UnsupportedClassicThickClientRuleIssue Value = new UnsupportedClassicThickClientRuleIssue();

        private UnsupportedClassicThickClientRuleIssue()
        {
        }



        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TaskConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_RULE_IS_NOT_SUPPORTED_BY_CLASSIC_THICK_CLIENT" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return ValidationIssueSeverity.Information; }
        }

        public object DoctorHightlightContext
        {
            get { return null; }
        }

        #endregion
    }
}
