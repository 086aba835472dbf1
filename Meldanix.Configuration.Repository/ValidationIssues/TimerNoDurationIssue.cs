/*
 * Flags a timer with no duration given, in the timer-configuration category, with severity taken
 * from the category's default. Two shared instances exist, EveryValue and AfterValue. They differ
 * only in the highlight context string each carries; description, category and severity are the
 * same for both.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TimerNoDurationIssue : IValidationIssue
    {
        /// <summary>
        /// Set once by the private constructor and returned unchanged as the highlight context.
        /// </summary>
        private object _context;

        public static readonly TimerNoDurationIssue EveryValue = new TimerNoDurationIssue( "TimerNoDurationIssueEvery" );
        public static readonly TimerNoDurationIssue AfterValue = new TimerNoDurationIssue( "TimerNoDurationIssueAfter" );

        private TimerNoDurationIssue( object context )
        {
            _context = context;
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TimerConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_NO_DURATION_SPECIFIED" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return Category.DefaultSeverity; }
        }

        public object DoctorHightlightContext 
        {
            get { return _context; }
        }

        #endregion
    }
}
