using Meldanix.Common.Core.Repository;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// One issue that a validation found.
    /// </summary>
    public interface IValidationIssue
    {
        /// <summary>Gets the category of the issue.</summary>
        IValidationCategory Category { get; }

        /// <summary>Gets the text that describes the issue.</summary>
        string Description { get; }

        /// <summary>Gets the severity of the issue.</summary>
        ValidationIssueSeverity Severity { get; }

        /// <summary>Gets what the studio highlights for the issue (a configuration field name).</summary>
        object DoctorHightlightContext { get; }
    }
}
