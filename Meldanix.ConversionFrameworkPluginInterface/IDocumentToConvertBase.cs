using System;
using System.Collections.Generic;

namespace Meldanix.ConversionFrameworkPluginInterface
{
    /// <summary>
    /// Provides all the basic information about a source document.
    /// </summary>
    public interface IDocumentToConvertBase
    {
        /// <summary>
        /// The DiskGroupID of the STORAGE disk group (dispatcher worker server disk groups actually)
        /// to which the file will be written.
        /// </summary>
        long ConversionDiskGroupID { get; }

        /// <summary>
        /// CDG "DoNotStore" option.
        /// </summary>
        bool CDGDoNotStore { get; }

        /// <summary>
        /// CDG "OnlyNeedsFiles" option.
        /// </summary>
        bool CDGOnlyNeedsFiles { get; }

        /// <summary>
        /// Source document ID.
        /// </summary>
        long DocumentID { get; }

        /// <summary>
        /// Gets the batch ID of the source document, or 0 if it is not part of a batch.
        /// </summary>
        long BatchID { get; }

        /// <summary>
        /// Obtains the DateStored of the source document.
        /// </summary>
        DateTime DateStored { get; }

        /// <summary>
        /// Obtains the DocumentDate of the source document.
        /// </summary>
        DateTime DocumentDate { get; }

        /// <summary>
        /// Gets the document class ID of the source document.
        /// </summary>
        long DocumentTypeID { get; }

        /// <summary>
        /// Gets the document type group ID of the source document.
        /// </summary>
        long DocumentTypeGroupID { get; }

        /// <summary>
        /// Guaranteed to be a list with one member.
        /// This is an artifact of WinConvert.
        /// </summary>
        IReadOnlyList<ISourceFileInfo> FilesToConvert { get; }
    } // interface IDocumentToConvertBase
} // namespace
