/*
 * Reports that the ad hoc portfolio relation for a task is not configured, through one shared
 * instance; unlike most issues in this namespace the class is public, and its severity is fixed at
 * Information.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    public class TaskRelatedAdHocPortfolioNotConfigured : IValidationIssue
    {
        private static TaskRelatedAdHocPortfolioNotConfigured _instance = new TaskRelatedAdHocPortfolioNotConfigured();

        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        private TaskRelatedAdHocPortfolioNotConfigured()
        {
        }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_OS_ADHOC_PORTFOLIO_REL_NOT_CONFIGURED");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Information;

        /// <summary>
        /// Returns a highlight context string instead of null.
        /// </summary>
        public object DoctorHightlightContext => "RelatedAdHocPortfolio";
    }
}
