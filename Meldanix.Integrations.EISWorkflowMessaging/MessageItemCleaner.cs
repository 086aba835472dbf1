/*
 * Cleans up archived message items in batches of at most MAX_MSGS_PER_RUN. PerformCleanUp reads
 * the batch and collects the positive data and response blob numbers along with every item ID.
 * Separately, it collects the IDs whose type's purge delay has passed since completion. It then
 * deletes blobs and properties in one transaction and purges the ready items in a second one,
 * logging each step only after its transaction commits.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.EISWorkflowMessaging.BusinessObjects;
using TransactionScope = Meldanix.Data.TransactionScope;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class MessageItemCleaner : DataAccessBase
    {
        #region Variables
        internal const long MAX_MSGS_PER_RUN = 1000;
        private string _dataSourceName;
        private Session _session;

        #endregion
        #region Constructors

        internal MessageItemCleaner(string dataSourceName, Session session) : base(dataSourceName)
        {
            _dataSourceName = dataSourceName;
            _session = session;
        }
        #endregion
        internal void PerformCleanUp()
        {
            var dataAccess = new EISMessageItemDataAccess(_session);
            ArchivedMessageItemList archivedMessageItems = dataAccess.GetMessageItemsToCleanUp(EISMessageItemType.GetMessageItemTypes(_dataSourceName), MAX_MSGS_PER_RUN);

            var messageItemsIdsToDelete = new List<long>();
            var dataBlobNumsToDelete = new List<long>();
            var responseBlobNumsToDelete = new List<long>();
            var purgeableMessageItemIds = new List<long>();

            // A null or empty batch ends the run with nothing changed.
            if (archivedMessageItems != null && archivedMessageItems.Any())
            {
                foreach (ArchivedMessageItem item in archivedMessageItems)
                {
                    // Blob numbers of zero or below are not collected, so only positive numbers
                    // are passed on for deletion.
                    if (item.DataBlobNum > 0)
                    {
                        dataBlobNumsToDelete.Add(item.DataBlobNum);
                    }
                    if (item.ResponseBlobNum > 0)
                    {
                        responseBlobNumsToDelete.Add(item.ResponseBlobNum);
                    }
                    // Every item in the batch is listed, whether or not it had a blob. These IDs
                    // drive the blob-number updates and the property deletion.
                    messageItemsIdsToDelete.Add(item.ID);

                    if (IsReadyForPurge(item))
                    {
                        purgeableMessageItemIds.Add(item.ID);
                    }
                }
                // When no item in the batch has a positive blob number, this whole step is
                // skipped, including the property deletion.
                if (dataBlobNumsToDelete.Any() || responseBlobNumsToDelete.Any())
                {
                    DeleteArchivedMessageItemBlobs(dataAccess, messageItemsIdsToDelete, dataBlobNumsToDelete, responseBlobNumsToDelete);
                }

                if (purgeableMessageItemIds.Any())
                {
                    purgeDeletedMessageItems(dataAccess, purgeableMessageItemIds);
                }
            }
        }

        private bool DeleteArchivedMessageItemBlobs(EISMessageItemDataAccess dataAccess, List<long> messageItemsIdsToDelete, List<long> dataBlobNumsToDelete, List<long> responseBlobNumsToDelete)
        {
            bool success = false;

            // The five steps share one scope. An exception before Commit leaves it uncommitted and
            // skips the logging below.
            using (TransactionScope txScope = ObtainTransactionScope())
            {
                // Each blob delete is followed by the matching blob-number update on all listed
                // items: data blobs first, then response blobs, then properties.
                dataAccess.DeleteArchivedMessageItemBlobs(dataBlobNumsToDelete);
                dataAccess.UpdateDataBlobNum(messageItemsIdsToDelete);
                dataAccess.DeleteArchivedMessageItemBlobs(responseBlobNumsToDelete);
                dataAccess.UpdateResponseBlobNum(messageItemsIdsToDelete);
                dataAccess.DeleteMessageItemProps(messageItemsIdsToDelete);

                txScope.Commit();
                success = true;
            }
            if (success)
            {
                foreach (long messageItemID in messageItemsIdsToDelete)
                {
                    EISWorkflowMessagingLogger.LogMessageItemDeleted(this._session, messageItemID);
                }
            }
            return success;
        }

        private bool purgeDeletedMessageItems(EISMessageItemDataAccess dataAccess, List<long> messageItemIDs)
        {
            bool success = false;

            // This uses a scope separate from the blob step, and the purge is logged as one entry
            // for the whole ID list.
            using (TransactionScope txScope = ObtainTransactionScope())
            {
                dataAccess.PurgeDeletedMessageItems(messageItemIDs);
                txScope.Commit();
                success = true;
            }

            if (success)
            {
                EISWorkflowMessagingLogger.LogMessageItemsPurged(this._session, messageItemIDs);
            }
            return success;
        }

        private bool IsReadyForPurge(ArchivedMessageItem messageItem)
        {
            // Worked example: an item completed at 10:00:00 with PurgeAfterNumSecs 3600 gives
            // 11:00:00. The item is purgeable once the data source clock reads 11:00:00 or later.
            long purgeSeconds = EISMessageItemType.FromID(_dataSourceName, messageItem.MessageItemTypeID).PurgeAfterNumSecs;
            var completedDate = messageItem.CompletedDate;
            var currentDate = DataSource.GetDataSourceTime(_dataSourceName);

            return (completedDate.AddSeconds(purgeSeconds) <= currentDate);
        }

    }
}
