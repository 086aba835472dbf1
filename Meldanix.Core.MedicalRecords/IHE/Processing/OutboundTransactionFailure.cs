/*
 * Sends a failed outbound transaction to the orphaned items by implementing the IFailedValidation
 * callback. The transaction root and pending item are captured at construction, and each OnError
 * call passes them to IHEOrphanItem.SendToOrphanedItems along with the error text and status.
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
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    public sealed class OutboundTransactionFailure : IFailedValidation
    {
        private readonly TransactionRoot _transactionRoot;
        private readonly IPendingItem _pendingItem;

        public OutboundTransactionFailure(TransactionRoot root, IPendingItem pendingItem)
        {
            _transactionRoot = root;
            _pendingItem = pendingItem;
        }

        public void OnError(string error, IHEStatusType status)
        {
            // Each call forwards the same root and item; only the error text and status change
            // between calls.
            IHEOrphanItem.SendToOrphanedItems(_transactionRoot, _pendingItem, error, status);
        }
    }
}
