/*
 * Marks an action the classic thick client cannot run, as an information-level task-configuration
 * issue with a localized description and no highlight context. The single instance lives in Value
 * and is created at type initialization. The private constructor keeps it the only one, so callers
 * may compare it by reference.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class UnsupportedClassicThickClientActionIssue : IValidationIssue
    {
        public static readonly UnsupportedClassicThickClientActionIssue Value = new UnsupportedClassicThickClientActionIssue();

        private UnsupportedClassicThickClientActionIssue()
        {
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TaskConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_ACTION_IS_NOT_SUPPORTED_BY_THE_CLASSIC_THICK_CLIENT" ); }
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
