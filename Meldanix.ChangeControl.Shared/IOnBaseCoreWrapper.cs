using System;
using System.IO;
using System.Collections.Generic;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.ChangeControl.Shared.TypeDefinitionHelpers;
using Meldanix.Keywords;

namespace Meldanix.ChangeControl.Shared {
    /// <summary>
    /// An OnBaseCoreWrapper interface used to wrap common methods of core SDK functionality
    /// </summary>
    public interface IOnBaseCoreWrapper {
        /// <summary>
        /// Gets the current time on the datasource.
        /// </summary>
        DateTime GetDatasourceTime();

        /// <summary>
        /// Read-only access to system-wide settings.
        /// </summary>
        ISystemProperties GetSystemProperties();

        /// <summary>
        /// Lets callers check licensing without depending on core SDK types.
        /// </summary>
        ILicenseHelper GetLicenseHelper();

        /// <summary>
        /// Gets the version information from the system
        /// </summary>
        VersionInformation GetVersionInformation(IEngineReader engineDa);

        /// <summary>
        /// Retrieves the list of doc key records for a document type.
        /// </summary>
        IEnumerable<DocumentMapTarget> QueryDocumentMapTargets(long documentTypeId);

        /// <summary>
        /// Attempts to retrieve the current revision of the Document
        /// </summary>
        /// <param name="documentID">ID of the Document to retrieve.</param>
        /// <param name="document">RetrievedDocument object.</param>
        /// <returns>True if succeeded.  False if failed.</returns>
        bool TryRetrieveDocument(long documentID, out IDocument document);

        /// <summary>
        /// Page data for a document that has already been retrieved, for example through
        /// TryRetrieveDocument.
        /// </summary>
        IPageData RetrieveMetaData(IDocument document);

        /// <summary>
        /// This method stores a new document into the system
        /// </summary>
        IDocument StoreDocument(ArchivableDocument documentMetadata, bool skipDocumentListeners);

        /// <summary>
        /// Stores a document with revised content and revised doctype.
        /// 
        /// Preserves document ID, creation details, keys.
        /// </summary>
        IDocument StoreDocumentUsingExistingDocumentProperties(Stream newDocStream, IDocument existingDocument, string fileExtension);

        /// <summary>
        /// This method stores verification report for a package
        /// </summary>
        IDocument StoreVerificationReport(VersionInformation versions, ProcessReport report, DateTime startTime, DateTime stopTime, ImportReturnValue result, string fileName);

        /// <summary>
        /// Gets the FileTypeIdOverride from the document EDM metadata.
        /// <para />Throws exception if EDM record doesn't exist or FileTypeIdOverride is not an int.
        /// </summary>
        long GetFileTypeIdOverride(IDocument document);

        /// <returns>null if carddef or record does not exist. Otherwise a list of keyword values</returns>
        IList<string> GetDataSetValues(long keytypenum);

        /// <summary>
        /// Gets wrapped keywordtype object
        /// </summary>
        IKeywordType GetKeywordType(long keywordTypeNum);

        /// <summary>
        /// Records that a user account was created in a locked state.
        /// </summary>
        void LogUserAccountCreatedAndLocked(long userId);
    }
}
