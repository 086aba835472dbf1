/*
 * Retrieves one stored document by its unique ID within a community and turns the outcome into a
 * single response item. The retrieval base drives three callbacks. The document entry callback
 * checks the entry and resolves its mime type. The repository document callback copies its
 * identifiers onto the transaction. The document callback prepares the physical file, verifies its
 * hash and builds the success response. Each failure stores an error response in ResultItem and
 * stops the retrieval instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
namespace Meldanix.Core.MedicalRecords.IHE.Processing.DocumentRetrieval
{
    using Base;
    using Common;
    using Common.Core.MedicalRecords.IHE;
    using Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
    using Common.Core.MedicalRecords.IHE.Model.Interfaces;
    using CoreWrappers.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    using static System.FormattableString;

    /// <summary>
    /// The <see cref="DocumentByUIDRetrieval"/> implementation of the <see cref="RetrievalBase{TResult}"/>. This
    /// implementation is used to retreive a document given an internationally unique ID.
    /// </summary>
    internal sealed class DocumentByUIDRetrieval : RetrievalBase<IIHEDocumentResponse>
    {
        private readonly TransactionRoot _transactionRoot;
        private readonly IDocumentUIDRetrievalProperties _properties;

        /// <summary>
        /// Mime type resolved from the document entry; it is set only when the entry passes the
        /// online and lookup checks, and OnDocumentRetrieved reads it to build the success
        /// response.
        /// </summary>
        private IMimeType _retrievedMimeType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentByUIDRetrieval" /> class.
        /// </summary>
        /// <param name="root">The <see cref="TransactionRoot"/>.</param>
        /// <param name="properties">The <see cref="IDocumentUIDRetrievalProperties"/>.</param>
        public DocumentByUIDRetrieval(TransactionRoot root, IDocumentUIDRetrievalProperties properties)
            : base(root.DataAccessRoot, properties.DocumentEntryLoader)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(properties, nameof(properties));
            // Community is required because the error messages below read its CommunityName and
            // the retrieval log receives it.
            Guard.VerifyArgumentNotNull(properties.Community, nameof(properties.Community));
            _transactionRoot = root;
            _properties = properties;
        }

        /// <summary>
        /// Gets the result item.
        /// </summary>
        /// <value>The <see cref="IIHEDocumentResponse" />.</value>
        public override IIHEDocumentResponse ResultItem { get; protected set; }

        /// <summary>
        /// Called when a document entry is retrieved.
        /// </summary>
        /// <param name="documentEntry">The <see cref="IDocumentEntry" />.</param>
        public override void OnDocumentEntryRetrieved(IDocumentEntry documentEntry)
        {
            // A missing entry is reported against the requested unique ID, since there is no entry
            // ID to name.
            if (documentEntry == null)
            {
                setErrorAndTerminate(new DocumentUniqueIDException(_properties.UniqueId));
                return;
            }

            // Recorded on the audit event before the online and mime-type checks, so the event
            // carries the patient even when those checks end the retrieval.
            _transactionRoot.Transaction.ATNAEvent.PatientId = documentEntry.PatientId;

            if (!documentEntry.IsDocumentOnline)
            {
                string logMessage =
                    Invariant($"The document entry with unique Id: {_properties.UniqueId} and ID: {documentEntry.ID} is offline in community: [{_properties.Community.CommunityName}].");
                setErrorAndTerminate(new MissingDocumentException(logMessage));
                return;
            }

            // The mime type is looked up by the entry's own community ID and mime type ID; a null
            // result and a blank MimeType string both count as not found.
            IMimeType mimeType = IHEMimeType.FromID(_transactionRoot.DataAccessRoot, documentEntry.CommunityID, documentEntry.MimeTypeID);

            if (mimeType == null || string.IsNullOrWhiteSpace(mimeType.MimeType))
            {
                string message =
                    Invariant($"Mime type: [{documentEntry.MimeTypeID}] for document entry: [{_properties.UniqueId}] not found in community: [{_properties.Community.CommunityName}].");
                setErrorAndTerminate(new Common.Core.MedicalRecords.IHE.RepositoryException(message));
                return;
            }

            _retrievedMimeType = mimeType;
        }

        /// <summary>
        /// Called when an <see cref="ICoreDocumentWrapper" /> is retrieved.
        /// </summary>
        /// <param name="document">The <see cref="ICoreDocumentWrapper" />.</param>
        public override void OnDocumentRetrieved(ICoreDocumentWrapper document)
        {
            // Read before the null check because the missing-document error also reports the
            // repository document ID; this relies on Results.RepositoryDocument having been filled
            // before this callback runs.
            IRepositoryDocument repoDocument = Results.RepositoryDocument;

            if (document == null)
            {
                setErrorAndTerminate(new MissingDocumentException(_properties.UniqueId, repoDocument.DocumentID));
                return;
            }

            // Prepares the file for download for the stored revision and file type and returns its
            // physical path; a null or blank path means nothing can be streamed and is reported
            // like a missing document.
            string physicalFile = document.SetupDocumentDownload(_transactionRoot.DataAccessRoot,
                    _properties.StreamingProvider,
                    repoDocument.RevisionID,
                    repoDocument.FileTypeID);

            if (string.IsNullOrWhiteSpace(physicalFile))
            {
                setErrorAndTerminate(new MissingDocumentException(_properties.UniqueId, repoDocument.DocumentID));
                return;
            }

            // The hash is computed from the streamed file itself and compared with the hash
            // recorded on the document entry, so a file changed on disk since registration fails
            // with DocumentIntegrityCheckFailed instead of being returned.
            IHashSize size = _properties.StreamingProvider.GetHashSizeFromStreamedFile(physicalFile);

            Common.Core.MedicalRecords.IHE.HashComparer comparer = new HashComparer();

            if (!comparer.Equals(size.Hash, Results.DocumentEntry.Hash))
            {
                string message =
                    Invariant($"The hash of document with unique Id: {_properties.UniqueId} in community: {_properties.Community.CommunityName} does not match the physical file's hash.");
                setErrorAndTerminate(new Common.Core.MedicalRecords.IHE.RepositoryException(message,
                        Common.Core.MedicalRecords.IHE.IHEStatusType.DocumentIntegrityCheckFailed));
                return;
            }

            // The success response uses the mime type saved by OnDocumentEntryRetrieved, and the
            // retrieval is logged only after the response is built.
            ResultItem = _properties.ResponseCreator.CreateSuccessResponse(_properties, physicalFile,
                    _retrievedMimeType.MimeType);
            document.LogDocumentRetrievalTransactionItem(_transactionRoot.DataAccessRoot, _properties.Community, Results.DocumentEntry);
        }

        /// <summary>
        /// Called when an <see cref="IRepositoryDocument" /> is retrieved.
        /// </summary>
        /// <param name="repositoryDocument">The <see cref="IRepositoryDocument" />.</param>
        public override void OnRepositoryDocumentRetrieved(IRepositoryDocument repositoryDocument)
        {
            if (repositoryDocument == null)
            {
                setErrorAndTerminate(new MissingDocumentException(
                        Invariant($"The document with unique ID: {_properties.UniqueId} was not found.")));
                return;
            }

            // Copying these identifiers onto the transaction makes it record the exact document,
            // revision and file type that were found.
            _transactionRoot.Transaction.DocumentID = repositoryDocument.DocumentID;
            _transactionRoot.Transaction.RevisionID = repositoryDocument.RevisionID;
            _transactionRoot.Transaction.FileTypeID = repositoryDocument.FileTypeID;
        }

        /// <summary>
        /// Turns a failure into an error response rather than throwing it, then stops the
        /// retrieval; every caller returns right after, so no later step in that callback runs.
        /// </summary>
        private void setErrorAndTerminate(Common.Core.MedicalRecords.IHE.RepositoryException exception)
        {
            ResultItem = _properties.ResponseCreator.CreateErrorResponse(_transactionRoot, exception);
            TerminateRetrieval();
        }
    }
}
