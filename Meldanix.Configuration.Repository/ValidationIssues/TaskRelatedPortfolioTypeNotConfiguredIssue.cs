/*
 * Reports, as a warning in the task-configuration category, that a task's related portfolio type
 * is not set. A single shared instance is built when the type initializes and is handed out
 * through Instance. The private constructor blocks other instances, so callers can compare issues
 * by reference. The description text is looked up from localized strings on every read.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    public class TaskRelatedPortfolioTypeNotConfiguredIssue : IValidationIssue
    {
        static TaskRelatedPortfolioTypeNotConfiguredIssue _instance = new TaskRelatedPortfolioTypeNotConfiguredIssue();
        TaskRelatedPortfolioTypeNotConfiguredIssue()
        {
        }

        #region IValidationIssue Members

        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        public IValidationCategory Category
        {
            get { return ValidationCategories.TaskConfigurationIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_PORTFOLIO_TYPE_NOT_CONFIGURED_RELSETTINGS" ); }
        }


        public ValidationIssueSeverity Severity
        {
            get { return ValidationIssueSeverity.Warning; }
        }

        public object DoctorHightlightContext
        {
            get
            {
                return "RelatedPortfolioType";
            }
        }

        #endregion
    }
}
