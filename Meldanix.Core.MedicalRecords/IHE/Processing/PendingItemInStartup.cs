/*
 * Cleans up a pending item and resets it. The injected finder builds the transaction records for
 * the item, and the injected purger removes each one. The item's status is then set back to
 * Notprocesse through the data access root. Which records are found and how they are removed is
 * decided by those collaborators, not here. Purging runs before the status reset, so an exception
 * from the finder or the purger stops the method and leaves the status unchanged.
 */
using System;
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
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Common.Core.MedicalRecords.IHE.Model.Interfaces;
using Meldanix.Common.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing.PendingItemStartup;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.IHE.Processing
{
    internal sealed class PendingItemInStartup : IPendingItemInStartup
    {
        private readonly IRegistryObjectPurge _purger;
        private readonly IDataAccessRoot _root;
        private readonly ITransactionRecordFinder _finder;
        private readonly IPendingItem _pendingItem;

        public PendingItemInStartup(IDataAccessRoot root, IPendingItem item, long communityID, 
            ITransactionRecordFinder finder, IRegistryObjectPurge purger)
        {
            // communityID must be above zero, but it is only checked and never stored; the log
            // messages read the community from the pending item instead.
            Guard.VerifyArgumentGreaterThanZero(communityID, nameof(communityID));
            Guard.VerifyArgumentNotNull(root, nameof(root));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(finder, nameof(finder));
            Guard.VerifyArgumentNotNull(purger, nameof(purger));

            _root = root;
            _purger = purger;
            _pendingItem = item;
            _finder = finder;
        }

        public void CleanAndResetItem()
        {
            IHEWriter.WriteDebug($"Begin clean up of unregistered rows associated with pending item: [{_pendingItem.ID}] in community: [{_pendingItem.CommunityID}].");
            // BuildTransactionRecords is called once per clean-up, and purge enumerates the
            // resulting sequence exactly once.
            purge(_finder.BuildTransactionRecords(_pendingItem));
            IHEWriter.WriteDebug($"Finished clean up of unregistered rows from pending item: [{_pendingItem.ID}] in community: [{_pendingItem.CommunityID}].");
            // This is reached only after every record has been purged. If the finder returns an
            // empty sequence, nothing is purged but the item is still reset.
            _pendingItem.SetPendingItemStatus(_root, IHEStatusType.Notprocesse);
            IHEWriter.WriteDebug($"The Pending item: [{_pendingItem.ID}] in community: [{_pendingItem.CommunityID}] has been reset.");
        }

        private void purge(IEnumerable<ITransactionRecord> transactionRecords)
        {
            Guard.VerifyArgumentNotNull(transactionRecords, nameof(transactionRecords));

            foreach (ITransactionRecord record in transactionRecords)
            {
                _purger.Purge(record);
            }
        }
    }
}
