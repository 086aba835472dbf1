using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Core.FHIR.Binary.Data;
using Meldanix.Core.FHIR.Configuration;
using Meldanix.Core.FHIR.Data;
using Meldanix.Core.FHIR.Logging;
using Meldanix.Core.FHIR.Wrappers;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Security;
using Microsoft.Owin.Logging;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    /// <summary>
    /// The data access for <see cref="IDocumentReferenceStore" />
    /// </summary>
    internal sealed class DocumentReferenceDataAccess : IDocumentReferenceDataAccess
    {
        #region Queries

        /// <summary>
        /// Gets a document reference from the its resource id.
        /// </summary>
        private static readonly IQuery _fromResourceId = Select
            .From<fhirdocreference>()
            .Where.Column(fhirdocreference.Columns.FHIRRESOURCEID)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets a DocumentReference's identifiers by its ID.
        /// </summary>
        private static readonly IQuery _getDocRefIdentifiersByID = Select
            .From<fhirdocrefidentifier>()
            .Where.Column(fhirdocrefidentifier.Columns.FHIRDOCREFNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the binaries that make up a Documentreference.
        /// </summary>
        private static readonly IQuery _fromResourceIdBinaryList = Select
            .From<fhirbinary>()
            .InnerJoin<fhirdocrefxbinary>()
            .On
            .Column(fhirbinary.Columns.FHIRBINARYNUM)
            .Equals
            .Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM)
            .InnerJoin<fhirdocreference>()
            .On
            .Column(fhirdocreference.Columns.FHIRDOCREFNUM)
            .Equals
            .Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM)
            .Where.Column(fhirdocreference.Columns.FHIRDOCREFNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets a FHIR binary (HDSCORE.DranerelFHIRBinary without content) from the FHIR resource ID.
        /// </summary>
        private static readonly IQuery _getFHIRDataFromResourceId = Select
            .Columns(fhirbinary.Columns.ITEMNUM)
            .From<fhirdocrefxbinary>()
            .InnerJoin<fhirbinary>()
            .On
            .Column(fhirbinary.Columns.FHIRBINARYNUM)
            .Equals
            .Column(fhirdocrefxbinary.Columns.FHIRBINARYNUM)
            .InnerJoin<fhirdocreference>()
            .On
            .Column(fhirdocreference.Columns.FHIRDOCREFNUM)
            .Equals
            .Column(fhirdocrefxbinary.Columns.FHIRDOCREFNUM)
            .Where.Column(fhirdocreference.Columns.FHIRRESOURCEID)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Gets the <see cref="fhirdocreference" /> corresponding to the binary whose unique id is identified by the given id hash.
        /// </summary>
        private static readonly IQuery _getDocumentRefResourceIdFromUniqueId = Select
            .Columns(fhirdocreference.Columns.FHIRDOCREFNUM, fhirdocreference.Columns.FHIRRESOURCEID)
            .From<fhirdocrefuniqueid>()
            .InnerJoin<fhirdocreference>()
            .On
            .Column(fhirdocreference.Columns.FHIRDOCREFNUM)
            .Equals
            .Column(fhirdocrefuniqueid.Columns.FHIRDOCREFNUM)
            .Where
            .Column(fhirdocrefuniqueid.Columns.IDHASH)
            .Equals
            .Value
            .EndQuery;

        #endregion

        /// <summary>
        /// The <see cref="IIdentifierProvider" />.
        /// </summary>
        private readonly IIdentifierProvider _identifierProvider;

        /// <summary>
        /// The <see cref="IMimeTypeProvider" />.
        /// </summary>
        private readonly IMimeTypeProvider _mimeTypeProvider;

        /// <summary>
        /// The <see cref="IDateTimeProvider" />.
        /// </summary>
        private readonly IDateTimeProvider _dateTimeProvider;

        /// <summary>
        /// The <see cref="IFHIRSettingsProvider" />.
        /// </summary>
        private readonly IFHIRSettingsProvider _settingsProvider;

        /// <summary>
        /// The <see cref="IIssueWriter" />.
        /// </summary>
        private readonly IIssueWriter _issueWriter;

        /// <summary>
        /// The <see cref="IFHIREventlogProvider" />.
        /// </summary>
        private readonly IFHIREventlogProvider _eventlogProvider;

        /// <summary>
        /// The name of the <see cref="IDataSource" />.
        /// </summary>
        private readonly string _dataSourceName;

        /// <summary>
        /// The <see cref="ICoreWrapper" />.
        /// </summary>
        private readonly ICoreWrapper _coreWrapper;

        /// <summary>
        /// The database connection.
        /// </summary>
        private readonly DatabaseContext _dbContext;

        /// <summary>
        /// The <see cref="ICoreSessionProvider" />.
        /// </summary>
        private readonly ICoreSessionProvider _sessionProvider;

        /// <summary>
        /// The <see cref="ILogger" />.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentReferenceDataAccess" /> class.
        /// </summary>
        /// <param name="dataSource">The current <see cref="IDataSource" />.</param>
        /// <param name="identifierProvider">The <see cref="IIdentifierProvider" />.</param>
        /// <param name="mimeTypeProvider">The <see cref="IMimeTypeProvider"/>.</param>
        /// <param name="dateTimeProvider">The <see cref="IDateTimeProvider"/>.</param>
        /// <param name="settingsProvider">The <see cref="IFHIRSettingsProvider"/>.</param>
        /// <param name="issueWriter">The <see cref="IIssueWriter" />.</param>
        /// <param name="eventlogProvider">The <see cref="IFHIREventlogProvider" />.</param>
        /// <param name="coreWrapper">The <see cref="ICoreWrapper" />.</param>
        /// <param name="sessionProvider">The <see cref="ICoreSessionProvider" />.</param>
        /// <param name="loggerFactory">The <see cref="ILoggerFactory" />.</param>
        public DocumentReferenceDataAccess(
            IDataSource dataSource,
            IIdentifierProvider identifierProvider,
            IMimeTypeProvider mimeTypeProvider,
            IDateTimeProvider dateTimeProvider,
            IFHIRSettingsProvider settingsProvider,
            IIssueWriter issueWriter,
            IFHIREventlogProvider eventlogProvider,
            ICoreWrapper coreWrapper,
            ICoreSessionProvider sessionProvider,
            ILoggerFactory loggerFactory)
        {
            // The dataSource argument is not guarded, so a null data source fails below when its
            // Name is read.
            Guard.VerifyArgumentNotNull(identifierProvider, nameof(identifierProvider));
            Guard.VerifyArgumentNotNull(mimeTypeProvider, nameof(mimeTypeProvider));
            Guard.VerifyArgumentNotNull(dateTimeProvider, nameof(dateTimeProvider));
            Guard.VerifyArgumentNotNull(settingsProvider, nameof(settingsProvider));
            Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Guard.VerifyArgumentNotNull(eventlogProvider, nameof(eventlogProvider));
            Guard.VerifyArgumentNotNull(coreWrapper, nameof(coreWrapper));
            Guard.VerifyArgumentNotNull(sessionProvider, nameof(sessionProvider));
            Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
            _identifierProvider = identifierProvider;
            _mimeTypeProvider = mimeTypeProvider;
            _dateTimeProvider = dateTimeProvider;
            _settingsProvider = settingsProvider;
            _issueWriter = issueWriter;
            _eventlogProvider = eventlogProvider;
            // The data source name is kept both for the database context and for key generation in
            // inserts.
            _dataSourceName = dataSource.Name;
            _coreWrapper = coreWrapper;
            _sessionProvider = sessionProvider;
            _dbContext = new DatabaseContext(_dataSourceName);
            // The logger comes from the factory and is checked after creation, since a factory may
            // return null.
            _logger = loggerFactory.Create(nameof(DocumentReferenceDataAccess));
            Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Gets a <see cref="IFHIRDocumentReference"/> from its resourceId.
        /// </summary>
        /// <param name="resourceId">The resource id of a <see cref="ResourceType.DocumentReference"/>.</param>
        /// <returns>
        /// The <see cref="IFHIRDocumentReference"/> is returned if successful; otherwise returns null.
        /// </returns>
        /// <exception cref="OperationOutcomeException">Thrown if we are unable to retrieve the document from FHIR metadata resource id.</exception>
        public IFHIRDocumentReference FromResourceId(string resourceId)
        {
            // getFHIREnvironmentId throws when the setting is missing, so the null check below
            // never returns in practice; the environment setting supplies the System for
            // document-derived identifiers.
            var fhirEnvId = getFHIREnvironmentId();
            var session = _sessionProvider.GetSession();
            IList<Document> documents = new List<Document>();
            IFHIRDocumentReference documentReferenceObj = null;

            if (fhirEnvId == null)
            {
                return documentReferenceObj;
            }

            // A sustained connection keeps one connection open across the several queries below
            // and the lazy enumerations run inside this block.
            using (_dbContext.ObtainSustainedConnection())
            {
                // SingleOrDefault throws if more than one row matches the resource id, so resource
                // ids are expected to be unique.
                var data = _dbContext.Execute(_fromResourceId, resourceId).SingleOrDefault();
                if (data == null)
                {
                    return documentReferenceObj;
                }

                var documentReference = new FHIRDocumentReferenceData(data.GetDataObject<fhirdocreference>());
                // binaryList is a deferred query; it is enumerated again by getAttachments and
                // getReferenceIdentifiers, which re-run it against the database.
                var binaryList = _dbContext.Execute(_fromResourceIdBinaryList, documentReference.ID)
                    .Select(ado => new FHIRBinaryData(ado.GetDataObject<fhirbinary>()));
                foreach (var binary in binaryList)
                {
                    var document = Document.FromID(session, binary.DocumentID);
                    if (document == null)
                    {
                        // If the FHIRBinary exists, but not the document it is associated with, we shouldn't give any information to the user. Rather, log information in the eventlogs and diagnostic logs
                        // This would be inconsistent behavior with VRI (creating a binary from a document is an infrequent use case. If we create a binary from a Document and the invocation service
                        // cannot be connected to, only in that scenario would this be a problem).
                        _issueWriter.LogVerbose(_logger, $"Unable to retrieve Binary '{resourceId}'. Document '{binary.DocumentID}' either does not exist or the user has insufficient privileges.");
                        // A binary whose document cannot be loaded fails the whole read, giving
                        // the caller a generic message while the detail goes only to the verbose
                        // log.
                        throw new OperationOutcomeException($"An internal error occurred. Unable to retrieve document '{binary.DocumentID}'.");
                    }

                    documents.Add(document);
                }

                var attachments = getAttachments(binaryList);
                var referenceIdentifiers = getReferenceIdentifiers(binaryList, documentReference.ID, fhirEnvId);
                // The attachments and identifiers are materialized by the DocumentReference
                // constructor, so those queries run here while the connection is still held.
                documentReferenceObj = new DocumentReference(documentReference, attachments, referenceIdentifiers);

                if (documentReferenceObj != null)
                {
                    foreach (var document in documents)
                    {
                        // A read is logged once per linked document, and only after every document
                        // has loaded, so a failed read logs nothing.
                        _coreWrapper.LogFHIRRead(ResourceType.DocumentReference, document, resourceId);
                    }
                }

                return documentReferenceObj;
            }
        }

        /// <summary>
        /// Gets all document ids that match the resource id.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns><see cref="IEnumerable{Long}"/> of document ids matching the filter criteria.</returns>
        /// <exception cref="ArgumentNullException">Thrown if resourceId is null.</exception>
        public IEnumerable<long> GetDocumentIds(string resourceId)
        {
            // Returns a lazily converted result; callers that enumerate it more than once may
            // query again.
            return _dbContext.Execute(_getFHIRDataFromResourceId, resourceId).Convert(ado => ado.GetDataObject<fhirbinary>().itemnum);
        }

        /// <summary>
        /// Stores FHIR metadata.
        /// </summary>
        /// <param name="metadata">The binary related data required for a document reference.</param>
        /// <param name="docMetadata">The <see cref="IDocumentMetadata"/>.</param>
        /// <param name="resourceId">The generated resource Id.</param>
        /// <returns>True if successful, false if not.</returns>
        public bool TryInsertFHIRMetadata(IFHIRMetadata metadata, IDocumentMetadata docMetadata, out string resourceId)
        {
            Guard.VerifyArgumentNotNull(metadata, nameof(metadata));
            Guard.VerifyArgumentNotNull(docMetadata, nameof(docMetadata));
            // All inserts below share one transaction, so a failure before Commit leaves no
            // partial binary, reference, or mapping rows.
            using (var transactionScope = _dbContext.BeginTransaction())
            {
                var binaryData = new FHIRBinaryData(docMetadata);
                // Keys are generated before insert so the resource identifier can be derived from
                // the same ID.
                binaryData.ID = KeyGenerator.GenerateLegacyKey(_dataSourceName, LegacyKeys.FHIRBINARY);
                binaryData.ResourceIdentifier = _identifierProvider.GenerateOID(ResourceType.Binary, binaryData.ID);
                binaryData.LastUpdated = _dateTimeProvider.GetDateTimeUTC();

                _issueWriter.LogVerbose(_logger, $"Storing binary with ID '{binaryData.ID}' and resourceId '{binaryData.ResourceIdentifier}'.");
                _dbContext.Insert(binaryData.DataObject);

                var docRefData = new FHIRDocumentReferenceData();
                docRefData.ID = KeyGenerator.GenerateLegacyKey(_dataSourceName, LegacyKeys.FHIRDOCREFERENCE);
                docRefData.ResourceIdentifier = _identifierProvider.GenerateOID(ResourceType.DocumentReference, docRefData.ID);
                docRefData.DocumentStatus = FHIRDocumentStatus.Current;
                docRefData.IndexedDate = _dateTimeProvider.GetDateTimeUTC();
                docRefData.LastUpdated = _dateTimeProvider.GetDateTimeUTC();

                _issueWriter.LogVerbose(_logger, $"Storing document reference with ID '{docRefData.ID}' and resourceId '{docRefData.ResourceIdentifier}'.");
                _dbContext.Insert(docRefData.DataObject);

                var binaryxDocrefmapData = new fhirdocrefxbinary
                {
                    fhirdocrefnum = docRefData.ID,
                    fhirbinarynum = binaryData.ID
                };
                // The mapping row links the binary and the reference and must follow both inserts,
                // since it carries both their IDs.
                _dbContext.Insert<fhirdocrefxbinary>(binaryxDocrefmapData);

                // storeUniqueIdentifier returns true when the identifier is null or invalid, so
                // this branch is taken only after a database failure.
                if (!storeUniqueIdentifier(metadata.UniqueIdentifier, docRefData.ID))
                {
                    resourceId = null;
                    FormattableString errorMessage = $"An internal error occurred. Unable to store unique identifier. The request was not processed.";
                    _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Unknown, docRefData.ResourceIdentifier);
                    // Throwing leaves the transaction uncommitted, so the rows inserted above are
                    // not kept.
                    throw new OperationOutcomeException(errorMessage.ToString());
                }

                // Invalid identifiers are dropped silently rather than rejected, unlike the unique
                // identifier, which validation checks first.
                var validIdentifiers = metadata.Identifiers.Where(i => i.IsValidIdentifier());
                foreach (var identifier in validIdentifiers)
                {
                    var referenceIdentifierData = new FHIRDocumentReferenceIdentifier(docRefData.ID, identifier);
                    _dbContext.Insert(referenceIdentifierData.DataObject);
                }

                // resourceId is assigned only after a successful commit.
                transactionScope.Commit();
                resourceId = docRefData.ResourceIdentifier;
                return true;
            }
        }

        /// <summary>
        /// Gets the <see cref="FHIRDocumentReference"/> resource id corresponding to the binary whose unique id is identified by the given <see cref="identifier"/>.
        /// </summary>
        /// <param name="identifier">The unique identifier.</param>
        /// <returns><see cref="IEnumerable{String}"/> of resource ids matching the filter criteria.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <see cref="identifier"/> is null.</exception>
        public string GetDocumentReferenceResourceIdFromUniqueIdentifier(IIdentifier identifier)
        {
            Guard.VerifyArgumentNotNull(identifier, nameof(identifier));
            // Lookup is by a hash of the identifier rather than by System and Value, so the stored
            // hash must be computed the same way as on insert.
            var uniqueID = new FHIRDocumentReferenceUniqueIDData(identifier);
            var data = _dbContext.Execute(_getDocumentRefResourceIdFromUniqueId, uniqueID.IdentifierHash).SingleOrDefault();
            if (data == null)
            {
                // An empty string, not null, means no match was found.
                return string.Empty;
            }

            var documentReferenceObj = new FHIRDocumentReferenceData(data.GetDataObject<fhirdocreference>());
            return documentReferenceObj.ResourceIdentifier;
        }

        /// <summary>
        /// Gets identifiers for the resource id.
        /// </summary>
        /// <param name="binaryList">The binary list.</param>
        /// <param name="docRefID">The DocRef ID.</param>
        /// <param name="setting">The settings.</param>
        /// <returns>Identifiers for document reference.</returns>
        private IEnumerable<IIdentifier> getReferenceIdentifiers(
            IEnumerable<FHIRBinaryData> binaryList,
            long docRefID,
            ISettings setting)
        {
            // Stored identifiers come first, then one identifier per attachment using the
            // environment setting as System and the document ID as Value.
            var docRefIdentifiers = _dbContext.Execute(_getDocRefIdentifiersByID, docRefID)
                .Select(ado => new FHIRDocumentReferenceIdentifier(ado.GetDataObject<fhirdocrefidentifier>()));
            foreach (var refIdentifier in docRefIdentifiers)
            {
                var identifier = new DocumentReferenceStoreProperties.Identifier
                {
                    System = refIdentifier.System,
                    Value = refIdentifier.Value,
                    IsMasterIdentifier = refIdentifier.IsMasterIdentifier
                };

                yield return identifier;
            }

            foreach (var attachment in binaryList)
            {
                var identifier = new DocumentReferenceStoreProperties.Identifier
                {
                    System = setting.Value,
                    Value = attachment.DocumentID.ToString(CultureInfo.InvariantCulture),
                    IsMasterIdentifier = false
                };

                yield return identifier;
            }
        }

        private IEnumerable<IAttachment> getAttachments(IEnumerable<FHIRBinaryData> binaryList)
        {
            foreach (var binary in binaryList)
            {
                var contentType = _mimeTypeProvider.FromID(binary.MimeTypeID);
                // An unknown MIME type id gives a null content type instead of failing.
                yield return new Attachment(binary, contentType?.Name);
            }
        }

        /// <summary>
        /// This always throws after logging, so no code after a call to it runs.
        /// </summary>
        private void logErrors(DatabaseException ex)
        {
            FormattableString outcomeMessage = $"An internal error ocurred.";
            _issueWriter.AddErrorIssue(_logger, outcomeMessage, IssueType.Unknown);

            foreach (var error in ex.Errors)
            {
                _issueWriter.LogVerbose(_logger, $"Error {error.NativeError}: {error.Message}", ex);
            }

            throw new OperationOutcomeException(outcomeMessage.ToString());
        }

        /// <summary>
        /// Stores <see cref="fhirdocrefuniqueid"/> data in the database.
        /// </summary>
        /// <param name="uniqueIdentifier">The unique identifier to store.</param>
        /// <param name="docReferenceId">The ID of the <see cref="fhirdocreference"/>.</param>
        /// <returns>True if successful, otherwise false.</returns>
        private bool storeUniqueIdentifier(IIdentifier uniqueIdentifier, long docReferenceId)
        {
            try
            {
                // A null or invalid unique identifier is skipped and still counts as success.
                if (uniqueIdentifier != null && uniqueIdentifier.IsValidIdentifier())
                {
                    var uniqueIdentifierData = new FHIRDocumentReferenceUniqueIDData(
                        uniqueIdentifier,
                        docReferenceId);
                    _dbContext.Insert(uniqueIdentifierData.DataObject);
                }

                return true;
            }
            catch (DatabaseException ex)
            {
                // logErrors throws, so the logging, event, and false return below are never
                // reached from this catch.
                logErrors(ex);
                FormattableString errorMessage = $"An exception prevented storage of FHIR metadata with unique identifier System: {uniqueIdentifier?.System} and unique identifier Value: {uniqueIdentifier?.Value} and document reference ID: {docReferenceId}.";
                _issueWriter.LogVerbose(_logger, errorMessage, ex);
                logFHIREvent(errorMessage, FHIRSubaction.Create);
                return false;
            }
        }

        /// <summary>
        /// Gets the FHIR Environment id.
        /// </summary>
        /// <returns>Settings.</returns>
        /// <exception cref="OperationOutcomeException">Thrown if the environment id is not found.</exception>
        private ISettings getFHIREnvironmentId()
        {
            var fhirEnvId = _settingsProvider.GetFHIREnvironmentId();
            if (fhirEnvId == null)
            {
                FormattableString errorMessage = $"An internal error occurred. Evironment identifier not found in system. The request was not processed. ";
                _issueWriter.AddErrorIssue(_logger, errorMessage, IssueType.Unknown);
                throw new OperationOutcomeException(errorMessage.ToString());
            }

            return fhirEnvId;
        }

        /// <summary>
        /// Logs the FHIR event.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <param name="subaction">The <see cref="FHIRSubaction"/>.</param>
        private void logFHIREvent(FormattableString messageText, FHIRSubaction subaction)
        {
            // The resource id and client endpoint are left empty because the failure happens
            // before the resource is committed.
            var eventLog = new FHIREventLog.EventLogBuilder
            {
                UserId = _eventlogProvider.UserId,
                ActionId = FHIRAction.DocumentReference,
                SubactionId = subaction,
                ResourceId = string.Empty,
                MessageText = messageText.ToString(),
                ClientEndpoint = string.Empty,
                CallerId = 0,
                CallerType = 0
            };

            _eventlogProvider.LogFHIREvent(eventLog);
        }

        /// <summary>
        /// The document reference read from the database.
        /// </summary>
        private sealed class DocumentReference : IFHIRDocumentReference
        {
            /// <summary>
            /// The document reference data.
            /// </summary>
            private readonly FHIRDocumentReferenceData _documentReference;

            /// <summary>
            /// Initializes a new instance of the <see cref="DocumentReference" /> class.
            /// </summary>
            /// <param name="documentReference"><see cref="IFHIRDocumentReference" />.</param>
            /// <param name="attachments">The attachments.</param>
            /// <param name="referenceIdentifiers">The identifiers.</param>
            public DocumentReference(
                FHIRDocumentReferenceData documentReference,
                IEnumerable<IAttachment> attachments,
                IEnumerable<IIdentifier> referenceIdentifiers)
            {
                Guard.VerifyArgumentNotNull(documentReference, nameof(documentReference));
                Guard.VerifyArgumentNotNull(attachments, nameof(attachments));
                _documentReference = documentReference;
                Attachments = attachments.ToList();
                // referenceIdentifiers is not guarded, so a null sequence fails on ToList rather
                // than with an argument error.
                Identifiers = referenceIdentifiers.ToList();
            }

            /// <summary>
            /// Gets the resource identifier.
            /// </summary>
            public string ResourceIdentifier => _documentReference.ResourceIdentifier;

            /// <summary>
            /// Gets the document status.
            /// </summary>
            public FHIRDocumentStatus DocumentStatus => _documentReference.DocumentStatus;

            /// <summary>
            /// Gets the indexed date.
            /// </summary>
            public DateTime IndexedDate => _documentReference.IndexedDate;

            /// <summary>
            /// Gets the last updated.
            /// </summary>
            public DateTime LastUpdated => _documentReference.LastUpdated;

            /// <summary>
            /// Gets the version id.
            /// </summary>
            public long VersionId => _documentReference.VersionID;

            /// <summary>
            /// Gets the attachments.
            /// </summary>
            public IEnumerable<IAttachment> Attachments { get; }

            /// <summary>
            /// Gets the identifiers.
            /// </summary>
            public IEnumerable<IIdentifier> Identifiers { get; }
        }

        /// <summary>
        /// The attachment data.
        /// </summary>
        private sealed class Attachment : IAttachment
        {
            /// <summary>
            /// The <see cref="FHIRBinaryData"/>.
            /// </summary>
            private readonly FHIRBinaryData _binary;

            /// <summary>
            /// Initializes a new instance of the <see cref="Attachment" /> class.
            /// </summary>
            /// <param name="binary">The <see cref="FHIRBinaryData" />.</param>
            /// <param name="mimeType">The MIME type.</param>
            public Attachment(FHIRBinaryData binary, string mimeType)
            {
                Guard.VerifyArgumentNotNull(binary, nameof(binary));
                _binary = binary;
                ContentType = mimeType;
            }

            /// <summary>
            /// Gets the resource identifier.
            /// </summary>
            public string ResourceIdentifier => _binary.ResourceIdentifier;

            /// <summary>
            /// Gets the size of the content.
            /// </summary>
            public long Size => _binary.Size;

            /// <summary>
            /// Gets the hash.
            /// </summary>
            public string Hash => _binary.Hash;

            /// <summary>
            /// Gets the content type.
            /// </summary>
            public string ContentType { get; }
        }
    }
}
