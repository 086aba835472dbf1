/*
 * Describes a task-type licensing problem under the not-licensed category, with localized text and
 * no highlight context. Unlike the shared single-instance issues elsewhere, each instance is built
 * by the caller and carries its own severity, fixed at construction.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class TaskTypeNotLicensedConfigurationIssue : IValidationIssue
    {
        private ValidationIssueSeverity _severity;

        /// <summary>
        /// The parameterless form chains to the other constructor, so an issue built without
        /// arguments reports a warning.
        /// </summary>
        public TaskTypeNotLicensedConfigurationIssue()
            : this(ValidationIssueSeverity.Warning)
        {
        }

        public TaskTypeNotLicensedConfigurationIssue(ValidationIssueSeverity severity)
        {
            _severity = severity;
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.TaskTypeNotLicensedIssue; }
        }

        public string Description
        {
            get { return Localization.Strings.GetString( "STR_RC_ACTION_OR_RULE_TYPE_REQUIRES_LICENSES" ); }
        }

        public ValidationIssueSeverity Severity
        {
            get { return _severity; }
        }

        public object DoctorHightlightContext
        {
            get { return null; }
        }

        #endregion
    }
}
