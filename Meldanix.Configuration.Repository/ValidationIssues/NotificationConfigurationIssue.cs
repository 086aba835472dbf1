/*
 * Carries a caller-supplied message about notification configuration; the text is stored as given,
 * not localized here, and severity is either passed in or taken from the notification category
 * default.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class NotificationConfigurationIssue : IValidationIssue
    {
        public NotificationConfigurationIssue(string errMsg)
        {
            Description = errMsg;
            // Category is an expression-bodied property, so reading it here in the constructor
            // already yields the notification category.
            _severity = Category.DefaultSeverity;
        }

        public NotificationConfigurationIssue(string errMsg, ValidationIssueSeverity severity)
        {
            Description = errMsg;
            _severity = severity;
        }

        public IValidationCategory Category => ValidationCategories.NotificationConfigurationIssue;

        public string Description { get; private set; }

        public ValidationIssueSeverity Severity => _severity;

        public object DoctorHightlightContext => null;

        private ValidationIssueSeverity _severity;
    }
}
