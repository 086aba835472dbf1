/*
 * Metadata transaction operation for repository storage whose rollback discards the documents
 * stored so far. The base class receives the purge object's repository documents as the documents
 * this operation covers. OnRollback purges and clears all uncommitted documents first and then
 * always throws RepositoryException with RepositoryError.
 */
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
using System;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Base;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class RepositoryTransactionOperation : MetadataTransactionBase
    {
        private readonly IPurgeUncommittedDocuments _purge;

        public RepositoryTransactionOperation(IIHETransactionData transactionData, IPurgeUncommittedDocuments purge)
            : base(transactionData, purge.RepositoryDocuments)
        {
            Guard.VerifyArgumentNotNull(purge, "purge");
            _purge = purge;
        }

        public override void OnRollback()
        {
            // Runs before the throw so stored files are removed first; if purging throws, that
            // exception propagates in place of the RepositoryException.
            _purge.PurgeAndClearAllDocuments();

            throw new RepositoryException(
                FormattableString.Invariant(
                    $"A database error prevented the storage of metadata for a transaction with submission set unique ID: [{TransactionData.SubmissionSet.UniqueId}]."),
                IHEStatusType.RepositoryError);
        }
    }
}
