using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies
{
    /// <summary>
    /// Represents a rendition and all of the files and information related to the rendition in a document.
    /// Encapsulates IF3.Dependencies.IF3DocumentRendition.
    /// </summary>
    internal interface IF3Rendition
    {
        /// <summary>
        /// Gets the file type ID corresponding to this rendition.
        /// </summary>
        long FileTypeId { get; }

        /// <summary>
        /// Gets the in-order sequence of pages that belong to this rendition.
        /// </summary>
        IEnumerable<IF3DocumentPage> Pages { get; }
    }
}
