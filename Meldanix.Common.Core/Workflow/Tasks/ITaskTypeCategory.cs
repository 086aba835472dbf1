using System;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A category that groups task types in the configuration studio.
    /// </summary>
    public interface ITaskTypeCategory
    {
        /// <summary>Gets the ID of the category.</summary>
        Guid ID { get; }

        /// <summary>Gets the name of the category.</summary>
        string Name { get; }

        /// <summary>Gets the description of the category.</summary>
        string Description { get; }

        /// <summary>Gets a value indicating whether the category can be hidden.</summary>
        bool CanBeHidden { get; }
    }
}
