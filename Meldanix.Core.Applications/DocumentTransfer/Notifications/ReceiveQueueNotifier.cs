/*
 * Builds the substitution tokens for a notification about an incoming transfer package. The
 * constructor sets the notification's process scope and a normalized status scope.
 * PopulateTokenMap then fills TokenMap from three sources: the wrapped receive queue record, name
 * lookups through the shared data access object, and the supplied warnings. The site, batch,
 * package type and user lookups each run their own query when PopulateTokenMap is called. Each
 * lookup yields an empty string when no row or an empty name is found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Core.Applications.DocumentTransfer.Data;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core.Notifications;
using Meldanix.Localization;
using Meldanix.Logging;

namespace Meldanix.Core.Applications.DocumentTransfer.Notifications
{
    /// <summary>
    /// Base class for derived document transfer receive queue notifications.
    /// </summary>
    public class ReceiveQueueNotifier : DocumentTransferNotifier
    {
        XferReceiveQueue _xferRecQ;
        /// <summary>
        /// Optional messages joined into the warnings token; may be null.
        /// </summary>
        IEnumerable<string> _warnings;

        /// <summary>
        /// Base class for derived document transfer receive queue notifications.
        /// </summary>
        public ReceiveQueueNotifier(XferReceiveQueue xferrec, Session session, IEnumerable<string> warnings)
            : base(session)
        {
            _xferRecQ = xferrec;
            _warnings = warnings;
            ProcessScope = NotificationProcessScope.DocumentTransferInbountComplete;
            // NormalizeErrorStatus keeps statuses 0 to 4 and maps everything else to -1. For
            // example, status 7 becomes -1, and status -3 also becomes -1 because the cast to
            // ulong makes it very large.
            Scope = NormalizeErrorStatus(xferrec.Status);
        }

        /// <summary>
        /// Populates the token map for the given notification
        /// </summary>
        /// <returns>true if successful; otherwise false</returns>
        public override bool PopulateTokenMap()
        {
            bool result = true;
            try
            {
                //fill-in the token map
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.ProcessDate,
                             _xferRecQ.DateReceivedString);
                // The package name token carries the queue's own receive name, while the
                // configured type name goes under the package type token below.
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageName,
                             _xferRecQ.TransferReceiveName);
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.DestSrcSite,
                             _dataAccess.GetSiteName(_xferRecQ.SiteNum));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.BatchName,
                             _dataAccess.GetBatchName(_xferRecQ.BatchNum));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageTypeName,
                             _dataAccess.GetReceivePackageTypeName(_xferRecQ.PackageNum));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.UserName,
                             _dataAccess.GetUserAccountName(_xferRecQ.UserNum));
                // The status text is taken from the current raw queue status, not the Scope fixed
                // in the constructor, so a value outside the three receive states falls to the
                // error string.
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageStatus,
                             GetQueueName(_xferRecQ.Status));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.BatchNumber,
                             _xferRecQ.BatchNum.ToString());
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.TotalPages,
                             _xferRecQ.PageCount.ToString());
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.TotalDocuments,
                             _xferRecQ.TotalDocuments.ToString());
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.Warnings,
                             GetWarningsText());
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and false is returned; tokens added before
                // the failing call are not removed.
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Returns queue status names.
        /// </summary>
        /// <param name="status">Status to get name of.</param>
        /// <returns>Status name</returns>
        private string GetQueueName(long status)
        {
            string name = "UnKnown";
            QueueStatus qStatus = (QueueStatus)status;

            // Only three receive states get their own localized text; every other value, including
            // send states, uses the import error string.
            switch (qStatus)
            {
                case QueueStatus.ReceiveAwaitingCommit:
                    name = Strings.GetString("STR_RC_XFER_IMPORT_AWAITINGCOMMIT");
                    break;
                case QueueStatus.ReceivePendingProcessing:
                    name = Strings.GetString("STR_RC_XFER_IMPORT_PENDINGPROCESSING");
                    break;
                case QueueStatus.ReceiveCommitted:
                    name = Strings.GetString("STR_RC_XFER_IMPORT_COMMITTED");
                    break;
                default:
                    name = Strings.GetString("STR_RC_XFER_IMPORT_ERROR");
                    break;
            }
            return name;
        }

        /// <summary>
        /// Returns an empty string for null or empty warnings. Otherwise each warning is followed
        /// by a line break, so warnings "A" and "B" give "A", newline, "B", newline.
        /// </summary>
        private string GetWarningsText()
        {
            StringBuilder sb = new StringBuilder();
            if (_warnings != null)
            {
                foreach (string warning in _warnings)
                {
                    sb.AppendLine(warning);
                }
            }
            return sb.ToString();
        }
    }
}
