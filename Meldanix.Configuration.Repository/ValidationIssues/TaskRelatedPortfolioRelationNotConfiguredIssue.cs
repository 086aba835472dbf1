/*
 * Reports that a task's portfolio relation is missing from its related settings, through one
 * public shared instance reached via the interface-typed Instance property; it is a task
 * configuration issue with a fixed Information severity.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    public class TaskRelatedPortfolioRelationNotConfiguredIssue : IValidationIssue
    {
        private static TaskRelatedPortfolioRelationNotConfiguredIssue _instance = new TaskRelatedPortfolioRelationNotConfiguredIssue();

        public static IValidationIssue Instance
        {
            get { return _instance; }
        }

        private TaskRelatedPortfolioRelationNotConfiguredIssue()
        {
        }

        public IValidationCategory Category => ValidationCategories.TaskConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_PORTFOLIO_REL_NOT_CONFIGURED_RELSETTINGS");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Information;

        /// <summary>
        /// Non-null highlight context, unlike most issues, which return null.
        /// </summary>
        public object DoctorHightlightContext => "RelatedPortfolioRelation";
    }
}
