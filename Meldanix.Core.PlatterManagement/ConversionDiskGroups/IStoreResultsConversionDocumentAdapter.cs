using System.Collections.Generic;
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// An <see cref="IStoreResultsConversionDocumentAdapter"/> represents an object
    /// that deals with storing the conversion results of a document.
    /// </summary>
    internal interface IStoreResultsConversionDocumentAdapter
    {
        /// <summary>
        /// Gets the ID of the document.
        /// </summary>
        long DocumentId { get; }

        /// <summary>
        /// Gets the ID of the document's type.
        /// </summary>
        long DocumentTypeId { get; }

        /// <summary>
        /// Gets a value indicating whether the document exists.
        /// </summary>
        /// <remarks>
        /// Because of the way things are structured, this value will likely change
        /// while converting the document due to special circumstances in plugins
        /// and in how conversion stores some file types (ie: OCR-PDF and HTML).
        ///
        /// To make any type of logical decision on this value, you should only trust it
        /// after determining that the conversion processing has completed.
        /// For example, decisions in CreateAuxiliaryDocument or GetAuxiliaryDocument can't be trusted.
        /// </remarks>
        bool DocumentExists { get; }

        /// <summary>
        /// Gets a value indicating whether or not the document only needs to change file types.
        /// </summary>
        bool OnlyNeedsFiles { get; }

        /// <summary>
        /// Wraps the current object as an
        /// <see cref="IStoreResultsDocumentAdapter"/>.
        /// </summary>
        /// <returns>
        /// An <see cref="IStoreResultsDocumentAdapter"/>
        /// containing the current object.
        /// </returns>
        IStoreResultsDocumentAdapter AsDocumentAdapter();

        /// <summary>
        /// Creates a new auxiliary document with the given information.
        /// </summary>
        /// <param name="conversionDiskGroup">The disk group to store the result in.</param>
        /// <param name="fileType">The file type to store the result in.</param>
        /// <param name="documentType">
        /// The document type that will be stored in the auxiliary document.
        /// </param>
        /// <param name="pages">The intermediate pages that will comprise the new document.</param>
        /// <param name="copyKeywords">Indicates whether the auxiliary files should have the same keywords as the document.</param>
        /// <param name="additionalKeywords">Additional keywords to be added to the auxiliary document.</param>
        /// <param name="notes">The notes to be added to the auxiliary document.</param>
        /// <returns>
        /// The adapter that represents the newly-created document.
        /// </returns>
        IStoreResultsDocumentAdapter CreateAuxiliaryDocument(
            Diskgroup conversionDiskGroup, 
            IFileType fileType,
            DocumentType documentType, 
            PageDataList pages, 
            bool copyKeywords, 
            IReadOnlyList<(long keywordTypeId, string keywordValue)> additionalKeywords,
            IReadOnlyList<INoteData> notes);

        /// <summary>
        /// Gets an existing auxiliary document at the given index.
        /// </summary>
        /// <remarks>
        /// If there is no document at the given index, null is returned.
        /// </remarks>
        /// <param name="auxilliaryDocumentIndex">The index of the auxiliary document.</param>
        IStoreResultsDocumentAdapter GetAuxiliaryDocument(long auxilliaryDocumentIndex);

        /// <summary>
        /// Resets the document in preparation for conversion.
        /// </summary>
        void ResetDocumentForConversion();

        /// <summary>
        /// Recreates the document's first revision in preparation for new conversion.
        /// </summary>
        void RecreateFirstRevisionForConversion(long fileTypeId);
    }
}
