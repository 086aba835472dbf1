using Meldanix.Common.Core.Repository;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A category of validation issues.
    /// </summary>
    public interface IValidationCategory
    {
        /// <summary>Gets the ID of the category.</summary>
        long ID { get; }

        /// <summary>Gets the name of the category.</summary>
        string Name { get; }

        /// <summary>Gets the description of the category.</summary>
        string Description { get; }

        /// <summary>Gets the severity an issue of this category has when none is given.</summary>
        ValidationIssueSeverity DefaultSeverity { get; }
    }
}
