/*
 * Flags a timer configured to run on no day at all, in the timer-configuration category. Value is
 * the one shared instance, and the private constructor prevents others. Severity is not fixed here
 * but read from the category's default, so changing that default changes what this issue reports.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TimerNoDayToExecuteIssue : IValidationIssue
    {
        public static readonly TimerNoDayToExecuteIssue Value = new TimerNoDayToExecuteIssue();

        private TimerNoDayToExecuteIssue()
        {
        }



        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TimerConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_TIMER_NOT_CONFIGURED_TO_EXECUTE_ON_ANY_DAY" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return Category.DefaultSeverity; }
        }

        public object DoctorHightlightContext
        {
            get
            {
                return "TimerNoDayToExecuteIssue";
            }
        }

        #endregion

    }
}
