/*
 * Turns a pending item into an IHE source transaction and then carries that transaction through to
 * commit. TryPerformSourceTransaction validates the item, stamps its identifiers on the shared
 * root.Transaction, loads the document, and may divert to rendition conversion. Otherwise it
 * hashes the streamed content, builds transaction data and returns the records awaiting an XDS
 * commit, with the outcome reported through a status value. ProcessTransactionData turns a
 * registry object list into a submission set, document entries and associations, and links their
 * entry UUIDs in a fixed order. FinalizeTransaction, UpdateAllSymbolicIds and
 * RegisterOnBaseDocument then commit the operation, swap symbolic ids for generated entry UUIDs,
 * and clean up the pending item and document state.
 */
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
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels;
using Meldanix.Common.Core.MedicalRecords.IHE.EbRIMObjectModels.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE.Model;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE
{
    public static class IHETransaction
    {
        /// <summary>
        /// The outcome is carried in Status: SourceError after orphaning or an exception,
        /// SourcePendingConversion once a conversion starts, and SourcePendingXDSCommit with
        /// registry objects, document, records and endpoint filled in when the transaction is ready
        /// to commit.
        /// </summary>
        public static ISourceTransaction TryPerformSourceTransaction(TransactionRoot root, IStreamingProvider provider, IPendingItem pendingItem,
            ICommunity community)
        {
            Guard.VerifyArgumentNotNull(community, nameof(community));

            // SourceInternalError is the default and is returned unchanged for an invalid pending
            // item, a missing document, or a null result from GetTransactionRecords.
            var result = new SourceTransactionProperties { Status = SourceTransactionStatusType.SourceInternalError };

            // We need to attempt pending items even if errors were found for things like bad target folder
            if (!IHEPendingItem.IsValidPendingItem(root.DataAccessRoot, pendingItem, community))
                return result;

            // These identifiers are written before the try block, so they are already on
            // root.Transaction when any later step or the catch handler runs.
            root.Transaction.DocumentID = pendingItem.DocumentID;
            root.Transaction.FileTypeID = pendingItem.FileTypeID;
            root.Transaction.RevisionID = pendingItem.RevisionID;
            root.Transaction.ATNAEvent.CommunityID = community.ID;
            root.Transaction.ATNAEvent.RepositoryUniqueId = community.RepositoryId;
            root.Transaction.ATNAEvent.HomeCommunityId = community.ExternalCommunityID;
            // The event action is chosen from the pending item and community together, not from
            // the transaction alone.
            root.Transaction.SetIHETransactionEvent(
                IHEEventLog.GetEventAction(root.DataAccessRoot, pendingItem, community));

            IHEWriter.WriteInfo(
                $"Begin processing Pending Item with Community ID: {pendingItem.CommunityID} ID: {pendingItem.ID} DocumentID: {pendingItem.DocumentID}.");
            try
            {
                var doc = root.DataAccessRoot.CoreWrapper.LoadDocument(root.DataAccessRoot, pendingItem.DocumentID);
                // A missing document is logged and the pending item deleted with
                // ErrorDocumentDoesNotExist rather than sent to orphaned items, and the status
                // stays SourceInternalError.
                if (doc == null)
                {
                    var err = FormattableString.Invariant($"The document: {pendingItem.DocumentID} was not found.");
                    pendingItem.LogAndDelete(root, IHEStatusType.ErrorDocumentDoesNotExist, err);
                    return result;
                }

                var renditionConverter = new PendingItemRenditionConverter(root, pendingItem, doc, community);
                // When a conversion is required the method always returns here without building
                // transaction data: either the item is orphaned with SourceError because the
                // converter cannot handle it, or the conversion is started and
                // SourcePendingConversion is returned.
                if (renditionConverter.IsConversionRequired())
                {
                    if (!renditionConverter.CanPerformConversion)
                    {
                        var conversionError =
                            FormattableString.Invariant($"Cannot process document with ID: {doc.ID} because its composed of many files.");
                        IHEOrphanItem.SendToOrphanedItems(root, pendingItem, conversionError, IHEStatusType.Cda_XlstConversionErrorComposedOfManyFiles);
                        result.Status = SourceTransactionStatusType.SourceError;

                    }
                    else
                    {
                        renditionConverter.PerformConversion();
                        result.Status = SourceTransactionStatusType.SourcePendingConversion;
                    }
                    return result;
                }

                // Each step below feeds the next: the streamed ID is needed for the hash and size,
                // which the relationship processor and transaction data both take.
                var streamedDocumentID = pendingItem.GetStreamedDocumentId(root, doc, provider);

                var documentHashAndFileSize = pendingItem.GetDocumentHashAndFileSize(root, provider, streamedDocumentID);
                var parser =
                    new ProcessorProvider().CreateDocRelationshipProcessor(root, pendingItem, documentHashAndFileSize);
                var documentRelationship = pendingItem.GetDocumentRelationship(root, parser);
                var transactionData = pendingItem.GetTransactionData(root, doc, documentRelationship, documentHashAndFileSize, community);

                //Anytime we don't have any registry objects we need to not commit the whole transaction.
                if ((transactionData?.RegistryObjectList.RegistryObjects.Any() != true))
                {
                    result.Status = SourceTransactionStatusType.SourceError;
                    IHEOrphanItem.SendToOrphanedItems(root, pendingItem,
                        "No registry objects were created", IHEStatusType.ErrorBadMessage);
                    return result;
                }

                var document = pendingItem.CreateDocumentModel(transactionData.RegistryObjectList.RegistryObjects, streamedDocumentID);

                // The streamed document wraps the hash and size, the document model and the
                // provider so the transaction records can reference the content.
                var iheStreamingProvider = new IHEStreamedDocument(documentHashAndFileSize, document, provider);

                //We create transaction record last, because of the possibility for an error generated by the Doc relationship.
                var transactionRecords = IHEPendingItem.GetTransactionRecords(root, pendingItem, community, transactionData,
                    iheStreamingProvider);

                // Result fields are only filled when records come back, so a null result leaves
                // the default status and no document.
                if (transactionRecords != null)
                {
                    result.Status = SourceTransactionStatusType.SourcePendingXDSCommit;
                    result.RegistryObjectList = transactionData.RegistryObjectList;
                    result.Document = document;
                    result.TransactionRecords = transactionRecords;
                    result.EndpointID = pendingItem.EndPointID;
                }

                IHEWriter.WriteInfo(
                    $"Done processing Pending Item ID: {pendingItem.ID} in Community ID: {pendingItem.CommunityID} with DocumentID: {pendingItem.DocumentID}.");
                return result;
            }
            catch (Exception ex)
            {
                // Any failure inside the try block lands here; the item is re-read by ID so that
                // one already removed from storage is not sent to orphaned items.
                IHEWriter.WriteError(ex);
                if (IHEPendingItem.FromID(root.DataAccessRoot, pendingItem.ID) != null)
                {
                    var exceptionMessage = ex.Message;
                    // Only one level of nesting is unwrapped: the inner exception's message
                    // replaces the outer one when present.
                    if (ex.InnerException != null)
                        exceptionMessage = ex.InnerException.Message;
                    IHEOrphanItem.SendToOrphanedItems(root, pendingItem,
                        exceptionMessage, IHEStatusType.ErrorBadMessage);
                }

                result.Status = SourceTransactionStatusType.SourceError;
                return result;
            }
        }

        /// <summary>
        /// The order of steps matters because entryUUIDContainers grows as it goes. Associations
        /// are created while it holds only document entries and the submission set, then the
        /// associations themselves are added so source and target lookups can also resolve
        /// references to other associations.
        /// </summary>
        public static IIHETransactionData ProcessTransactionData(TransactionRoot root, IEnumerable<IIHEStreamedDocument> iheDocumentList,
            IRegistryObjectList registryObjectList, IRegistryObjectParser parser, ICommunity community)
        {
            Guard.VerifyArgumentNotNull(registryObjectList, nameof(registryObjectList));
            Guard.VerifyArgumentNotNull(community, nameof(community));

            //If IHE_XDR then construct Warnings to inform client of unsupported content.
            if (community.IsXDRCommunity)
                createWarningsForFolders(root, registryObjectList.RegistryObjects);

            var submissionSet = IHESubmissionSet.CreateSubmissionSet(root, parser, registryObjectList, community);
            // Only registry objects in the IheClassification context become document entries; the
            // other contexts are picked up by the association steps.
            var documentEntries = IHEDocumentEntry.CreateDocumentEntries(root, parser,
                registryObjectList.
                RegistryObjects.Where(r => r.Context == AttributeContextType.IheClassification), iheDocumentList, community);

            // Collects every object an association may point at, so IDs can be resolved by entry
            // UUID in the loops below.
            ICollection<IEntryUUIDContainer> entryUUIDContainers = new System.Collections.ObjectModel.Collection<IEntryUUIDContainer>();
            entryUUIDContainers.AddRange(documentEntries);
            entryUUIDContainers.Add(submissionSet);

            //Setting BookServices parent document EntryUUID will get set to the document it points to.
            var documentAssociations = IHEAssociation.CreateAssociations(root, AttributeContextType.IheDocumentRelationship,
                entryUUIDContainers,
                parser,
                registryObjectList.RegistryObjects.Where(r => r.Context == AttributeContextType.IheDocumentRelationship),
                community);

            // Document-relationship warnings are only raised for XDR communities, matching the
            // folder warnings above.
            if (community.IsXDRCommunity)
                checkUnsupportedDocumentRelationships(root, documentAssociations);

            // Has-member associations are built after document associations but before either is
            // added to the container list, so at creation time both see only entries and the
            // submission set.
            var hasMemberAssociations = createHasMemberAssociations(root,
                entryUUIDContainers,
                submissionSet, documentEntries, registryObjectList, parser, community);

            entryUUIDContainers.AddRange(documentAssociations);
            entryUUIDContainers.AddRange(hasMemberAssociations);

            // Must have entryUUIDContainers created above.
            ICollection<IHEAssociation> associations = new System.Collections.ObjectModel.Collection<IHEAssociation>();
            associations.AddRange(hasMemberAssociations);
            associations.AddRange(documentAssociations);
            // Associations of Unknown type are skipped in this loop and both loops below, so their
            // source and target IDs are never populated.
            foreach (var association in associations)
            {
                //We need to set the source first so that the BookServices association target ID will get set
                //if the parent document has already been assigned an EntryUUID
                if (association.AssociationType != AssociationType.Unknown)
                    association.PopulateSourceID(entryUUIDContainers);
            }

            // Has-member targets are resolved after all sources are set, using the full container
            // list.
            foreach (var his in hasMemberAssociations)
            {
                if (his.AssociationType != AssociationType.Unknown)
                    his.PopulateHasMemberTargetID(entryUUIDContainers);
            }

            // Document-relationship targets also receive the data access root, as they may point
            // at documents outside this submission.
            foreach (var documentAssociation in documentAssociations)
            {
                if (documentAssociation.AssociationType != AssociationType.Unknown)
                    documentAssociation.PopulateDocumentRelationshipTargetID(root.DataAccessRoot, entryUUIDContainers);
            }

            // The associations collection holds has-member associations first, then document
            // relationships, and CreateTransactionRecords keeps that order.
            return new IHETransactionData(registryObjectList, iheDocumentList, documentEntries, submissionSet, associations);
        }

        /// <summary>
        /// PerformTransaction runs first; if it throws, no records are created, so returned records
        /// always describe committed rows.
        /// </summary>
        public static ICollection<ITransactionRecord> FinalizeTransaction(IDataAccessRoot root,
            ITransactionOperation operation, IIHETransactionData transactionData)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(operation, nameof(operation));
            Guard.VerifyArgumentNotNull(transactionData, nameof(transactionData));

            root.TransactionDataAccess.PerformTransaction(operation);

            //If we have the value here its because we successfully committed our transaction to the database.
            var transactionRecords = CreateTransactionRecords(transactionData);

            return transactionRecords;
        }

        /// <summary>
        /// Fresh GUIDs come from GuidCreator for the containers' symbolic ids, and each resulting
        /// record pairs a SymbolicId with a NewEntryUUID. With no records there is nothing to
        /// rewrite, and the three updates below are skipped.
        /// </summary>
        public static void UpdateAllSymbolicIds(IRegistryObjectParser parser, IEnumerable<IRegistryObject> registryObjects,
            IIHETransactionData transactionData)
        {
            Guard.VerifyArgumentNotNull(transactionData, nameof(transactionData));
            Guard.VerifyArgumentNotNull(parser, nameof(parser));

            ICollection<IEntryUUIDContainer> entryUUIDContainers = new System.Collections.ObjectModel.Collection<IEntryUUIDContainer>();

            entryUUIDContainers.AddRange(transactionData.DocumentEntries);
            entryUUIDContainers.Add(transactionData.SubmissionSet);
            entryUUIDContainers.AddRange(transactionData.Associations);

            var symbolicIdRecords = IHEDataObject.UpdateSymbolicIds(new GuidCreator(), entryUUIDContainers,
                transactionData.Associations);

            if (!symbolicIdRecords.Any())
                return;

            UpdateLogicalIds(symbolicIdRecords, transactionData.DocumentEntries);
            UpdateSymbolicIds(symbolicIdRecords, transactionData.IHEDocuments);
            parser.UpdateSymbolicIds(symbolicIdRecords, registryObjects);
        }

        /// <summary>
        /// Entries with a blank LogicalId are skipped. Matching ignores case, so a LogicalId of
        /// "Doc01" is replaced by the NewEntryUUID of a record whose SymbolicId is "doc01".
        /// </summary>
        public static void UpdateLogicalIds(IEnumerable<ISymbolicIdRecord> symbolicIdRecords, IEnumerable<IHEDocumentEntry> documentEntries)
        {
            foreach (var docE in documentEntries.Where(de => !string.IsNullOrWhiteSpace(de.LogicalId)))
            {
                // Find the matching Symbolic ID
                symbolicIdRecords.Where(symRec => symRec.SymbolicId.Equals(docE.LogicalId, StringComparison.OrdinalIgnoreCase))
                    .Action(symRec => { docE.LogicalId = symRec.NewEntryUUID; });
            }
        }

        public static void UpdateSymbolicIds(IEnumerable<ISymbolicIdRecord> symbolicIdRecords,
            IEnumerable<IIHEStreamedDocument> IHEDocuments)
        {
            //We only want to check documents not assocations.
            foreach (var streamedDoc in IHEDocuments)
            {
                // FirstOrDefault takes the first case-insensitive match, so with duplicate
                // symbolic ids only the first record applies, and null is passed on when nothing
                // matches.
                var symbolicIdRecord =
                    symbolicIdRecords.FirstOrDefault(
                        symRec => symRec.SymbolicId.Equals(streamedDoc.EntryUUID, StringComparison.OrdinalIgnoreCase));

                streamedDoc.UpdateSymbolicId(symbolicIdRecord);
            }
        }

        /// <summary>
        /// Only the first pending-item record is used for the deletion; availability and
        /// deprecation updates run whether or not one is found.
        /// </summary>
        public static void RegisterOnBaseDocument(IDataAccessRoot root, ICommunity community,
            IEnumerable<ITransactionRecord> transactionRecords)
        {
            var pendingItem = transactionRecords.FirstOrDefault(p => p.RecordType == IHERecordType.IHEPendingItemRecord);
            if (pendingItem != null)
            {
                //Delete Pending Item
                IHEPendingItem.DeletePendingItem(root, pendingItem.ID);
            }

            IHEDocumentEntry.UpdateDocumentAvailability(root, transactionRecords);
            IHEAssociation.DeprecateIHEDocuments(root, community, transactionRecords);
        }

        #region Static Helpers
        /// <summary>
        /// Folder warnings are appended to the shared transaction warnings rather than returned.
        /// </summary>
        private static void createWarningsForFolders(TransactionRoot root, IEnumerable<IRegistryObject> registryObjects)
        {
            var folderWarningGenerator = new FolderWarningGenerator(registryObjects, new AttributeSearch());

            root.Transaction.Warnings.AddRange(folderWarningGenerator.CreateWarnings());
        }

        /// <summary>
        /// Records follow a fixed order, all with the Add action: the submission set, then each
        /// document entry, then each association. One submission set, two entries and three
        /// associations give six records.
        /// </summary>
        private static ICollection<ITransactionRecord> CreateTransactionRecords(IIHETransactionData transactionData)
        {
            ICollection<ITransactionRecord> transactionRecords = new System.Collections.ObjectModel.Collection<ITransactionRecord>();

            // Submission Set
            transactionRecords.Add(createTransactionRecord(IHERecordType.IheSubmissionSetRecord,
                transactionData.SubmissionSet.ID, IHERecordActionType.Add));

            // Document Entries
            foreach (var documentEntry in transactionData.DocumentEntries)
            {
                transactionRecords.Add(createTransactionRecord(IHERecordType.IheDocumentEntryRecord, documentEntry.ID,
                    IHERecordActionType.Add));
            }

            // Associations
            foreach (var association in transactionData.Associations)
            {
                transactionRecords.Add(createTransactionRecord(IHERecordType.IheAssociationRecord,
                    association.ID, IHERecordActionType.Add));
            }

            return transactionRecords;
        }

        /// <summary>
        /// The ID is the stored object's numeric ID, not its entry UUID.
        /// </summary>
        private static ITransactionRecord createTransactionRecord(IHERecordType recordtype, long ID, IHERecordActionType recordAction)
        {
            return new TransactionRecordModel
            {
                RecordType = recordtype,
                ID = ID,
                RecordAction = recordAction
            };
        }

        /// <summary>
        /// Only registry objects in the HasMember context are turned into associations here, and
        /// their types are set before they are returned to the caller.
        /// </summary>
        private static IEnumerable<IHEAssociation> createHasMemberAssociations(TransactionRoot root, ICollection<IEntryUUIDContainer> entryUUIDContainers,
            IEntryUUIDContainer submissionSet, IEnumerable<IEntryUUIDContainer> documentEntries, IRegistryObjectList registryObjectList, IRegistryObjectParser parser, ICommunity community)
        {
            var hasMemberAssociations = IHEAssociation.CreateAssociations(root,
                AttributeContextType.HasMember,
                entryUUIDContainers,
                parser,
                registryObjectList.RegistryObjects.Where(r => r.Context == AttributeContextType.HasMember),
                community);

            setHasMemberAssociationTypes(submissionSet, hasMemberAssociations, documentEntries);

            return hasMemberAssociations;
        }

        /// <summary>
        /// Each association receives the whole has-member collection along with the submission set
        /// and entries, so its type can depend on the other associations as well as on itself.
        /// </summary>
        private static void setHasMemberAssociationTypes(IEntryUUIDContainer submissionSet, IEnumerable<IHEAssociation> hasMemberAssociations,
            IEnumerable<IEntryUUIDContainer> documentEntries)
        {
            foreach (var hasMemberAssociation in hasMemberAssociations)
            {
                hasMemberAssociation.SetHasMemberAssociationType(submissionSet, hasMemberAssociations, documentEntries);
            }
        }

        /// <summary>
        /// Warnings for unsupported document relationships are appended to
        /// root.Transaction.Warnings; the associations themselves are left unchanged.
        /// </summary>
        private static void checkUnsupportedDocumentRelationships(TransactionRoot root, IEnumerable<IAssociation> associations)
        {
            var associationWarningGenerator = new AssociationWarningGenerator(associations);

            root.Transaction.Warnings.AddRange(associationWarningGenerator.CreateWarnings());
        }
        #endregion
    }
}
