/*
 * Reports that an API task is disabled, under its own disabled-API-task category, with the
 * severity that category defaults to. Value is the sole instance, made when the type initializes,
 * and the private constructor blocks others. The description is localized at read time, and there
 * is no highlight context.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class WFApiTaskIsDisabledIssue : IValidationIssue
    {
        public static readonly WFApiTaskIsDisabledIssue Value = new WFApiTaskIsDisabledIssue();

        private WFApiTaskIsDisabledIssue()
        {
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.WFDisabledApiTaskIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_OS_APITASK_IS_DISABLED" ); }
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
