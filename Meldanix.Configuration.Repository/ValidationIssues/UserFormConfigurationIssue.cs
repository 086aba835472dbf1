/*
 * Wraps a caller-supplied message as a user-form configuration issue with no highlight context.
 * Each instance is built per problem, and its severity is either passed in or taken from the
 * category's default.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.ValidationIssues
{
    internal class UserFormConfigurationIssue : IValidationIssue
    {
        ValidationIssueSeverity _severity;

        public UserFormConfigurationIssue( string errMsg )
        {
            Description = errMsg;
            // Reading Category during construction works because the getter only returns a static
            // category and touches no instance field.
            _severity = Category.DefaultSeverity;
        }
        public UserFormConfigurationIssue( string errMsg, ValidationIssueSeverity severity )
        {
            Description = errMsg;
            _severity = severity;
        }

        #region IValidationIssue Members

        public IValidationCategory Category
        {
            get { return ValidationCategories.UserFormConfigurationIssue; }
        }

        public string Description { get; private set; }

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
