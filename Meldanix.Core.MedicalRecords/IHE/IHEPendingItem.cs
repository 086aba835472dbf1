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
namespace Meldanix.Core.MedicalRecords.IHE
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Core.MedicalRecords.IHE;
    using Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
    using Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
    using Common.Core.MedicalRecords.IHE.Model;
    using Common.Core.MedicalRecords.IHE.Model.Interfaces;
    using Common.MedicalRecords.IHE;
    using CoreWrappers.Interfaces;
    using Data.Interfaces;
    using Extensions;
    using HL7Template;
    using IHERules;
    using IHERules.Interfaces;
    using Interfaces;
    using Processing;
    using Processing.Interfaces;
    using Processing.PendingItemStartup;

    /// <summary>
    ///     Represents an <see cref="IPendingItem"/> to be processed.
    /// </summary>
    public class IHEPendingItem : IPendingItem, IPendingItemData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IHEPendingItem"/> class.
        /// </summary>
        /// <param name="pendingItem">Pending item schema.</param>
        public IHEPendingItem(ihependingitem pendingItem)
        {
            this.PendingItem = pendingItem;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IHEPendingItem" /> class.
        /// </summary>
        /// <param name="documentID">Document ID.</param>
        /// <param name="filetypeID">File Type ID.</param>
        /// <param name="revisionID">Document Revision ID.</param>
        /// <param name="eventType">Event Type.</param>
        /// <param name="status">Status of pending item.</param>
        /// <param name="communityID">Community ID.</param>
        /// <param name="endpointID">End Point ID.</param>
        public IHEPendingItem(
            long documentID,
            long filetypeID,
            long revisionID,
            EventType eventType,
            IHEStatusType status,
            long communityID,
            long endpointID)
        {
            // A new schema object is created, so every property setter below writes into it. The
            // timestamp comes from the data source clock, not the local clock.
            this.PendingItem = new ihependingitem();
            this.DocumentID = documentID;
            this.FileTypeID = filetypeID;
            this.RevisionID = revisionID;
            this.EventType = eventType;
            this.Status = status;
            this.CommunityID = communityID;
            this.EndPointID = endpointID;
            this.LastModifiedDate = DateTimeProvider.Instance.DataSourceTime;
        }

        #region Properties

        /// <summary>
        ///     Gets the underlying Schema object.
        /// </summary>
        internal ihependingitem PendingItem { get; }

        /// <summary>
        ///     Gets or sets the Pending Item identifier.
        /// </summary>
        public long ID
        {
            get { return this.PendingItem.ihependingitemnum; }
            set { this.PendingItem.ihependingitemnum = value; }
        }

        /// <summary>
        ///     Gets the DocumentID.
        /// </summary>
        public long DocumentID
        {
            get { return this.PendingItem.itemnum; }
            set { this.PendingItem.itemnum = value; }
        }

        /// <summary>
        ///     Gets the FileTypeID.
        /// </summary>
        public long FileTypeID
        {
            get { return this.PendingItem.filetypenum; }
            set { this.PendingItem.filetypenum = value; }
        }

        /// <summary>
        ///     Gets the RevisionID.
        /// </summary>
        public long RevisionID
        {
            get { return this.PendingItem.docrevnum; }
            set { this.PendingItem.docrevnum = value; }
        }

        /// <summary>
        ///     Gets or sets the EventType.
        /// </summary>
        public EventType EventType
        {
            // The stored number is cast straight to the enum without checking that the value is
            // defined.
            get { return (EventType)this.PendingItem.eventtype; }
            set { this.PendingItem.eventtype = (long)value; }
        }

        /// <summary>
        ///     Gets a value indicating whether or not the item was inserted by work flow.
        /// </summary>
        public bool IsWorkflowEventType
        {
            // Only WorkflowEvent counts. The delayed-registration check in CheckWorkFlowSetting
            // depends on this.
            get { return this.EventType == EventType.WorkflowEvent; }
        }

        /// <summary>
        ///     Gets or sets the Status.
        /// </summary>
        public IHEStatusType Status
        {
            // The status is parsed from the stored number on every read. Setting it stores the
            // enum's numeric value.
            get { return Enum<IHEStatusType>.Parse(this.PendingItem.status); }
            set { this.PendingItem.status = (long)value; }
        }

        /// <summary>
        ///     Gets or sets the CommunityID.
        /// </summary>
        public long CommunityID
        {
            get { return this.PendingItem.ihecommunitynum; }
            set { this.PendingItem.ihecommunitynum = value; }
        }

        /// <summary>
        ///     Gets or sets the EndPointID.
        /// </summary>
        public long EndPointID
        {
            get { return this.PendingItem.iheendpointnum; }
            set { this.PendingItem.iheendpointnum = value; }
        }

        /// <summary>
        ///     Gets or sets the Flags.
        /// </summary>
        private long Flags
        {
            get { return this.PendingItem.flags; }
            set { this.PendingItem.flags = value; }
        }

        /// <summary>
        /// Gets or sets the last modified date of the pending item.
        /// </summary>
        public DateTime LastModifiedDate
        {
            get { return this.PendingItem.lastmodifieddate; }
            set { this.PendingItem.lastmodifieddate = value; }
        }

        #endregion

        /// <summary>
        ///     Reset pending items that have an IHEStatusType of DocumentInProgress.
        /// </summary>
        /// <param name="root">Data access root.</param>
        /// <param name="communityID">Community Identifier.</param>
        /// <param name="itemsInProgress">The pending items to process.</param>
        /// <param name="finder">Capable of finding a transaction record.</param>
        /// <param name="purger">Removes registry objects.</param>
        public static void ResetOldPendingItemsInProgress(IDataAccessRoot root, long communityID, IEnumerable<IPendingItem> itemsInProgress, ITransactionRecordFinder finder, IRegistryObjectPurge purger)
        {
            // The community ID must be greater than zero. All collaborators must be present before
            // any item is touched.
            Guard.VerifyArgumentGreaterThanZero(communityID, nameof(communityID));
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(itemsInProgress, nameof(itemsInProgress));
            Guard.VerifyArgumentNotNull(finder, nameof(finder));
            Guard.VerifyArgumentNotNull(purger, nameof(purger));

            IHEWriter.WriteInfo($"Started clean up of old pending items in community: [{communityID}].");

            foreach (var itemInProgress in itemsInProgress)
            {
                // Each interrupted item gets its own startup cleaner, which cleans and resets it.
                // Items are handled one at a time in the order given.
                var pendingItemInStartup = new PendingItemInStartup(root, itemInProgress, communityID, finder, purger);

                pendingItemInStartup.CleanAndResetItem();
            }

            IHEWriter.WriteInfo($"Finished clean up of old pending items in community: [{communityID}].");
        }

        /// <summary>
        ///     Inserts a new IPendingItem into the database.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="pendingItem">Pending Item that is being inserted into the database.</param>
        public static void InsertPendingItem(IDataAccessRoot root, IHEPendingItem pendingItem)
        {
            root.PendingItemDataAccess.InsertPendingItem(pendingItem);
        }

        /// <summary>
        ///     Returns an IPendingItem to sequence update.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="communityID">Community Identifier.</param>
        /// <param name="unreachableEndpointIDs">Connecting endpoints that have created a failure.</param>
        /// <returns>An <see cref="IPendingItem"/> if there are any items pending that the unreachables do not have pending items.</returns>
        public static IPendingItem GetNextPendingItem(IDataAccessRoot root, long communityID, IEnumerable<long> unreachableEndpointIDs)
        {
            // Only the endpoint list is checked. The data layer uses it to skip items for
            // endpoints that have already failed.
            Guard.VerifyArgumentNotNull(unreachableEndpointIDs, nameof(unreachableEndpointIDs));

            return root.PendingItemDataAccess.GetNextPendingItem(communityID, unreachableEndpointIDs);
        }

        /// <summary>
        /// Verifies that the pending item is ready to process.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="item">Pending Item we are validating.</param>
        /// <param name="community">Community to check.</param>
        /// <returns>A value indicating whether or not we can process this pending item.</returns>
        public static bool IsValidPendingItem(IDataAccessRoot root, IPendingItem item, ICommunity community)
        {
            // A null item is treated as not ready rather than as an error.
            if (item == null)
            {
                return false;
            }

            // This check can delete the item as a side effect, so a false result may mean the item
            // no longer exists.
            if (!item.CheckWorkFlowSetting(root, community))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        ///     Loads an IPendingItem from a given ID.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="pendingItemID">ID to use in search.</param>
        /// <returns>The loaded IPendingItem.</returns>
        public static IPendingItem FromID(IDataAccessRoot root, long pendingItemID)
        {
            return root.PendingItemDataAccess.GetPendingItem(pendingItemID);
        }

        public static IEnumerable<IPendingItem> GetOldItemsInProgress(IDataAccessRoot root, long communityID)
        {
            return root.PendingItemDataAccess.GetOldItemsInProgress(communityID);
        }

        /// <summary>
        /// Gets the transaction records.
        /// </summary>
        /// <param name="root">Data access root.</param>
        /// <param name="pendingItem">The pending item to process.</param>
        /// <param name="community">Current community.</param>
        /// <param name="registryObjectListContainer">Container of registry objects and document relationship.</param>
        /// <param name="streamedDocument">The streamed document.</param>
        /// <returns>Collection of transaction records.</returns>
        public static ICollection<ITransactionRecord> GetTransactionRecords(
            TransactionRoot root,
            IPendingItem pendingItem,
            ICommunity community,
            IRegistryObjectListContainer registryObjectListContainer,
            IIHEStreamedDocument streamedDocument)
        {
            Guard.VerifyArgumentNotNull(pendingItem, nameof(pendingItem));

            var iheTransactionData = IHETransaction.ProcessTransactionData(
                root,
                streamedDocument.AsEnumerable(),
                registryObjectListContainer.RegistryObjectList,
                new RegistryObjectParser(),
                community);

            // A document that matches an existing one is dropped by deleting its pending item. In
            // that case the method returns null instead of a collection, and callers must check
            // for it.
            if (iheTransactionData.HasMatchingDocument(root.DataAccessRoot, registryObjectListContainer.DocumentRelationship))
            {
                IHEWriter.WriteDebug($"Removing pending item: [{pendingItem.ID}] because the current document is a duplicate and is no longer being processed.");

                DeletePendingItem(root.DataAccessRoot, pendingItem.ID);

                return null;
            }

            // Only the first document entry is used for the repository document, even if the
            // transaction data holds more.
            var documentEntry = iheTransactionData.DocumentEntries.FirstOrDefault();

            IHERepositoryDocument document = new IHERepositoryDocument(documentEntry, pendingItem);

            var sourceTransactionOperation = new SourceTransactionOperation(iheTransactionData, document, community, pendingItem);

            ICollection<ITransactionRecord> transactionRecords = IHETransaction.FinalizeTransaction(
                root.DataAccessRoot,
                sourceTransactionOperation,
                iheTransactionData);

            // The pending item delete record is added after FinalizeTransaction, so the item is
            // removed together with the other records of the same transaction. The failure handler
            // also uses this record to find the item.
            var pendingItemTransactionRecord = new TransactionRecordModel()
            {
                ID = pendingItem.ID,
                RecordType = IHERecordType.PendingItem,
                RecordAction = IHERecordActionType.Delete
            };

            transactionRecords.Add(pendingItemTransactionRecord);

            return transactionRecords;
        }

        /// <summary>
        ///     Deletes an IPendingItem from the server.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="pendingItemID">The Pending Item ID that is being deleted.</param>
        public static void DeletePendingItem(IDataAccessRoot root, long pendingItemID)
        {
            root.PendingItemDataAccess.DeletePendingItem(pendingItemID);
        }

        /// <summary>
        /// Manages the iHE event failure.
        /// </summary>
        /// <param name="root">Transaction root.</param>
        /// <param name="transactionRecords">The transaction records.</param>
        /// <param name="registryResponse">The registry response.</param>
        /// <param name="communityID">ID of the current community.</param>
        internal static void ManageIHEEventFailure(TransactionRoot root, IEnumerable<ITransactionRecord> transactionRecords, IRegistryResponse registryResponse, long communityID)
        {
            // Two failure paths are handled here. If a pending item record is present, only the
            // pending item is moved on (orphaned, retried or logged). If it is absent, the
            // registry errors are logged and every document entry's stored document is purged.
            var pendingItemRecord = transactionRecords.FirstOrDefault(r => r.RecordType == IHERecordType.PendingItem);
            if (pendingItemRecord == null)
            {
                IHEEventLog.LogRegistryErrors(root, registryResponse.RegistryErrors);
                var documentEntryRecords = transactionRecords.Where(r => r.RecordType == IHERecordType.DocumentEntry);
                foreach (var documentEntryRecord in documentEntryRecords)
                {
                    purgeDocument(root, documentEntryRecord);
                }
            }
            else
            {
                transformPendingItem(root, pendingItemRecord.ID, registryResponse);
            }

            // Both paths then purge every registry object record, excluding the pending item
            // record, so partly registered metadata is removed from the community.
            RegistryObjectPurge purger = new RegistryObjectPurge(root.DataAccessRoot, communityID);
            IEnumerable<ITransactionRecord> registryObjectRecords =
                transactionRecords.ExcludeItems(pendingItemRecord);

            IHEWriter.WriteDebug(
                () => FormattableString.Invariant(
                    $"Begin the purge of {registryObjectRecords.Count()} registry objects in community with ID: {communityID}."));

            foreach (var record in registryObjectRecords)
            {
                purger.Purge(record);
            }

            IHEWriter.WriteDebug($"Completed registry object purge in community with ID: {communityID}.");
        }

        /// <summary>
        /// Loads the IPendingItem objects that match the document ID if any.
        /// </summary>
        /// <param name="root">Data access root.</param>
        /// <param name="documentID">Document ID to find.</param>
        /// <returns>Collection of IHEPendingItem objects matching the document ID.</returns>
        internal static IEnumerable<IHEPendingItem> FromDocumentID(IDataAccessRoot root, long documentID)
        {
            return root.PendingItemDataAccess.FromDocumentID(documentID);
        }

        /// <summary>
        /// Failures here are logged on the transaction and the method returns instead of throwing,
        /// so the caller's loop still tries the remaining document entries.
        /// </summary>
        private static void purgeDocument(TransactionRoot root, ITransactionRecord documentEntryRecord)
        {
            IRepositoryDocument repositoryDocument = IHERepositoryDocument.FromID(root.DataAccessRoot, documentEntryRecord.ID);
            // A missing repository document leaves only the entry ID to report, so the document,
            // revision and file type fields are not set on the transaction.
            if (repositoryDocument == null)
            {
                string description = FormattableString.Invariant($"Unable to locate repository document with document entry ID: {documentEntryRecord.ID}");

                root.Transaction.ErrorMessage = description;
                root.Transaction.ErrorType = IHEStatusType.Failure;

                IHEEventLog.LogIHEEvent(root);

                return;
            }

            ICoreDocumentWrapper coreDocument = root.DataAccessRoot.CoreWrapper.LoadDocument(root.DataAccessRoot, repositoryDocument.DocumentID);
            if (coreDocument == null)
            {
                string description = FormattableString.Invariant($"Could not purge document with ID: {repositoryDocument.DocumentID}");

                root.Transaction.FileTypeID = repositoryDocument.FileTypeID;
                root.Transaction.RevisionID = repositoryDocument.RevisionID;
                root.Transaction.DocumentID = repositoryDocument.DocumentID;
                root.Transaction.ErrorType = IHEStatusType.Failure;
                root.Transaction.ErrorMessage = description;

                IHEEventLog.LogIHEEvent(root);

                return;
            }

            // The purge runs only when both the repository document and its core document were
            // found.
            coreDocument.Purge(root.DataAccessRoot);
        }

        /// <summary>
        ///     Logs the registry errors that occurred and transforms the pending item.
        /// </summary>
        /// <param name="root">Transaction root object.</param>
        /// <param name="pendingItemID">The ID of the pending item that is being inserted into the database.</param>
        /// <param name="registryResponse">Registry Response Received.</param>
        private static void transformPendingItem(TransactionRoot root, long pendingItemID, IRegistryResponse registryResponse)
        {
            // If the item was already deleted or moved, there is nothing to change, so the method
            // returns.
            IPendingItem pendingItem = FromID(root.DataAccessRoot, pendingItemID);
            if (pendingItem == null)
            {
                return;
            }

            switch (registryResponse.StatusType)
            {
                // Registry, metadata, document and duplicate errors are final for this item, so it
                // goes to the orphaned items instead of being retried.
                case IHEStatusType.RegistryException:
                case IHEStatusType.MetadataException:
                case IHEStatusType.InvalidDocument:
                case IHEStatusType.RepositoryException:
                case IHEStatusType.DocumentRejected:
                case IHEStatusType.DuplicateDocument:
                    IHEOrphanItem.SendToOrphanedItems(root, pendingItem, registryResponse);
                    break;
                // A connection failure is the only status that keeps the item. Setting it to
                // NotReady leaves it for a later attempt, and its errors are still logged.
                case IHEStatusType.ConnectionFailure:
                    pendingItem.SetPendingItemStatus(root.DataAccessRoot, IHEStatusType.NotReady);
                    pendingItem.LogErrors(root, registryResponse);
                    break;
                // Any other status keeps the item in its current state and only logs the errors.
                default:
                    IHEWriter.WriteError($"Unhandled error IHEStatusType: {registryResponse.StatusType} for pending item with document ID: {pendingItem.DocumentID} in community: {pendingItem.CommunityID}.");
                    IHEEventLog.LogRegistryErrors(root, registryResponse.RegistryErrors);
                    break;
            }
        }

        /// <summary>
        /// Check to see if the insert came from work flow.
        /// </summary>
        /// <param name="root">Data access root.</param>
        /// <param name="community">Current community.</param>
        /// <returns>A value indicating whether or not it passes.</returns>
        public bool CheckWorkFlowSetting(IDataAccessRoot root, ICommunity community)
        {
            // When registration is delayed, an item is only kept if it came from workflow or its
            // document is already registered. Any other item is deleted here, and false stops
            // processing.
            if (community.IsRegistrationDelayed && !IsWorkflowEventType && !IHERepositoryDocument.DocumentExists(root, DocumentID))
            {
                IHEWriter.WriteInfo($"New items in this community can only be added through Work Flow. This item will not be processed.");

                DeletePendingItem(root, ID);

                return false;
            }

            return true;
        }

        /// <summary>
        ///     Resets a pending item to be complete with a new revision.
        /// </summary>
        /// <param name="root">Data Access Root.</param>
        /// <param name="revisionID">The new RevisionID to use.</param>
        public void ResetPendingItemWithNewRevision(IDataAccessRoot root, long revisionID)
        {
            root.PendingItemDataAccess.ResetPendingItemWithNewRevision(revisionID, this.CommunityID, this.ID);
        }

        /// <summary>
        ///     Sets up an ICoreDocument for streaming and returns the file name.
        /// </summary>
        /// <param name="root">Transaction root.</param>
        /// <param name="coreDocument">ICoreDocument implementation.</param>
        /// <param name="streamingProvider">Streaming provider type.</param>
        /// <returns>The file name of the streaming file.</returns>
        public string GetStreamedDocumentId(
            TransactionRoot root,
            ICoreDocumentWrapper coreDocument,
            IStreamingProvider streamingProvider)
        {
            Guard.VerifyArgumentNotNull(coreDocument, nameof(coreDocument));

            // The item is orphaned before each throw, so a streaming failure never leaves it
            // pending.
            Action<string> failAction = errorMessage => IHEOrphanItem.SendToOrphanedItems(
                                                            root,
                                                            this,
                                                            errorMessage,
                                                            IHEStatusType.Failure);
            try
            {
                var fileName = coreDocument.SetupDocumentDownload(root.DataAccessRoot, streamingProvider, RevisionID, FileTypeID);
                // A null or blank file name counts as a failure, the same as an exception, and
                // falls through to the orphan-and-throw below.
                if (!string.IsNullOrWhiteSpace(fileName))
                {
                    return fileName;
                }
            }
            catch (Exception e)
            {
                // The orphan step comes before logging and rethrowing. This lets the exception's
                // message become the orphan reason, while the original exception is still wrapped
                // in the RepositoryException.
                failAction.Invoke(e.Message);
                IHEWriter.WriteError(e, true);
                throw new RepositoryException(e);
            }

            string message = FormattableString.Invariant($"Unable to setup document streaming for document: {DocumentID} with revision: {RevisionID} and file type: {FileTypeID}");
            failAction.Invoke(message);
            throw new RepositoryException(message, IHEStatusType.RepositoryException);
        }

        /// <summary>
        ///     Gets message data from a given document, and then converts it into an IRegistyObjectList.
        /// </summary>
        /// <param name="root">Transaction root object.</param>
        /// <param name="coreDocument">ICoreDocument object instance.</param>
        /// <param name="docRelationship">The document relationship.</param>
        /// <param name="hashSize">An IHashSize implementation.</param>
        /// <param name="community">Current community.</param>
        /// <returns>A <see cref="IRegistryObjectListContainer"/> containing the populated list and document relationship.</returns>
        public IRegistryObjectListContainer GetTransactionData(
            TransactionRoot root,
            ICoreDocumentWrapper coreDocument,
            IDocumentRelationship docRelationship,
            IHashSize hashSize,
            ICommunity community)
        {
            Guard.VerifyArgumentNotNull(coreDocument, nameof(coreDocument));
            Guard.VerifyArgumentNotNull(community, nameof(community));

            // The same failure object is shared by both validators and the resolver properties.
            // Any of them can therefore report a failed validation against this pending item.
            var transactionFailure = new OutboundTransactionFailure(root, this);
            RuleValueValidation ruleValueValidation = new RuleValueValidation(root.DataAccessRoot, transactionFailure);
            FieldValueValidation fieldValueValidation = new FieldValueValidation(root.DataAccessRoot, transactionFailure);

            // RegistryObjects starts empty, and every attribute tree below appends to this one
            // collection. That collection becomes the registry object list that is returned.
            IResolverProperties resolverProperties = new ResolverProperties()
            {
                Community = community,
                TransactionRoot = root,
                PendingItem = this,
                Document = coreDocument,
                RegistryObjects = new System.Collections.ObjectModel.Collection<IRegistryObject>(),
                RuleValueValidation = ruleValueValidation,
                FieldValueValidation = fieldValueValidation,
                DocumentRelationship = docRelationship,
                HashSize = hashSize,
                FailedValidation = transactionFailure
            };

            IReadOnlyDictionary<AttributeContextType, IEnumerable<IRule>> ruleSets = IHERule.GetOutboundRuleSets(
                root.DataAccessRoot,
                this.CommunityID);

            // Relationship rules are kept apart so they run only when a document relationship
            // exists, and they run after all other rule sets.
            var nonRelationshipRuleSets = ruleSets.Where(kvp => kvp.Key != AttributeContextType.Relationship)
                .Select(kvp => kvp.Value);

            Action<IEnumerable<IRule>> addToTree = (rules) =>
            {
                IDictionary<IRule, IAttribute> ruleAttMap =
                    IHEAttribute.MapRulesToAttributes(root.DataAccessRoot, rules, this.CommunityID);
                // A rule set with no mapped attributes is skipped with a warning, and the
                // remaining rule sets are still processed.
                if (!ruleAttMap.Any())
                {
                    IHEWriter.WriteWarning(
                        $"No rules could be mapped to attributes. Verify rule configuration.");
                    return;
                }

                AttributeNode metaData =
                    IHEAttribute.CreateAttributeTree(ruleAttMap);

                metaData.BuildAndAddRoot(resolverProperties);
            };

            foreach (IEnumerable<IRule> ruleSet in nonRelationshipRuleSets)
            {
                addToTree(ruleSet);
            }

            // Without a relationship, no association metadata is built.
            if (docRelationship != null)
            {
                var relationshipRules = ruleSets.FirstOrDefault(kvp => kvp.Key == AttributeContextType.Relationship).Value;
                addToTree(relationshipRules);
            }

            var registryObjectList = new RegistryObjectListModel();
            registryObjectList.RegistryObjects = resolverProperties.RegistryObjects;

            // Direct address values are set after the registry object list is complete, because
            // the resolver works on that finished list. This happens only for XDR communities.
            if (community.IsXDRCommunity)
            {
                var directAddressProcessor = DirectAddressRulesFactory.GetOutboundDirectAddressRules(root.DataAccessRoot, this.CommunityID);
                DirectAddressValueResolver directAddressResolver = new DirectAddressValueResolver();
                directAddressResolver.SetDirectAddressValues(root.DataAccessRoot, resolverProperties, registryObjectList, directAddressProcessor);
            }

            // The relationship is read back from the resolver properties rather than from the
            // parameter, so the returned container holds whatever value the properties have after
            // the rules ran.
            return new RegistryObjectListContainer()
            {
                DocumentRelationship = resolverProperties.DocumentRelationship,
                RegistryObjectList = registryObjectList
            };
        }

        /// <summary>
        /// Gets the document relationship for the document. Will return null if there is no association type.
        /// </summary>
        /// <param name="root">Transaction root</param>
        /// <param name="processor">The document relationship processor to use.</param>
        /// <returns>An <see cref="IDocumentRelationship"/> with valid values, or null if no association type.</returns>
        public IDocumentRelationship GetDocumentRelationship(
            TransactionRoot root,
            IDocumentRelationshipProcessor processor)
        {
            Guard.VerifyArgumentNotNull(processor, nameof(processor));

            var repDoc = processor.GetRelatedDocument();

            // A null result means the document is sent without an association. It is not an error.
            if (repDoc == null)
            {
                IHEWriter.WriteDebug($"No document relationship found for document with ID: [{this.DocumentID}] in community: [{this.CommunityID}]");
                return null;
            }

            var associationTypeResult = processor.FindAssociationType(repDoc);

            // If the document is already registered with a higher revision, this older revision
            // must not be sent. The item is logged and deleted, and the throw stops the current
            // transaction.
            if (associationTypeResult.AlreadyRegistered)
            {
                var description = FormattableString.Invariant($"Document [{this.DocumentID}] with revision [{this.RevisionID}] is already registered with a higher revision: [{repDoc.RevisionID}]");

                LogAndDelete(root, IHEStatusType.DocumentResubmitted, description);

                throw new RepositoryException(description, IHEStatusType.RegistryException);
            }

            var entry = repDoc.LoadDocumentEntry(root.DataAccessRoot);

            // When the related entry is missing, the document is sent without a relationship
            // instead of failing.
            if (entry == null)
            {
                IHEWriter.WriteWarning(FormattableString.Invariant($"Could not find DocumentEntry with ID: [{repDoc.DocumentEntryID}] needed to build Document Relationship Association."));
                return null;
            }

            return processor.GetRelationshipBuilder(root, repDoc, entry, associationTypeResult).Build();
        }

        /// <summary>
        ///     Creates a new IHEDocumentModel instance.
        /// </summary>
        /// <param name="parents">Collection of parent registry objects to search for parent uuid.</param>
        /// <param name="streamedFileKey">The streamed file key.</param>
        /// <returns>A new IHEDocumentModel.</returns>
        public IHEDocumentModel CreateDocumentModel(IEnumerable<IRegistryObject> parents, string streamedFileKey)
        {
            // Both arguments are required. An empty parent collection is allowed by these checks.
            Guard.VerifyArgumentNotNull(parents, nameof(parents));
            Guard.VerifyArgumentNotNull(streamedFileKey, nameof(streamedFileKey));

            var attributeSearch = new AttributeSearch();
            var parentEntryUUID = attributeSearch.FindParentEntryUUID(parents, AttributeContextType.DocumentEntry);

            return new IHEDocumentModel(streamedFileKey, parentEntryUUID);
        }

        /// <summary>
        ///     Logs the exception and deletes the pending item from the database.
        /// </summary>
        /// <param name="root">Transaction root object.</param>
        /// <param name="subAction">Sub Action type.</param>
        /// <param name="message">Error message.</param>
        public void LogAndDelete(TransactionRoot root, IHEStatusType subAction, string message)
        {
            // The event is logged before the delete, so the log entry is written even if the
            // delete fails.
            this.logEvent(root, subAction, message);

            DeletePendingItem(root.DataAccessRoot, this.ID);
        }

        public void LogAndDelete(TransactionRoot root, IRegistryResponse registryResponse)
        {
            // The registry status becomes the transaction's error type before the errors are
            // logged.
            this.LogErrors(root, registryResponse);
            DeletePendingItem(root.DataAccessRoot, this.ID);
        }

        public void LogErrors(TransactionRoot root, IRegistryResponse registryResponse)
        {
            root.Transaction.ErrorType = registryResponse.StatusType;
            IHEEventLog.LogRegistryErrors(root, registryResponse.RegistryErrors);
        }

        /// <summary>
        ///     Sets the status for the pending item.
        /// </summary>
        /// <param name="root">The Data Access Root.</param>
        /// <param name="status">The status to set the pending item to.</param>
        public void SetPendingItemStatus(IDataAccessRoot root, IHEStatusType status)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));

            // The database is updated first, so the in-memory status and date change only if that
            // call returns normally.
            root.PendingItemDataAccess.SetIHEPendingItemStatus(this.ID, this.CommunityID, status);
            this.Status = status;
            this.LastModifiedDate = DateTimeProvider.Instance.DataSourceTime;
        }

        /// <summary>
        ///     Get the hash and file size of the document.
        /// </summary>
        /// <param name="root">Transaction root object.</param>
        /// <param name="provider">Streaming provider object.</param>
        /// <param name="streamedFileKey">Streaming file key.</param>
        /// <returns>Document byte size and hash.</returns>
        public IHashSize GetDocumentHashAndFileSize(
            TransactionRoot root,
            IStreamingProvider provider,
            string streamedFileKey)
        {
            // The size is checked before the hash and size are returned. A document with no bytes
            // never reaches metadata building.
            var hashSize = provider.GetHashSizeFromStreamedFile(streamedFileKey);

            verifyDocumentByteData(root, hashSize);

            return hashSize;
        }

        private void logEvent(TransactionRoot root, IHEStatusType statusType, string message)
        {
            // The same message goes to the writer and to the transaction, which is then logged as
            // an IHE event.
            IHEWriter.WriteInfo($"{message}");
            root.Transaction.ErrorMessage = message;
            root.Transaction.ErrorType = statusType;
            IHEEventLog.LogIHEEvent(root);
        }

        private void verifyDocumentByteData(TransactionRoot root, IHashSize hashSize)
        {
            // Only a positive size passes. A size of zero or less orphans the item with
            // ByteDataFailure and then throws.
            if (hashSize.Size > 0)
            {
                return;
            }

            var message = FormattableString.Invariant($"No byte data found for document: [{this.DocumentID}].");

            IHEOrphanItem.SendToOrphanedItems(root, this, message, IHEStatusType.ByteDataFailure);

            throw new MissingDocumentByteDataException(message);
        }

        /// <summary>
        ///     Inserts this pending item into the database.
        /// </summary>
        /// <param name="root">Data access root for database information retrieval.</param>
        public void Insert(IDataAccessRoot root)
        {
            root.PendingItemDataAccess.InsertPendingItem(this);
        }

        /// <summary>
        ///     Gets current Pending Item's model implementation.
        /// </summary>
        /// <returns>IHEPendingItemModel object.</returns>
        public Common.Core.MedicalRecords.IHE.IHEPendingItemModel GetModel()
        {
            return new Common.Core.MedicalRecords.IHE.IHEPendingItemModel()
            {
                ID = this.ID,
                DocumentID = this.DocumentID,
                FileTypeID = this.FileTypeID,
                RevisionID = this.RevisionID,
                EndPointID = this.EndPointID,
                CommunityID = this.CommunityID,
                Status = this.Status,
                Flags = this.Flags,
                LastModifiedDate = this.LastModifiedDate
            };
        }

        /// <summary>
        /// Gets the record of the requested rendition with the provided revision ID the document.
        /// </summary>
        /// <param name="root">Transaction root.</param>
        /// <param name="coreDocument">Document instance.</param>
        /// <returns>The document rendition.</returns>
        public ICoreRenditionWrapper GetDocumentRendition(TransactionRoot root, ICoreDocumentWrapper coreDocument)
        {
            try
            {
                return coreDocument.GetDocumentRendition(this.RevisionID, this.FileTypeID);
            }
            catch (Exception e)
            {
                // A failure to load the rendition removes the pending item before the exception is
                // rethrown. The bare throw keeps the original stack trace.
                LogAndDelete(root, IHEStatusType.HandledPurge, e.Message);
                throw;
            }
        }
    }
}
