using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// An interface that represents a single document revision with all of its renditions and pages.
    /// Encapsulates IF3.Dependencies.IF3DocumentRevision.
    /// </summary>
    internal interface IF3Revision
    {
        /// <summary>
        /// Gets the ID of this document revision.
        /// </summary>
        long RevisionId { get; }

        /// <summary>
        /// Gets the ID of the PlatterManagement.DataObjects.Document this revision belongs to.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Gets the sequence of renditions contained in this revision.
        /// </summary>
        IEnumerable<IF3Rendition> Renditions { get; }
    }
}
