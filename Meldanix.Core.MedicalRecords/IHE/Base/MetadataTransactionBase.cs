/*
 * Writes the records of one metadata registry transaction through an ITransactionDataAccess.
 * BeginTransaction walks the transaction data in a fixed sequence: every document entry, then
 * every association, then the single submission set. For each of these it inserts the parent row
 * and then the rows projected from its codes and attributes. Subclasses supply OnRollback and read
 * the transaction data through the protected property.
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
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Base
{
    /// <inheritdoc />
    public abstract class MetadataTransactionBase : ITransactionOperation
    {
        private readonly IEnumerable<IRepositoryDocument> _repositoryDocuments;

        /// <summary>
        /// Base class for all Metadata registry transactions.
        /// </summary>
        /// <param name="transactionData">Data passed into the transaction.</param>
        /// <param name="repoDocs"><see cref="IRepositoryDocument"/> objects to update in the repository post-transction.</param>
        protected MetadataTransactionBase(
            IIHETransactionData transactionData,
            IEnumerable<IRepositoryDocument> repoDocs)
        {
            // Both arguments are required; the transaction data itself is only walked when
            // BeginTransaction runs, not at construction.
            Guard.VerifyArgumentNotNull(repoDocs, nameof(repoDocs));
            Guard.VerifyArgumentNotNull(transactionData, nameof(transactionData));

            TransactionData = transactionData;
            _repositoryDocuments = repoDocs;
        }

        /// <summary>
        /// Setup the transaction with the core API.
        /// </summary>
        /// <param name="dataAccess">Data access used to insert the transaction records.</param>
        public void BeginTransaction(ITransactionDataAccess dataAccess)
        {
            foreach (var docEntry in TransactionData.DocumentEntries)
            {
                // Each entry's own row is inserted before the rows projected from its codes and
                // attributes.
                dataAccess.Insert(docEntry.DocumentEntry);

                // The Select projections are lazy, so the code and attribute objects are only read
                // when Insert enumerates them.
                var docEntryCodes = docEntry.Codes.Select(c => c.DocumentEntryXCode);

                dataAccess.Insert(docEntryCodes);

                var docEntryAttrs = docEntry.Attributes.Select(a => a.DocumentEntryXAttribute);

                dataAccess.Insert(docEntryAttrs);
            }

            foreach (var assoc in TransactionData.Associations)
            {
                dataAccess.Insert(assoc.Association);

                var assocCodes = assoc.Codes.Select(c => c.AssociationXCode);

                dataAccess.Insert(assocCodes);

                var assocAttrs = assoc.Attributes.Select(a => a.AssociationXAttribute);

                dataAccess.Insert(assocAttrs);
            }

            // The submission set is a single object and is inserted last, after all entries and
            // associations.
            var submissionSet = TransactionData.SubmissionSet;

            dataAccess.Insert(submissionSet.SubmissionSet);

            var submissionSetCodes =
                submissionSet.Codes.Select(c => c.SubmissionSetXCode);

            dataAccess.Insert(submissionSetCodes);

            var submissionSetAttrs =
                submissionSet.Attributes.Select(a => a.SubmissionSetXAttr);

            dataAccess.Insert(submissionSetAttrs);
        }

        /// <summary>
        /// Subclasses implement rollback; nothing in this class calls it.
        /// </summary>
        public abstract void OnRollback();

        /// <summary>
        /// The transaction data.
        /// </summary>
        protected IIHETransactionData TransactionData { get; }
    }
}
