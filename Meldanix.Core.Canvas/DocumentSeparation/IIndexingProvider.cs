using Meldanix.Common.Core.Keywords;
using System;

namespace Meldanix.Core.Canvas.DocumentSeparation
{
    /// <summary>
    /// An Object to help with indexing();
    /// </summary>
    public interface IIndexingProvider
    {
        /// <summary>
        /// Get the DiskGroupID.
        /// </summary>
        Int64 GetDiskGroupId();

        /// <summary>
        /// Get the document type.
        /// </summary>
        DocumentType GetDocumentType(Common.Core.Model.DocumentSeparation.DocumentModel documentModel);

        /// <summary>
        /// Get the filetype.
        /// </summary>
        FileType GetFileType(Common.Core.Model.DocumentSeparation.DocumentModel documentModel);

        /// <summary>
        /// Gets the keywordRecordList.
        /// </summary>
        KeywordRecordList GetKeywords(Common.Core.Model.DocumentSeparation.DocumentModel documentModel, DocumentType documentType);
    }
}
