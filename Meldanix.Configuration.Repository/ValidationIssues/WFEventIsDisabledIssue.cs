/*
 * Reports a disabled WF event in the event-disabled category, using that category's default
 * severity and no highlight context. A single instance, Value, is created at type initialization,
 * and the private constructor keeps it the only one.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class WFEventIsDisabledIssue : IValidationIssue
    {
        public static readonly WFEventIsDisabledIssue Value = new WFEventIsDisabledIssue();

        private WFEventIsDisabledIssue()
        {
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.WFEventDisabled; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_WFEVENT_IS_DISABLED" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return Category.DefaultSeverity; }
        }

        public object DoctorHightlightContext
        {
            get { return null; }
        }

        #endregion
    }
}
