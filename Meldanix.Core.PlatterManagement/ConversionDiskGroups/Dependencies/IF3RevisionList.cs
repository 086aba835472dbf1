using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// Represents a set of IF3Revision objects that form a complete document.
    /// Encapsulates IF3.Dependencies.IF3DocumentRevisionList.
    /// </summary>
    internal interface IF3RevisionList
    {
        /// <summary>
        /// Gets the sequence of IF3Revision objects that form a complete document.
        /// These are what will actually exist in the database.
        /// </summary>
        IEnumerable<IF3Revision> Revisions { get; }
    }
}
