/*
 * Declares persistence for distribution service settings, content type overrides, the
 * distribution, email, recipient and attachment queues, and completed distribution history.
 * ObtainDatabaseTransaction returns a DatabaseTransaction to the caller. The calling code can use
 * it to group the queue reads and writes that follow. Inserts report a bool, while updates and
 * deletes return a long.
 */
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IDistributionContext
    {
        distributionsvcsettings GetDistributionServiceSetting();
        IEnumerable<contenttypeoverride> GetFileTypeOverride();
        DatabaseTransaction ObtainDatabaseTransaction();

        long UpdateDistributionService(distributionsvcsettings distributionSvcSettings);
        /// <summary>
        /// Takes no arguments, unlike the request-keyed deletes below.
        /// </summary>
        long DeleteContentTypeOverrides();
        bool InsertContentType(contenttypeoverride contentTypeOverride);
        bool InsertStoreDistributionService(distributionsvcsettings distributionSvcsettings);
        long UpdateDistributionInformation(long taskID, long requestStatus);
        /// <summary>
        /// The only read here whose name states that it locks. It returns distributionqueue rows
        /// for one task ID.
        /// </summary>
        IEnumerable<distributionqueue> GetDistributionInformationWithLock(long taskID);
        long DeleteDistributionComplete(distributionqueue distributionQueue);
        bool InsertDistributionComplete(distributionhist distributionHist);
        long UpdateDistributionComplete(long status, long requestId);
        long UpdateRecipientsStatus(emailqueuerecip emailQueuerecip);
        emailqueue GetEmailDistributionInfo(long requestid);
        /// <summary>
        /// Takes an InClauseList of request IDs, so many requests can be checked in one call. It
        /// returns distributionhist records.
        /// </summary>
        IEnumerable<distributionhist> GetAreRequestsComplete(InClauseList requestIDs);
        /// <summary>
        /// These four deletes each take the same distribution request number, one per queue table:
        /// email, recipient, attachment and distribution.
        /// </summary>
        long DeleteEmailQueue(long distRequestNum);
        long DeleteRecipientQueue(long distRequestNum);
        long DeleteAttachmentQueue(long distRequestNum);
        long DeleteDistributionQueue(long distRequestNum);
        IEnumerable<emailqueuerecip> GetRecipientsForEmailRequest(long requestid);
        /// <summary>
        /// Like GetRecipientsForEmailRequest, but it also takes a status value to match.
        /// </summary>
        IEnumerable<emailqueuerecip> GetPendingToSendRecipientsForEmailRequestByrequestId(long requestid, long status);
        IEnumerable<emailqueueattach> GetAttachmentsForEmailRequest(long requestid);
        bool InsertEmailQueue(emailqueue emailQueue);
        bool InsertDistributionQueue(distributionqueue distributionQueue);
        bool InsertEmailQueueRecip(emailqueuerecip emailQueueRecip);
        bool InsertEmailQeueAttach(emailqueueattach emailqQeueAttach);
        long UpdateDistributionInfo(distributionqueue distributionQueue);
        IEnumerable<emailqueuerecip> GetRecipientsByStatus(long distributionRequestID, long status);
    }
}
