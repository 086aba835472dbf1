using Meldanix.Data.Legacy;
using Meldanix.Core.Batch.Audit;
using Meldanix.Localization;
using FenteLor;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an entry in the ScanningLog table.
    /// </summary>
    public class ScanningLogHistoryEntry : CoreDataObjectContainerDataSourceBased<scanninglog>, IBatchLogHistoryEntry
    {
        private string _messageText = string.Empty;

        /// <summary>
        /// Gets the log date (when the log entry was created).
        /// </summary>
        public System.DateTime LogDate
        {
            get { return dataObject.logdate; }
        }

        /// <summary>
        /// Gets the batch number.
        /// </summary>
        public long BatchNum
        {
            get { return dataObject.batchnum; }
        }

        /// <summary>
        /// Gets the display name of the user performing the action.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // The user lookup is not null-checked here, unlike the RimLog results, so a user
                // number missing from the cache fails on this line rather than yielding an empty
                // name.
                return UserInfoList.GetCachedUserInfo(DataSourceName).Find(dataObject.usernum).DisplayName;
            }
        }

        /// <summary>
        /// Gets the message.
        /// The message is constructed based on the action code and subaction code.
        /// </summary>
        public string Message
        {
            get
            {
                // The empty string marks "not built yet", so the text is built on first access and
                // cached. Combinations with no matching case leave it empty, so they are rebuilt
                // on each read and still return empty.
                if (_messageText.Equals(string.Empty))
                {
                    if (Action == ScanningLogAuditEntry.Actions.CreateBatch)
                    {
                        // Only the scanner, sweep and API subactions produce text for a created
                        // batch; any other subaction leaves the message empty.
                        if (SubAction == ScanningLogAuditEntry.Subactions.CreatedFromScanner)
                        {
                            _messageText = Strings.GetString("STR_IMPORTED_BY_SCANNING");
                        }
                        else if (SubAction == ScanningLogAuditEntry.Subactions.CreatedFromSweep)
                        {
                            _messageText = Strings.GetString("STR_IMPORTED_BY_SWEEPING");
                        }
                        else if (SubAction == ScanningLogAuditEntry.Subactions.CreatedByAPI)
                        {
                            _messageText = Strings.GetString("STR_IMPORTED_BY_API");
                        }
                    }
                    else if (Action == ScanningLogAuditEntry.Actions.CreateBatchFromDIP)
                    {
                        _messageText = Strings.GetString("STR_DIP_TO_SCANQUEUE");
                    }
                    else if (Action == ScanningLogAuditEntry.Actions.CreateBatchFromExisting)
                    {
                        // ItemNum is passed as the format argument, so the message names the batch
                        // the new one was created from.
                        _messageText = Strings.GetString("STR_NEWBATCH_FROM_OLDBATCH", ItemNum);
                    }
                    else if (Action == ScanningLogAuditEntry.Actions.CompleteAcquisition)
                    {
                        _messageText = Strings.GetString("STR_SCAN_OPERATION_FINISHED");
                    }
                }

                return _messageText;
            }
        }

        /// <summary>
        ///  The action being performed.
        /// </summary>
        public ScanningLogAuditEntry.Actions Action
        {
            // The stored number is cast without range checking, so values outside the enum fall
            // through every case in Message.
            get { return (ScanningLogAuditEntry.Actions)dataObject.actionnum; }
        }

        /// <summary>
        ///  The subaction being performed.
        /// </summary>
        public ScanningLogAuditEntry.Subactions SubAction
        {
            get { return (ScanningLogAuditEntry.Subactions)dataObject.subactionnum; }
        }

        /// <summary>
        /// The number of batch or batch page that is acted upon. This number is indicated by the type of action.
        /// </summary>
        public long ItemNum
        {
            get { return dataObject.itemnum; }
        }
    }
}
