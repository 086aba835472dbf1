using System.Linq;
using System.Text;
using Meldanix.Localization;


namespace Meldanix.Core.Batch.Audit
{
    /// <summary>
    /// This class contains the internal log item classes for batch processing.
    /// </summary>
    public static class LogProcessingItem
    {
        /// <summary>
        /// Audit log item for logging the event that a batch was purged.
        /// </summary>
        internal class BatchPurged : BatchProcessingLogItem
        {
            /// <summary>
            /// Format for dates in log messages
            /// </summary>
            private const string _dateFormat = "yyyy-MM-dd HH:mm:ss";

            /// <summary>
            /// The specific action that this log item represents.
            /// </summary>
            public override ProcessingLogAuditEntry.ProcessingLogEvent LogAction
            {
                get { return ProcessingLogAuditEntry.ProcessingLogEvent.BatchPurged; }
            }

            /// <summary>
            /// Format the message that will describe this log entry.
            /// </summary>
            /// <returns></returns>
            protected sealed override string FormatMessage()
            {
                //get the name of the ScanQueue associated with the batch
                // Not going to localize this, since it comes from the backend
                string scanQueueName = "";
                // Only scan batches have a scan queue; for other batch types the queue name stays
                // an empty string in the message.
                BatchScan batchScan = this.Batch as BatchScan;
                if (batchScan != null && batchScan.ScanQueue != null)
                {
                    scanQueueName = batchScan.ScanQueue.Name;
                }

                //build the message
                string batchPurged = Strings.GetString("STR_RC_LOGX_PURGEDBATCH", ServerLogLocale, this.Batch.ID, scanQueueName);
                // Dates use a fixed year-first pattern with the server log locale, e.g. 2024-03-05
                // 14:07:09, so entries read the same whatever the machine culture.
                string processedBetween = Strings.GetString("STR_RC_LOGX_PROCESSEDBETWEEN", ServerLogLocale, this.Batch.StartDate.ToString(_dateFormat, ServerLogLocale), this.Batch.EndDate.ToString(_dateFormat, ServerLogLocale));
                // The status text comes from the converter without the log locale; only the Status
                // label itself is localized.
                string status = string.Format("{0}: {1}", Strings.GetString("STR_RC_STATUS", ServerLogLocale), Common.Core.BatchStatusConverter.GetStatusString(this.Batch.Status));

                // The three parts are joined with space-dash-space separators, giving purged,
                // processed between, status in that order.
                return string.Format("{0} - {1} - {2}", batchPurged, processedBetween, status);
            }
        }

        /// <summary>
        /// Audit log item for batch created events.
        /// </summary>
        internal class BatchCreated : BatchProcessingLogItem
        {
            /// <summary>
            /// The specific action that this log item represents.
            /// </summary>
            public override ProcessingLogAuditEntry.ProcessingLogEvent LogAction
            {
                // Created events have a single-part message with the batch ID and name, unlike the
                // purge message.
                get { return ProcessingLogAuditEntry.ProcessingLogEvent.BatchCreated; }
            }

            /// <summary>
            /// Format the message that will describe this log entry.
            /// </summary>
            /// <returns></returns>
            protected sealed override string FormatMessage()
            {
                //build the message
                return Strings.GetString("STR_RC_LOGX_BATCHCREATE", ServerLogLocale, this.Batch.ID, this.Batch.Name);
            }
        }
    }
}
