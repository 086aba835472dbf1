/*
 * Flags a timer with no execution windows configured, in the timer-configuration category. Only
 * the shared Value instance exists, because the constructor is private. Severity follows the
 * category's default rather than a fixed level, and the highlight context is a constant string
 * naming this issue.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TimerNoExecutionWindowIssue : IValidationIssue
    {
        public static readonly TimerNoExecutionWindowIssue Value = new TimerNoExecutionWindowIssue();

        private TimerNoExecutionWindowIssue()
        {
        }



        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TimerConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_NO_EXECUTION_WINDOWS_WERE_CONFIGURED" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return Category.DefaultSeverity; }
        }

        public object DoctorHightlightContext
        {
            get
            {
                return "TimerNoExecutionWindowIssue";
            }
        }

        #endregion

    }
}
