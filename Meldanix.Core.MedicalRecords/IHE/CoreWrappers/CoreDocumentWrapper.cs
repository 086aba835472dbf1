using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.RenditionConversion;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Extensions;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Common;

using DataAccessRoot = Meldanix.Core.MedicalRecords.IHE.Data.Interfaces.IDataAccessRoot;
using KeywordDataType = Meldanix.Keywords.KeywordDataType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.CoreWrappers
{
    #region Document Wrapper
    /// <summary>
    /// Wraps all the Document functionality that is needed by the IHE Repository assembly in a single class.
    /// This reduces the number of locks & loads for a particular document to minimize database traffic
    /// and object creation during chained operations.
    /// </summary>
    internal class CoreDocumentWrapper : ICoreDocumentWrapper
    {
        #region Private Members

        private readonly Document _document;

        #endregion

        #region Constructors

        internal CoreDocumentWrapper(Document document)
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(document, "document");
            _document = document;
        }

        #endregion

        #region Public Properties

        /// <inheritdoc />
        public long ID
        {
            get { return _document.ID; }
        }

        /// <inheritdoc />
        public long DocumentTypeID
        {
            get { return _document.DocumentTypeID; }
        }

        /// <inheritdoc />
        public long LatestRevisionID
        {
            get { return _document.LatestRevisionID; }
        }

        /// <inheritdoc />
        public DateTime DocumentDate
        {
            get { return _document.DocumentDate; }
        }

        /// <inheritdoc />
        public DateTime DateStored
        {
            get { return _document.DateStored; }
        }

        /// <inheritdoc />
        public bool IsDocumentTypeRevisable
        {
            get { return _document.DocumentType.IsRevisable; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates a new <see cref="DocumentStorageProperties"/> from the provided values.
        /// <remarks>
        /// <para>
        /// By default, the StorageOptions for the <see cref="DocumentStorageProperties"/> will be
        /// set to <see cref="StorageOptions.ParameterizedKeywordDateFormatCheck"/>.
        /// </para>
        /// </remarks>
        /// </summary>
        /// <param name="root">The Data Access Root (DAL).</param>
        /// <param name="documentDate">The optional Document Date.</param>
        /// <param name="keywords">The Keyword List to assign to the document.</param>
        /// <param name="documentTypeID">The Document Type ID.</param>
        /// <param name="fileType">The <see cref="FileType"/> of the Pages to be stored.</param>
        /// <returns>A new DocumentStorageProperties from the provided values.</returns>
        public static DocumentStorageProperties CreateDocumentStorageProperties(DataAccessRoot root, DateTime documentDate,
            KeywordList keywords, long documentTypeID, FileType fileType)
        {
            // Get the document type.
            DocumentType documentType = DocumentType.FromID(root.Session, documentTypeID);
            // A missing document type throws instead of storing with no type. Every later step
            // depends on documentType.
            if (documentType == null)
            {
                throw new DocumentTypeNotFoundException(
                    FormattableString.Invariant($"DocumentType: {documentTypeID} was not found."));
            }

            // Fill in any missing Keywords.
            KeywordRecordList keywordRecords = KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(
                root.Session, documentType, keywords);

            // Setup the document storage properties.
            DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();
            documentStorageProperties.DocumentProperties.DocumentType = documentType;
            documentStorageProperties.SystemProperties.FileType = fileType;
            documentStorageProperties.KeywordProperties.KeywordRecords = keywordRecords;
            // This is the same storage option that buildDocumentStorageProperties applies. Both
            // paths therefore store with the same keyword date checking.
            documentStorageProperties.StorageOptions = StorageOptions.ParameterizedKeywordDateFormatCheck;

            // Set the document date if it's been provided. Otherwise, Core will default to "Now".
            if (documentDate != BelviZaEmptyTime.Value)
            {
                documentStorageProperties.SystemProperties.DocumentDate = documentDate;
            }

            return documentStorageProperties;
        }

        /// <inheritdoc />
        public void SetupStoragePropertiesForRevision(DocumentStorageProperties properties)
        {
            // A null properties argument is ignored silently. Otherwise the properties are tied to
            // this document so that a store is treated as a revision of it.
            if (properties != null)
            {
                properties.DocumentProperties.Document = _document;
            }
        }

        /// <inheritdoc />
        public ICoreRenditionWrapper GetDocumentRendition(long revisionID, long fileTypeID)
        {
            return new CoreRenditionWrapper(getRendition(revisionID, fileTypeID));
        }

        /// <inheritdoc />
        public string SetupDocumentDownload(DataAccessRoot root, IStreamingProvider streamProvider, long revisionID,
            long fileTypeID)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(streamProvider, "streamProvider");

            var rendition = getRendition(revisionID, fileTypeID);

            PageData pageData = null;
            // Starts true so that every exit other than a successful return of the stream path
            // disposes the page data in the finally block.
            bool returnStreamPath = true;
            try
            {
                var provider = new DocumentDataProvider(root.Session);
                pageData = getDocumentPageData(rendition, provider);

                // Use the Page Data stream.
                string url = streamProvider.SetupStreamedFile(pageData.Stream);

                // Once the stream provider holds pageData.Stream, ownership of the page data
                // passes to it. Clearing the flag stops the finally block from disposing a stream
                // that is still being served.
                returnStreamPath = false;
                return url;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers get null instead of an exception.
                // This covers a missing page set, because getDocumentPageData throws a
                // RepositoryException. A missing rendition is different: getRendition runs before
                // the try block, so its MissingDocumentException still reaches the caller.
                IHEWriter.WriteError(ex);
            }
            finally
            {
                // The PageData is disposed here *only* if we do not return
                // the stream path (an error occurred).
                if (returnStreamPath && pageData != null)
                {
                    pageData.Dispose();
                }
            }

            // Reached only when an exception was caught. Null tells the caller that no download
            // URL was set up.
            return null;
        }

        /// <summary>
        /// Gets a collection of <see cref="Keyword"/> <see cref="string"/> values matching the provided <see cref="KeywordType.ID"/>.
        /// <remarks>
        /// <para>
        /// It is possible to have multiple <see cref="KeywordRecord"/> items of a given <see cref="KeywordType"/>, therefore
        /// it is possible for this method to return multiple <see cref="string"/> values.
        /// </para>
        /// </remarks>
        /// </summary>
        /// <param name="root">The Data Access Root (DAL).</param>
        /// <param name="keywordTypeID">The <see cref="KeywordType"/> ID.</param>
        /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="Keyword"/> <see cref="string"/> values.</returns>
        public IEnumerable<string> GetKeywordValues(DataAccessRoot root, long keywordTypeID)
        {
            Guard.VerifyArgumentNotNull(root, "root");

            KeywordType keyType = getKeyType(root.Session, keywordTypeID);
            if (keyType == null)
            {
                // Nothing to do if we can't find the KeywordType.
                return Enumerable.Empty<string>();
            }

            // One string is added per matching keyword, in the order the document returns them. A
            // document with no keywords of this type gives an empty collection, not null.
            ICollection<string> values = new Collection<string>();
            foreach (var keyword in _document.GetKeywordsOfType(keyType))
            {
                // Keyword.Value comes back in a variety of formats. We need to parse each keyword to get the correct value.
                if (keyword.DataType == KeywordDataType.DateTime|| keyword.DataType == KeywordDataType.Time)
                {
                    var dt = keyword.GetValue<DateTime>();
                    
                    // Patient Discovery does not support times more precise than milliseconds and will result in a profile mismatch. 
                    DateFormatter.DateFormatType dft = DateFormatter.DateFormatType.Milliseconds;

                    string format = DateFormatter.Instance.GetDateFormat(dft);
                    values.Add(dt.ToString(format, CultureInfo.InvariantCulture));
                }
                else if(keyword.RawValue != null)
                {
                    var keywordValue = keyword.RawValue.ToString();
                    if (string.IsNullOrEmpty(keywordValue))
                        continue;

                    values.Add(keywordValue);
                }
            }

            return values;
        }

        /// <inheritdoc />
        public void LogDocumentRetrievalTransactionItem(DataAccessRoot root, ICommunity community,
            IDocumentEntry documentEntry)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(community, "community");
            Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");

            // Create the Audit Entry for retrieving a document.
            IHEXDSDocumentRetrieval_ITI43 item = AuditEntry.NewEntry<IHEXDSDocumentRetrieval_ITI43>(root.Session);
            item.Document = _document;
            item.CommunityID = community.ID;
            item.CommunityName = community.CommunityName;
            item.DocumentEntryUniqueId = documentEntry.UniqueId;
            item.DocumentEntryID = documentEntry.ID;

            IHEWriter.WriteDebug($"Attempting to log the retrieval of document with ID: {_document.ID}");
            item.Save();
        }

        /// <inheritdoc />
        public void LogDocumentReceiveXDRTransactionItem_ITI41(DataAccessRoot root, ICommunity community,
            IDocumentEntry documentEntry)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(community, "community");
            Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");

            // Create the Audit Entry for receiving a document via XDR (ITI41).
            IHEXDRDocumentInbound_ITI41 item = AuditEntry.NewEntry<IHEXDRDocumentInbound_ITI41>(root.Session);
            item.Document = _document;
            item.CommunityID = community.ID;
            item.CommunityName = community.CommunityName;
            item.DocumentEntryUniqueId = documentEntry.UniqueId;
            item.DocumentEntryID = documentEntry.ID;

            IHEWriter.WriteDebug($"Attempting to log the XDR receival of document with ID: {_document.ID}");
            item.Save();
        }

        /// <inheritdoc />
        public void LogDocumentSourceXDRTransactionItem_ITI41(DataAccessRoot root, ICommunity community,
            IDocumentEntry documentEntry, string endPointDisplayName)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(community, "community");
            Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");

            // Create the Audit Entry for sending a document via XDR (ITI41).
            IHEXDRDocumentOutbound_ITI41 item = AuditEntry.NewEntry<IHEXDRDocumentOutbound_ITI41>(root.Session);
            item.Document = _document;
            item.CommunityID = community.ID;
            item.CommunityName = community.CommunityName;
            item.DocumentEntryUniqueId = documentEntry.UniqueId;
            item.DocumentEntryID = documentEntry.ID;
            item.EndpointDisplayName = endPointDisplayName;

            IHEWriter.WriteDebug($"Attempting to log the source XDR transaction of document with ID: {_document.ID}");
            item.Save();
        }

        /// <inheritdoc />
        public void LogRegistrationTransactionItem(DataAccessRoot root, ICommunity community,
            IDocumentEntry documentEntry)
        {
            Guard.VerifyArgumentNotNull(root, "root");
            Guard.VerifyArgumentNotNull(community, "community");
            Guard.VerifyArgumentNotNull(documentEntry, "documentEntry");

            // Create the Audit Entry for registering a document.
            IHEXDSDocumentRegistration_ITI42 item = AuditEntry.NewEntry<IHEXDSDocumentRegistration_ITI42>(root.Session);
            item.Document = _document;
            item.CommunityID = community.ID;
            item.CommunityName = community.CommunityName;
            item.DocumentEntryUniqueId = documentEntry.UniqueId;
            item.DocumentEntryID = documentEntry.ID;

            IHEWriter.WriteDebug($"Attempting to log the registration for document with ID: {_document.ID}");
            item.Save();
        }

        /// <summary>
        /// Purges the current document from OnBase via the <see cref="Document.Purge"/> method.
        /// </summary>
        /// <param name="root">The Data Access Root (DAL).</param>
        public void Purge(DataAccessRoot root)
        {
            Guard.VerifyArgumentNotNull(root, "root");

            IHEWriter.WriteDebug($"Attempting to purge document with ID: {ID}");
            Document.Purge(root.Session, _document, PurgeFlags.All);
            IHEWriter.WriteInfo($"Successfully purged document with ID: {ID}");
        }

        #endregion

        #region Private Methods

        private PageData getDocumentPageData(Rendition rendition, DocumentDataProvider provider)
        {
            // Load the PageData for the Rendition.
            var pageData = provider.GetDocument(rendition, default(ContentType), new GetDocumentProperties());
            // A null page set is reported as a unique-ID error status, so that the exchange
            // response carries that status code.
            if (pageData == null)
            {
                throw new RepositoryException(
                    FormattableString.Invariant($"No pages found for document ID: {_document.ID}"),
                    IHEStatusType.XDSDocumentUniqueIdError);
            }

            return pageData;
        }

        private RenditionList getRenditions()
        {
            return _document.GetRenditions();
        }

        private Rendition getRendition(long revisionID, long fileTypeID)
        {
            var renditions = getRenditions();
            // Both the file type and the revision must match. If several renditions match, the
            // first in the document's list is used.
            var rendition = renditions.Cast<Rendition>()
                .FirstOrDefault(r => r.FileTypeID == fileTypeID && r.RevisionID == revisionID);

            // When nothing matches, the method throws instead of returning null. The
            // CoreRenditionWrapper constructor would reject null anyway.
            if (rendition == null)
            {
                string msg =
                    FormattableString.Invariant(
                        $"Could not find matching rendition for document ID: {ID}, revision ID: {revisionID}, filetype ID: {fileTypeID}.");
                throw new MissingDocumentException(msg);
            }

            return rendition;
        }
        
        private KeywordType getKeyType(Session session, long keywordTypeID)
        {
            var keyType = KeywordType.FromID(session.DataSourceName, keywordTypeID);
            // A keyword type ID of 0 is treated as not found even when the lookup returns a type.
            // The caller then receives an empty result rather than an exception.
            if (keywordTypeID == 0 || keyType == null )
            {
                IHEWriter.WriteWarning(FormattableString.Invariant($"Keyword type: {keywordTypeID} was not found."));
                return null;
            }

            return keyType;
        }
        #endregion
    }
#endregion

    #region Rendition Wrapper
    /// <summary>
    /// An ICoreRenditionWrapper implementation that. In addition to providing the basic properties of the interface,
    /// this class also provides nested classes that encapsulate actions that can be performed with the object.
    /// Concrete instances of these classes are only accessible through methods on the CoreRenditionWrapper that ensure
    /// only actionable instances are provided.
    /// </summary>
    internal class CoreRenditionWrapper : ICoreRenditionWrapper
    {

        #region Private Members
        private readonly Rendition _rendition;
        #endregion

        #region Constructors
        public CoreRenditionWrapper(Rendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, "rendition");
            // Wrappers are only built over renditions whose pages have loaded. HasMultipleFiles
            // and HasImagePageDataChanged read Pages without checking.
            Guard.VerifyArgumentNotFalse(rendition.PagesLoaded, "PagesLoaded", "Could not load pages for rendition with ID: {0} and document ID: {1}", rendition.ID, rendition.DocumentID);

            _rendition = rendition;
        }
        #endregion

        #region Public Properties

        /// <inheritdoc />
        public long FileTypeID
        {
            get { return _rendition.FileTypeID; }
        }

        /// <inheritdoc />
        public long ID
        {
            get { return _rendition.ID; }
        }

        /// <inheritdoc />
        public bool HasMultipleFiles
        {
            get { return _rendition.Pages.IsMultiplePhysicalFiles(); }
        }

        /// <inheritdoc />
        public string FileExtension
        {
            get { return _rendition.FileExtension; }
        }

        /// <inheritdoc />
        public string FileTypeExtension
        {
            get { return _rendition.FileType.Extension; }
        }

        /// <inheritdoc />
        public long RevisionID
        {
            get { return _rendition.RevisionID; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns true if any page in the rendition has had it's image data changed (annotations or rotations) 
        /// Rotations that have been applied to the Rotations on the displayed page only will not be recognized.
        /// </summary>
        public bool HasImagePageDataChanged()
        {
            // Only image display types are inspected. Every other type reports false, whatever its
            // pages contain.
            if (_rendition.FileType.DisplayType != DisplayType.Image)
            {
                // Can't have Annotations or Rotations unless it's an image that we're dealing with.
                return false;
            }

            // A page counts as changed if it is flipped or rotated, or if its logical page differs
            // from its physical page.
            return _rendition.Pages.Any(page => page.Flip != PageFlip.None|| page.Rotation != PageRotation.None || !(page.Page == page.PhysicalPage));
        }

        /// <summary>
        /// Returns a <see cref="IRenditionConverter"/> so that the method of conversion can be performed.
        /// </summary>
        /// <returns>An <see cref="IRenditionConverter"/>.</returns>
        public IRenditionConverter GetRenditionConverter()
        {
            return new RenditionConverter(_rendition);
        }

        private sealed class RenditionConverter : IRenditionConverter
        {
            private readonly Rendition _rendition;

            internal RenditionConverter(Rendition rendition)
            {
                Guard.VerifyArgumentNotNull(rendition, "rendition");
                _rendition = rendition;
            }
            /// <summary>
            /// Converts a rendition to multipage tiff format
            /// </summary>
            /// <returns>An <see cref="IConversionResult"/>.</returns>
            public IConversionResult ConvertImagesToMultiPageTiff(DataAccessRoot root)
            {
                return _rendition.ToMultiPageTiff(root.Session);
            }

            /// <summary>
            /// Overwrites the Rendition stored in the database with a different Rendition.
            /// </summary>
            /// <param name="root">The Data Access Root (DAL).</param>
            /// <param name="result">A <see cref="IConversionResult"/> representing a Rendition.</param>
            /// <returns>An <see cref="ICoreRenditionWrapper"/> containing the overwritten Rendition.</returns>
            public ICoreRenditionWrapper OverwriteRendition(DataAccessRoot root, IConversionResult result)
            {
                // The page data is built from the conversion's temporary file and disposed when
                // the store returns. It must not be used after this block.
                using (var pageData = new PageData(result.TempFile.FilePath))
                {
                    var properties = buildDocumentStorageProperties();

                    Rendition updatedRendition = new StorageProvider(root.Session).StoreDocumentOverwrite(pageData, properties);
                    return new CoreRenditionWrapper(updatedRendition);
                }
            }

            /// <summary>
            /// Stores an IConversionResult back into OnBase as a revision.
            /// </summary>
            /// <param name="root">The Data Access Root (DAL) to be used to access core.</param>
            /// <param name="result">A Conversion result, which will get stored in OnBase as a revision.</param>
            /// <returns>The <see cref="ICoreRenditionWrapper"/> for the new Rendition.</returns>
            public ICoreRenditionWrapper StoreConversionAsRevision(DataAccessRoot root, IConversionResult result)
            {
                using (var pageData = new PageData(result.TempFile.FilePath))
                {
                    var properties = buildDocumentStorageProperties();
                    // Attaching the owning document makes the store a new revision of it instead
                    // of a new document. CopyNotes carries the existing notes over.
                    properties.DocumentProperties.Document = _rendition.Document;
                    properties.DocumentProperties.CopyNotes = true;
                    var document = new StorageProvider(root.Session).StoreRevision(pageData, properties);

                    // FirstOrDefault can give null when the stored document has no renditions. In
                    // that case the wrapper constructor throws.
                    return new CoreRenditionWrapper(document.Renditions.Cast<Rendition>().FirstOrDefault());
                }
            }

            private DocumentStorageProperties buildDocumentStorageProperties()
            {
                // DocumentProperties and SystemProperties use nested object initializers, so they
                // fill in the instances the new object already has rather than replacing them.
                return new DocumentStorageProperties
                {
                    DocumentProperties =
                    {
                        Rendition = _rendition,
                        DocumentType = _rendition.Document.DocumentType
                    },
                    SystemProperties =
                    {
                        FileType = _rendition.FileType
                    },
                    StorageOptions = (StorageOptions.ParameterizedKeywordDateFormatCheck)
                };
            }

        }
    }
}
#endregion
#endregion
