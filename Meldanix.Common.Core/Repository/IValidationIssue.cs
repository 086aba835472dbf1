namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// One issue that validating a repository item found.
    /// </summary>
    public interface IValidationIssue
    {
        IValidationCategory Category { get; }

        string Description { get; }

        ValidationIssueSeverity Severity { get; }

        /// <summary>
        /// An opaque object that the doctor uses to highlight where the issue lies.
        /// </summary>
        object DoctorHightlightContext { get; }
    }
}
