using System;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Public;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// List of available BatchScans in the system.
    /// </summary>
    /// 
    /// <remarks>
    /// This class is generally not designed to be directly
    /// constructed. Instead, you should use the BatchScan
    /// retriever available in coded methods.
    /// </remarks>
    public class BatchScanList : DataObjectList<BatchScan>
    {
        /// <summary>
        /// This enumerated type conatins the columns SortableDataGridView can sort by.
        /// </summary>
        public enum SortColumnType
        {
            /// <summary>
            /// The batch's icon.
            /// </summary>
            Icon,
            /// <summary>
            /// The batch's ID.
            /// </summary>
            BatchID,
            /// <summary>
            /// The batch's name.
            /// </summary>
            BatchName,
            /// <summary>
            /// The batch's queue's name.
            /// </summary>
            QueueName,
            /// <summary>
            /// The batch's start date.
            /// </summary>
            StartDate,
            /// <summary>
            /// The batch's total doc count.
            /// </summary>
            TotalDocs,
            /// <summary>
            /// The batch's number of unindexed documents.
            /// </summary>
            NumToBeIndexed,
            /// <summary>
            /// The bath's status
            /// </summary>
            Status
        }

        /// <summary>
        /// Builds the structure of the List which will be displayed in the list.
        /// </summary>
        /// <returns>The ElementList to display.</returns>
        public Meldanix.Types.ElementList BuildElementList()
        {
            // Each batch becomes one Element whose property names are the keys the display binds
            // to, so renaming a key here detaches that column.
            Meldanix.Types.ElementList retVal = new Meldanix.Types.ElementList("ScannedBatch");
            foreach (BatchScan batch in this)
            {
                Meldanix.Types.Element element = new Meldanix.Types.Element();

                element.SetProperty("BatchName", batch.Name);
                element.SetProperty("BatchID", batch.ID);
                element.SetProperty("StartDate", batch.StartDate);
                element.SetProperty("TotalDocs", batch.TotalDocuments);
                element.SetProperty("NumToBeIndexed", batch.UnindexedDocuments);
                // The icon column always starts empty; nothing in this list fills it, and Sort
                // treats Icon as unsortable.
                element.SetProperty("Icon", string.Empty);

                // The out value for who holds the lock is ignored; only the locked flag is stored.
                LockableItem lockedBy = null;
                element.SetProperty("IsLocked", batch.IsLocked(Common.Core.LockType.Locked, out lockedBy));

                // Queue properties are set only when the batch has a queue, so rows for batches
                // without one simply lack QueueName, QueueID, DefaultDocType and the raw scan
                // flags.
                ScanQueue batchScanQueue = batch.ScanQueue;
                if (batchScanQueue != null)
                {
                    element.SetProperty("QueueName", batchScanQueue.NameLocalized);
                    element.SetProperty("QueueID", batchScanQueue.ID);
                    element.SetProperty("DefaultDocType", batchScanQueue.DefaultDocumentTypeID);
                    // The first flag set is stored under "RawScanFlags" with no digit, while the
                    // rest keep their numbers 2 to 7.
                    element.SetProperty("RawScanFlags", batchScanQueue.RawScanFlags1);
                    element.SetProperty("RawScanFlags2", batchScanQueue.RawScanFlags2);
                    element.SetProperty("RawScanFlags3", batchScanQueue.RawScanFlags3);
                    element.SetProperty("RawScanFlags4", batchScanQueue.RawScanFlags4);
                    element.SetProperty("RawScanFlags5", batchScanQueue.RawScanFlags5);
                    element.SetProperty("RawScanFlags6", batchScanQueue.RawScanFlags6);
                    element.SetProperty("RawScanFlags7", batchScanQueue.RawScanFlags7);
                }

                retVal.Add(element);
            }
            return retVal;
        }

        /// <summary>
        /// This function filters BatchScanLists based on a value and a column.
        /// </summary>
        /// <param name="column">The column for the filter to reference.</param>
        /// <param name="value">The string value for the filter to search with.</param>
        /// <returns>A new BatchScanList with only the filtered items in it.</returns>
        public BatchScanList Filter(SortColumnType column, string value)
        {
            // Columns without a filter case (Icon, TotalDocs, NumToBeIndexed) return this same
            // instance rather than a new list, so changes to the result then change the original.
            BatchScanList retVal = this;
            switch (column)
            {
                case SortColumnType.BatchID:
                    retVal = FilterByBatchID(value);
                    break;

                case SortColumnType.BatchName:
                    retVal = FilterByBatchName(value);
                    break;

                case SortColumnType.QueueName:
                    retVal = FilterByScanQueueName(value);
                    break;

                case SortColumnType.StartDate:
                    retVal = FilterByStartDate(value);
                    break;

                case SortColumnType.Status:
                    retVal = FilterByStatusIDs(value);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// This function handles sorting the items in the list.
        /// </summary>
        /// <param name="column">The column that the sort should index by.</param>
        /// <param name="ascending">True for ascending, false for descending.</param>
        public void Sort(SortColumnType column, bool ascending)
        {
            // Status is not handled here either, so sorting by it leaves the order unchanged, the
            // same as Icon.
            switch (column)
            {
                // This grid cell isn't sortable.
                case SortColumnType.Icon:
                    return;
                // These functions handle DataGridViewColumns.
                case SortColumnType.BatchID:
                    SortByBatchID(ascending);
                    break;
                case SortColumnType.BatchName:
                    SortByBatchName(ascending);
                    break;
                case SortColumnType.QueueName:
                    SortByQueueName(ascending);
                    break;
                case SortColumnType.StartDate:
                    SortByStartDate(ascending);
                    break;
                case SortColumnType.TotalDocs:
                    SortByTotalDocCount(ascending);
                    break;
                case SortColumnType.NumToBeIndexed:
                    SortByUnindexedCount(ascending);
                    break;
            }
        }

        /// <summary>
        /// This function filters BatchScanList objects by their batch ID
        /// </summary>
        /// <param name="value">The batch ID to search by.</param>
        /// <returns>A new BatchScanList with only the matching items in it.</returns>
        private BatchScanList FilterByBatchID(string value)
        {
            BatchScanList retVal = new BatchScanList();
            foreach (BatchScan batch in this)
            {
                // The match is a substring test on the decimal text of the ID, so "12" matches IDs
                // 12, 112 and 1203.
                string ID = batch.ID.ToString();
                if (ID.Contains(value))
                {
                    retVal.Add(batch);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Value is a comma separated list of numeric status codes, for example "1,4" keeps batches
        /// whose status casts to 1 or 4.
        /// </summary>
        private BatchScanList FilterByStatusIDs(string value)
        {
            BatchScanList retVal = new BatchScanList();
            // Pieces are not trimmed, so "1, 4" yields " 4" and never matches status 4.
            var values = value.Split(',').ToList();
            foreach (BatchScan batch in this)
            {
                // The status is compared as its long value in text, so the filter must use the
                // numeric codes, not the status names.
                if (values.Contains(((long)batch.Status).ToString()))
                {
                    retVal.Add(batch);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function filters BatchScanList objects by their batch name
        /// </summary>
        /// <param name="value">The batch name to search by.</param>
        /// <returns>A new BatchScanList with only the matching items in it.</returns>
        private BatchScanList FilterByBatchName(string value)
        {
            BatchScanList retVal = new BatchScanList();
            foreach (BatchScan batch in this)
            {
                if (Meldanix.StringUtils.Contains(batch.Name, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    retVal.Add(batch);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function filters BatchScanList objects by their scan queue name.
        /// </summary>
        /// <param name="value">The queue name to search by.</param>
        /// <returns>A new BatchScanList with only the matching items in it.</returns>
        private BatchScanList FilterByScanQueueName(string value)
        {
            BatchScanList retVal = new BatchScanList();
            foreach (BatchScan batch in this)
            {
                // Batches without a queue are skipped, as in BuildElementList, which checks for
                // one.
                if (batch.ScanQueue != null && Meldanix.StringUtils.Contains(batch.ScanQueue.NameLocalized, value, StringComparison.CurrentCultureIgnoreCase))
                {
                    retVal.Add(batch);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function filters BatchScanList objects by their start date.
        /// </summary>
        /// <param name="value">The DateTime to search by.</param>
        /// <returns>A new BatchScanList with only the matching items in it.</returns>
        private BatchScanList FilterByStartDate(string value)
        {
            BatchScanList retVal = new BatchScanList();
            foreach (BatchScan batch in this)
            {
                // The date is matched against its text in the current culture's default format, so
                // the filter text has to follow that same format.
                if (Meldanix.StringUtils.Contains(batch.StartDate.ToString(), value, StringComparison.CurrentCultureIgnoreCase))
                {
                    retVal.Add(batch);
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their batch ID
        /// </summary>
        /// <param name="ascending">True for ascending order, false for descending order.</param>
        private void SortByBatchID(bool ascending)
        {
            if (ascending)
            {
                // The ascending and descending comparers differ only in the order of their
                // arguments, so reversing the order needs no second pass.
                Sort((BatchScan batchA, BatchScan batchB) => { return batchA.ID.CompareTo(batchB.ID); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return batchB.ID.CompareTo(batchA.ID); });
            }
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their batch name.
        /// </summary>
        /// <param name="ascending">True for ascending order, false for descending order.</param>
        private void SortByBatchName(bool ascending)
        {
            if (ascending)
            {
                // string.Compare uses the current culture and is case sensitive, unlike the name
                // filter, which ignores case.
                Sort((BatchScan batchA, BatchScan batchB) => { return string.Compare(batchA.Name, batchB.Name); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return string.Compare(batchB.Name, batchA.Name); });
            }
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their queue names.
        /// </summary>
        /// <param name="ascending">True for ascending order, false for descending order.</param>
        private void SortByQueueName(bool ascending)
        {
            if (ascending)
            {
                // A batch without a queue compares as a null name.
                Sort((BatchScan batchA, BatchScan batchB) => { return string.Compare(batchA.ScanQueue?.NameLocalized, batchB.ScanQueue?.NameLocalized); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return string.Compare(batchB.ScanQueue?.NameLocalized, batchA.ScanQueue?.NameLocalized); });
            }
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their start date.
        /// </summary>
        /// <param name="ascending">True for ascending order, false for descending order.</param>
        private void SortByStartDate(bool ascending)
        {
            if (ascending)
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return DateTime.Compare(batchA.StartDate, batchB.StartDate); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return DateTime.Compare(batchB.StartDate, batchA.StartDate); });
            }
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their total doc count.
        /// </summary>
        /// <param name="ascending">True for ascending order, false for descending order.</param>
        private void SortByTotalDocCount(bool ascending)
        {
            if (ascending)
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return batchA.TotalDocuments.CompareTo(batchB.TotalDocuments); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return batchB.TotalDocuments.CompareTo(batchA.TotalDocuments); });
            }
        }

        /// <summary>
        /// This function sorts BatchScanList objects by their unindexed doc count.
        /// </summary>
        /// <param name="ascending">True for ascending order, false for desending order.</param>
        private void SortByUnindexedCount(bool ascending)
        {
            if (ascending)
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return batchA.UnindexedDocuments.CompareTo(batchB.UnindexedDocuments); });
            }
            else
            {
                Sort((BatchScan batchA, BatchScan batchB) => { return batchB.UnindexedDocuments.CompareTo(batchA.UnindexedDocuments); });
            }
        }
    }
}
