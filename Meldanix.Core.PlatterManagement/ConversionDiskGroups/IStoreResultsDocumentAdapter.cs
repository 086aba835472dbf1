using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="IStoreResultsDocumentAdapter"/> represents an object
    /// that deals with storing the conversion results of a document.
    /// </summary>
    internal interface IStoreResultsDocumentAdapter
    {
        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        long DocumentId { get; }
        
        /// <summary>
        /// Gets the greatest revision ID still assigned to this document.
        /// </summary>
        long MaximumRevisionId { get; }

        /// <summary>
        /// Creates a new revision for the current document and the given conversion results.
        /// </summary>
        void CreateNewRevision(
            Diskgroup conversionDiskGroup,
            IFileType fileType,
            PageDataList pages,
            IReadOnlyList<INoteData> notes);

        /// <summary>
        /// Creates a new rendition for the current document and the given conversion results.
        /// </summary>
        void CreateNewRendition(
            Diskgroup conversionDiskGroup,
            IFileType fileType,
            PageDataList pages,
            IReadOnlyList<INoteData> notes);

        /// <summary>
        /// Gets the set of original relative paths of the files in the document's rendition that have
        /// been converted into identically-named files in the target disk group.
        /// </summary>
        /// <param name="revisionId">The revision ID containing the rendition.</param>
        /// <param name="fileTypeId">The file type ID corresponding to the rendition.</param>
        /// <returns>The set of paths.</returns>
        List<(long diskGroupNum, string relativePath)> GetDistinctRelativePathsForRenditionInPageOrder(
            long revisionId,
            long fileTypeId);

        /// <summary>
        /// Locks the document.
        /// </summary>
        /// <returns>True if the document was locked.</returns>
        bool TryLock();

        /// <summary>
        /// Unlocks the document.
        /// </summary>
        void Unlock();
    }
}
