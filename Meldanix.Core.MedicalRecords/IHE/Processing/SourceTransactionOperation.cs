/*
 * Metadata transaction operation for source-side processing of a single repository document, which
 * is wrapped as a one-item sequence for the base class. OnRollback does no cleanup. It always
 * throws RepositoryException with InternalError, and the message names the pending item's document
 * ID and the community's name and ID.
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
    internal sealed class SourceTransactionOperation : MetadataTransactionBase
    {
        /// <summary>
        /// Used only to name the community in the rollback message.
        /// </summary>
        private readonly ICommunity _community;
        /// <summary>
        /// Supplies the document ID quoted in the rollback message.
        /// </summary>
        private readonly IPendingItem _pendingItem;

        public SourceTransactionOperation(IIHETransactionData transactionData, IRepositoryDocument repositoryDocument,
            ICommunity community, IPendingItem pendingItem)
            : base(transactionData, repositoryDocument.AsEnumerable())
        {
            Guard.VerifyArgumentNotNull(community, "community");
            Guard.VerifyArgumentNotNull(pendingItem, "pendingItem");

            _pendingItem = pendingItem;
            _community = community;
        }

        public override void OnRollback()
        {
            // Unlike the repository operation, this rollback removes nothing before throwing, so
            // any stored document is left in place.
            throw new RepositoryException(
                FormattableString.Invariant(
                    $"Unable to store metadata for document: [{_pendingItem.DocumentID}] in community: [{_community.CommunityName}] ({_community.ID}) during souce processing."),
                IHEStatusType.InternalError);
        }
    }
}
