/*
 * Reports that a life cycle has no queues, through one shared instance filed under life cycle
 * configuration issues; its severity is fixed at Information rather than taken from the category
 * default, and it offers no highlight context.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class LifeCycleNoQueueConfiguredIssue : IValidationIssue
    {
        public static readonly LifeCycleNoQueueConfiguredIssue Value = new LifeCycleNoQueueConfiguredIssue();

        private LifeCycleNoQueueConfiguredIssue()
        { }

        public IValidationCategory Category => ValidationCategories.LifeCycleConfigurationIssue;

        public string Description => Strings.GetString("STR_RC_LIFECYCLE_HAS_NO_QUEUES");

        public ValidationIssueSeverity Severity => ValidationIssueSeverity.Information;

        public object DoctorHightlightContext => null;
    }
}
