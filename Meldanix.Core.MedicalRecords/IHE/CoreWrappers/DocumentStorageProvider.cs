/*
 * Stores incoming IHE documents in the document store, either as new documents or as revisions.
 * Both public methods first build DocumentStorageProperties from the configured
 * IStorageProperties: document type, file type, keywords, an optional document date and folder
 * placement. Building them also logs warnings for required keywords that are absent or blank,
 * without stopping the store. The content is then read through the streamed document's
 * ExecuteOnStream and written by a StorageProvider bound to the root's session. A revision request
 * falls back to storing a new document when the existing document's type is not revisable.
 */
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using IDocumentType = Meldanix.IDocumentType;
using IKeywordTypeContainer = Meldanix.Keywords.IKeywordTypeContainer;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    /// <inheritdoc />
    internal class DocumentStorageProvider : IDocumentStorageProvider
    {
        private readonly IStorageProperties _storageProperties;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="DocumentStorageProvider" /> class.
        /// </summary>
        /// <param name="properties">The storage properties.</param>
        public DocumentStorageProvider(IStorageProperties properties)
        {
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            _storageProperties = properties;
        }

        /// <inheritdoc />
        public ICoreDocumentWrapper StoreNewDocument(
            IDataAccessRoot root,
            IIHEStreamedDocument streamedDocument)
        {
            // Properties are rebuilt on each call, so keywords and type lookups are produced
            // afresh for every document stored.
            var folderManagerStorageProperties = buildStorageProperties(root);

            return storeDocumentInternal(
                root,
                streamedDocument,
                folderManagerStorageProperties,
                _storageProperties.FileExtension);
        }

        /// <inheritdoc />
        public ICoreDocumentWrapper StoreRevision(
            IDataAccessRoot root,
            ICoreDocumentWrapper coreDocument,
            IIHEStreamedDocument streamedDocument)
        {
            // The properties are built before the revisability check, so the required-keyword
            // warnings appear on both the revision path and the fallback path.
            var folderManagerStorageProperties = buildStorageProperties(root);

            return storeRevisionInternal(
                root,
                coreDocument,
                folderManagerStorageProperties,
                streamedDocument,
                _storageProperties.FileExtension);
        }

        private static ICoreDocumentWrapper storeDocumentInternal(
            IDataAccessRoot root,
            IIHEStreamedDocument iheDocument,
            DocumentStorageProperties properties,
            string fileExtension)
        {
            // Storing runs inside the callback passed to ExecuteOnStream, and the document it
            // returns is wrapped for the caller.
            var createdDocument = iheDocument.ExecuteOnStream(
                stream =>
                {
                    var pageData = new PageData(stream, fileExtension);

                    var storageProvider =
                        new StorageProvider(root.Session);

                    IHEWriter.WriteInfo(
                        $"Storing new document with EntryUUID: {iheDocument.EntryUUID} and file extension: {fileExtension}");

                    return storageProvider.StoreNewDocument(pageData, properties);
                });

            return new CoreDocumentWrapper(createdDocument);
        }

        private static ICoreDocumentWrapper storeRevisionInternal(
            IDataAccessRoot root,
            ICoreDocumentWrapper coreDocument,
            DocumentStorageProperties documentStorageProperties,
            IIHEStreamedDocument streamedDocument,
            string fileExtension)
        {
            // Only the revision path checks the streamed document for null.
            Guard.VerifyArgumentNotNull(streamedDocument, nameof(streamedDocument));

            // A non-revisable document type is only a warning: the content is stored as a separate
            // new document with the same properties, and that new document is returned.
            if (!coreDocument.IsDocumentTypeRevisable)
            {
                IHEWriter.WriteWarning(FormattableString.Invariant(
                    $"Document type: {coreDocument.DocumentTypeID} is not configured to be revisable."));

                return storeDocumentInternal(
                    root,
                    streamedDocument,
                    documentStorageProperties,
                    fileExtension);
            }
            // The core document adjusts the properties for revision before storing. The returned
            // wrapper is built from the document held in those properties, not from the
            // StoreRevision call.
            coreDocument.SetupStoragePropertiesForRevision(documentStorageProperties);

            return streamedDocument.ExecuteOnStream(stream =>
            {
                var pageData = new PageData(stream, fileExtension);
                var storageProvider =
                    new StorageProvider(root.Session);

                storageProvider.StoreRevision(
                    pageData,
                    documentStorageProperties);

                IHEWriter.WriteInfo(
                    $"Revising document with ID: {coreDocument.ID}, Document Type ID: {coreDocument.DocumentTypeID}, File Type ID: {documentStorageProperties.SystemProperties.FileType.ID} and revision: {coreDocument.LatestRevisionID}");

                return new CoreDocumentWrapper(documentStorageProperties.DocumentProperties.Document);
            });
        }
        private DocumentStorageProperties buildStorageProperties(
            IDataAccessRoot root)
        {
            // Keywords are created first so they can be matched against the document type when the
            // keyword records are built below.
            var keywords = createKeywords(root);
            var docType = getDocumentType(root);
            var fileType = getFileType(root);

            var keywordRecords =
                KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(
                    root.Session,
                    docType,
                    keywords);

            var properties = new DocumentStorageProperties();

            properties.DocumentProperties.DocumentType = docType;
            properties.SystemProperties.FileType = fileType;
            properties.KeywordProperties.KeywordRecords = keywordRecords;
            // Stored documents are marked to be placed into folders.
            properties.StorageOptions = StorageOptions.PutIntoFolders;

            // The date is copied only when it differs from BelviZaEmptyTime.Value; otherwise the
            // properties keep their own default date.
            if (_storageProperties.DocumentDate != BelviZaEmptyTime.Value)
            {
                properties.SystemProperties.DocumentDate = _storageProperties.DocumentDate;
            }

            // Collects the keyword types that the document type requires for archival.
            var requiredKeyTypeIds =
                docType.KeywordTypes.Where<Meldanix.Common.Core.Keywords.KeywordType>(k => k.RequiredForArchival(docType))
                       .ToList();

            // Missing required keywords are only logged; the properties are still returned and the
            // store proceeds.
            logMissingRequiredKeywords(requiredKeyTypeIds);

            return properties;
        }

        /// <summary>
        /// Checks for missing or blank required keywords and logs warnings.
        /// </summary>
        /// <param name="requiredKeywordsOnDocument">Required keys on document.</param>
        private void logMissingRequiredKeywords(
            IEnumerable<KeywordType> requiredKeywordsOnDocument)
        {
            // A null keyword list is treated as empty, so every required keyword type then gets a
            // not-found warning.
            var keywordData =
                _storageProperties.KeywordData ?? Enumerable.Empty<IKeywordData>();

            foreach (var requiredKey in requiredKeywordsOnDocument)
            {
                var dataKeys =
                    keywordData.Where(
                                   k => k.KeywordTypeID == requiredKey.ID)
                               .ToList();

                // Example: for a required type with ID 12, having no entries with KeywordTypeID 12
                // logs not found, while entries "A" and "" log blank values. Only null or empty
                // counts as blank here, so a value of " " passes.
                if (!dataKeys.Any())
                {
                    IHEWriter.WriteWarning(string.Format(
                        "Required Keyword with keyword type '{0}' with ID: [{1}] was not found in the incoming document data.",
                        requiredKey.Name,
                        requiredKey.ID));
                }
                else if (dataKeys.Any(k => string.IsNullOrEmpty(k.Value)))
                {
                    IHEWriter.WriteWarning(string.Format(
                        "Required Keyword with keyword type '{0}' with ID: [{1}] on the incoming document data contains one or more blank values.",
                        requiredKey.Name,
                        requiredKey.ID));
                }
            }
        }

        private KeywordList createKeywords(
            IDataAccessRoot root)
        {
            var keywords = new KeywordList();

            // Without keyword data an empty list is returned, and the document is stored with no
            // keyword values from the request.
            if (_storageProperties.KeywordData == null)
            {
                return keywords;
            }

            foreach (var k in _storageProperties.KeywordData)
            {
                // Keyword data that the core wrapper turns into null is dropped silently.
                var nKeyword = root.CoreWrapper.CreateKeyword(k);
                if (nKeyword != null)
                {
                    keywords.Add(nKeyword);
                }
            }

            return keywords;
        }

        private FileType getFileType(
            IDataAccessRoot root)
        {
            // Both type lookups resolve their IDs against the data source named by the root's
            // session.
            return FileType.FromID(root.Session.DataSourceName, _storageProperties.FileTypeID);
        }

        private DocumentType getDocumentType(
            IDataAccessRoot root)
        {
            return DocumentType.FromID(root.Session.DataSourceName, _storageProperties.DocumentTypeID);
        }
    }
}
