/*
 * Gathers the IDs of registry records already stored for the document a pending item refers to,
 * each tagged with a record type. BuildTransactionRecords first finds the repository document
 * matching the item's document ID, file type and revision; without one it returns an empty list.
 * Otherwise three helpers append to one shared list in a fixed order: the document entry, then the
 * submission set and its has-member association, then any document relationship association. A
 * lookup that finds nothing is skipped, so the result holds zero to four records.
 */
using System;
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
namespace Meldanix.Core.MedicalRecords.IHE.Processing.PendingItemStartup
{
    using System.Collections.Generic;
    using System.Linq;

    using Common;
    using Common.Core.MedicalRecords.IHE;
    using Common.Core.MedicalRecords.IHE.Model;
    using Common.Core.MedicalRecords.IHE.Model.Interfaces;
    using Data.Interfaces;
    using IHE.Interfaces;
    using Interfaces;

    using static Common.MedicalRecords.IHE.IHEWriter;

    /// <summary>
    /// This is the <see cref="TransactionRecordFinder"/> implementation of the <see cref="ITransactionRecordFinder"/> interface. This implementation
    /// is intended to find all the transaction records that pertain to the existing document entry created from the given <see cref="IPendingItem"/>.
    /// </summary>
    internal sealed class TransactionRecordFinder : ITransactionRecordFinder
    {
        private readonly IDataAccessRoot _root;

        /// <summary>
        /// Initializes a new instance of the <see cref="TransactionRecordFinder"/> class.
        /// </summary>
        /// <param name="root">The <see cref="IDataAccessRoot"/> used.</param>
        public TransactionRecordFinder(IDataAccessRoot root)
        {
            Guard.VerifyArgumentNotNull(root, nameof(root));
            _root = root;
        }

        #region Implementation of ITransactionRecordFinder

        /// <summary>
        /// Used to build the bridge transaction records that represent the transaction data related to the given <see cref="IPendingItem"/>.
        /// </summary>
        /// <param name="pendingItem">The <see cref="IPendingItem"/> to use.</param>
        /// <returns>An <see cref="IEnumerable{ITransactionRecord}"/> that will map to related records in the document entry transaction.</returns>
        public IEnumerable<ITransactionRecord> BuildTransactionRecords(IPendingItem pendingItem)
        {
            Guard.VerifyArgumentNotNull(pendingItem, nameof(pendingItem));

            // Returned as is when no repository document matches, so callers get an empty
            // collection rather than null.
            ICollection<ITransactionRecord> transactionRecords = new List<ITransactionRecord>();

            IRepositoryDocument repositoryDocument = doesRepositoryDocumentExist(pendingItem);

            if (repositoryDocument == null)
            {
                return transactionRecords;
            }

            // The order of these calls sets the order of records in the result; each helper adds
            // nothing when its lookup finds no row.
            addDocumentEntryRecord(pendingItem, repositoryDocument, transactionRecords);
            addDocumentEntryHasMemberRecord(pendingItem, repositoryDocument, transactionRecords);
            addDocumentRelationshipRecord(pendingItem, repositoryDocument, transactionRecords);

            return transactionRecords;
        }
        /// <summary>
        /// Only the container's ID and the record type are kept; both the has-member and the
        /// relationship association use the Association type, so they are told apart only by ID.
        /// </summary>
        private void addRecord(IEntryUUIDContainer container, IHERecordType type,
            ICollection<ITransactionRecord> transactionRecords)
        {
            TransactionRecordModel record = new TransactionRecordModel();
            record.ID = container.ID;
            record.RecordType = type;
            transactionRecords.Add(record);
        }
        private void addDocumentEntryRecord(IPendingItem pendingItem, IRepositoryDocument repositoryDocument,
            ICollection<ITransactionRecord> transactionRecords)
        {
            // The entry is found through the repository document's DocumentEntryID, not through
            // the pending item.
            IDocumentEntry entry = IHEDocumentEntry.FromID(_root, repositoryDocument.DocumentEntryID);

            if (entry == null)
            {
                return;
            }

            WriteDebug(
                $"Found Document Entry: [{entry.ID}] in community: [{pendingItem.CommunityID}] from pending item: [{pendingItem.ID}].");

            addRecord(entry, IHERecordType.DocumentEntry, transactionRecords);
        }

        private void addDocumentEntryHasMemberRecord(IPendingItem pendingItem, IRepositoryDocument repositoryDocument,
            ICollection<ITransactionRecord> transactionRecords)
        {
            // The has-member association links a submission set, its source, to this entry;
            // without it neither the submission set nor the association is recorded.
            IAssociation hasMember = IHEAssociation.GetDocumentEntryHasMember(_root, repositoryDocument.DocumentEntryID);

            if (hasMember == null)
            {
                return;
            }

            // A missing submission set does not stop the has-member association from being added
            // below.
            IHESubmissionSet submissionSet = IHESubmissionSet.FromID(_root, hasMember.SourceID);

            if (submissionSet != null)
            {
                WriteDebug(
                    $"Found Submission Set: [{submissionSet.ID}] in community: [{pendingItem.CommunityID}] from pending item: [{pendingItem.ID}] with document ID: [{pendingItem.DocumentID}] using the Document Entry ID: [{repositoryDocument.DocumentEntryID}].");

                addRecord(submissionSet, IHERecordType.SubmissionSet, transactionRecords);
            }

            WriteDebug(
                $"Found Has Member: [{hasMember.ID}] in community: [{pendingItem.CommunityID}] from pending item: [{pendingItem.ID}] with document ID: [{pendingItem.DocumentID}] using the Document Entry ID: [{repositoryDocument.DocumentEntryID}].");

            addRecord(hasMember, IHERecordType.Association, transactionRecords);
        }

        private void addDocumentRelationshipRecord(IPendingItem pendingItem, IRepositoryDocument repositoryDocument,
            ICollection<ITransactionRecord> transactionRecords)
        {
            // Looks for a relationship association whose source is this entry; at most one is
            // added.
            IAssociation relationship = IHEAssociation.GetDocumentRelationshipBySourceID(_root,
                repositoryDocument.DocumentEntryID);

            if (relationship == null)
            {
                return;
            }

            WriteDebug(
                $"Found Document Relationship: [{relationship.ID}] in community: [{pendingItem.CommunityID}] from pending item: [{pendingItem.ID}] using the Document Entry ID: [{repositoryDocument.DocumentEntryID}].");

            addRecord(relationship, IHERecordType.Association, transactionRecords);
        }

        private IRepositoryDocument doesRepositoryDocumentExist(IPendingItem pendingItem)
        {
            // Several repository documents can share a document ID, one per revision and file
            // type; only the first whose file type and revision both equal the pending item's is
            // used. For example, with rows for revisions 1 and 2, a pending item at revision 2
            // selects the revision 2 row of the same file type.
            IRepositoryDocument document =
                IHERepositoryDocument.FromDocumentID(_root, pendingItem.DocumentID).FirstOrDefault(
                    d => d.FileTypeID == pendingItem.FileTypeID && d.RevisionID == pendingItem.RevisionID);

            // A miss is only logged at debug level; the null return makes BuildTransactionRecords
            // return the empty list.
            if (document == null)
            {
                WriteDebug(
                    $"No repository document found with ID: [{pendingItem.DocumentID}] , Rendition: [{pendingItem.FileTypeID}] , Revision: [{pendingItem.RevisionID}] in community: [{pendingItem.CommunityID}].");
            }

            return document;
        }

        #endregion
    }
}
