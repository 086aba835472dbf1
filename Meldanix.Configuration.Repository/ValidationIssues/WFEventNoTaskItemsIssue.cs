/*
 * Reports a WF event that has no tasks, in the WF-event configuration category, with severity
 * drawn from that category's default. Value is its only instance because the constructor is
 * private. The issue offers no highlight context, and its description comes from localized strings
 * on each read.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class WFEventNoTaskItemsIssue : IValidationIssue
    {
        public static readonly WFEventNoTaskItemsIssue Value = new WFEventNoTaskItemsIssue();

        private WFEventNoTaskItemsIssue()
        {
        }



        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.WFEventConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_WFEVENT_HAS_NO_TASKS" ); }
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
