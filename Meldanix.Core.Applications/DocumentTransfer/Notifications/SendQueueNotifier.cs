/*
 * Builds the substitution tokens for a notification about an outgoing transfer package. The
 * constructor sets the outbound process scope and a scope from the normalized send status.
 * PopulateTokenMap fills TokenMap from the wrapped send queue record, plus site, batch, package
 * type and user names looked up through the shared data access object. Each looked-up name is an
 * empty string when nothing is found. Unlike the receive side, no warnings token is added.
 */
using System;
using Meldanix.Core.Applications.DocumentTransfer.Data;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core.Notifications;
using Meldanix.Localization;
using Meldanix.Logging;

namespace Meldanix.Core.Applications.DocumentTransfer.Notifications
{
    /// <summary>
    /// Base class for derived document transfer Send notifications.
    /// </summary>
    public class SendQueueNotifier : DocumentTransferNotifier
    {
        /// <summary>
        /// The queue record the tokens are read from. Its status sets Scope only once, in the
        /// constructor, so later status changes do not move Scope.
        /// </summary>
        XferSendQueue _xferSendQ;

        /// <summary>
        /// Base class for derived document transfer Send notifications.
        /// </summary>
        public SendQueueNotifier(XferSendQueue xfersend, Session session)
            : base(session)
        {
            _xferSendQ = xfersend;
            ProcessScope = NotificationProcessScope.DocumentTransferOutboundComplete;
            // Statuses 0 to 4 stay as they are and all others, negative ones included, become -1,
            // so every out-of-range status ends up in the same scope.
            Scope = NormalizeErrorStatus(xfersend.Status);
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
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.ProcessDate, _xferSendQ.DateCreatedString);
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageName, _xferSendQ.TransferSendName);
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.DestSrcSite,
                             _dataAccess.GetSiteName(_xferSendQ.TransferSiteNum));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.BatchName,
                             _dataAccess.GetBatchName(_xferSendQ.BatchNum));
                // The package type name comes from the package info table, not the package
                // configuration table used for received packages.
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageTypeName,
                             _dataAccess.GetSendPackageTypeName(_xferSendQ.TransferPackageNum));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.UserName,
                             _dataAccess.GetUserAccountName(_xferSendQ.UserNum));
                // Uses the raw status rather than Scope; any value other than the three send
                // states yields the export error text.
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.PackageStatus,
                             GetQueueName(_xferSendQ.Status));
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.BatchNumber,
                             _xferSendQ.BatchNum.ToString());
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.TotalPages,
                             _xferSendQ.PageCount.ToString());
                TokenMap.Add(DocumentTransferNotifier.DocumentTransferNotificationTokens.TotalDocuments,
                             _xferSendQ.TotalDocs.ToString());
            }
            catch (Exception ex)
            {
                // Any exception is logged and turns the result into false, leaving earlier tokens
                // in place.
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

            // A receive status such as ReceiveCommitted is not matched here and also gets the
            // export error text.
            switch (qStatus)
            {
                case QueueStatus.SendCompleted:
                    name = Strings.GetString("STR_RC_XFER_EXPORT_COMPLETE");
                    break;
                case QueueStatus.SendPendingVerification:
                    name = Strings.GetString("STR_RC_XFER_EXPORT_PENDINGVERIFICATION");
                    break;
                case QueueStatus.SendAwaitingTransmission:
                    name = Strings.GetString("STR_RC_XFER_EXPORT_AWAITINGTRANSMISSION");
                    break;
                default:
                    name = Strings.GetString("STR_RC_XFER_EXPORT_ERROR");
                    break;
            }
            return name;
        }

    }
}
