/*
 * Declares persistence for the distribution service: its settings, distribution requests with
 * their email details, recipients and attachments, and completion tracking. The factory takes a
 * data source name.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Distribution.Data
{
    public interface IDistributionDataAccess
    {
        DistributionServiceSettings GetDistributionServiceSettings();
        /// <summary>
        /// Settings can be updated or stored, and both take a whole DistributionServiceSettings
        /// object.
        /// </summary>
        void UpdateDistributionServiceSettings(DistributionServiceSettings settings);
        void StoreDistributionServiceSettings(DistributionServiceSettings settings);
        /// <summary>
        /// The only read here that is taken with a lock, and it is keyed by task ID rather than by
        /// request ID.
        /// </summary>
        DistributionInfoList GetDistributionInformationWithLock(long taskID);
        void DistributionComplete(DistributionInfo info);
        void UpdateRecipientsStatus(EmailRecipientList recipients);
        IEnumerable<RequestCompletionResult> AreRequestsComplete(IEnumerable<long> requestIDs);
        EmailDistributionInfo GetEmailDistributionInfo(DistributionInfo info);
        EmailDistributionInfo GetEmailDistributionInfo(long requestid);
        void CleanupInvalidRequests(List<long> generatedRequestIDs);
        EmailRecipientList GetRecipientsForEmailRequest(long requestid);
        EmailRecipientList GetPendingToSendRecipientsForEmailRequest(long requestid);
        EmailAttachmentList GetAttachmentsForEmailRequest(long requestid);
        void StoreEmailInfo(EmailDistributionInfo info);
        void StoreDistributionInfo(DistributionInfo info);
        void StoreEmailRecipient(EmailRecipient recipient);
        void StoreEmailAttachment(EmailAttachment attachment);
        void UpdateDistributionInfo(DistributionInfo dist);
        /// <summary>
        /// Filters a request's recipients by RecipientStatus, whose values run from PendingSend at
        /// 0 to NotCompleted at 4.
        /// </summary>
        EmailRecipientList GetRecipientsByStatus(long distributionRequestID, RecipientStatus status);
    }

    public interface IDistributionDataAccessFactory
    {
        IDistributionDataAccess Create(string datasourceName);
    }
}
