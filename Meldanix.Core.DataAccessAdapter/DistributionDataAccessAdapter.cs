/*
 * Maps distribution and email-queue domain objects to and from legacy schema rows, passing every
 * read and write to the injected context and converting results with ConvertTo or As under the
 * data source name. Methods that write several rows open one transaction from the context and call
 * Commit only after every step, so an exception part-way skips the commit. Single-row stores open
 * no transaction. StoreEmailInfo assigns a new request ID, and the distribution, recipient and
 * attachment store methods reject a zero request ID, so StoreEmailInfo has to run before them.
 * DistributionCache wraps static helpers behind virtual methods so they can be overridden.
 */
using Meldanix.Core.Distribution;
using Meldanix.Core.Distribution.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
    public class DistributionDataAccessAdapter : IDistributionDataAccess
    {

        private string _dataSourceName;
        private IDistributionContext _context;
        private DistributionCache _distributionCache;

        /// <summary>
        /// The data source name is passed to every conversion and cache call; the cache supplies
        /// history objects, new keys and temporary file removal.
        /// </summary>
        internal DistributionDataAccessAdapter(string dataSourceName, IDistributionContext context, DistributionCache distributionCache)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _distributionCache = distributionCache;
        }

        /// <summary>
        /// Returns null when the context gives no settings row or the conversion yields nothing;
        /// override rows are read and attached only when settings exist.
        /// </summary>
        public Core.Distribution.DistributionServiceSettings GetDistributionServiceSettings()
        {
            var settingsSchema = _context.GetDistributionServiceSetting();
            var settings = settingsSchema?.ConvertTo<distributionsvcsettings, Core.Distribution.DistributionServiceSettings>(_dataSourceName);
            if (settings != null)
            {
                var fileTypeOverrideSchema = _context.GetFileTypeOverride();
                // Whatever the conversion gave for FileTypeOverrides is replaced by the list read
                // from the override rows.
                settings.FileTypeOverrides = fileTypeOverrideSchema
                    .ConvertTo<contenttypeoverride, EmailFileTypeOverrideList>(_dataSourceName)
                    .ToList();
            }

            return settings;
        }

        /// <summary>
        /// Writes the settings row, then rebuilds the override rows inside one transaction.
        /// </summary>
        public void UpdateDistributionServiceSettings(Core.Distribution.DistributionServiceSettings settings)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                var settingsSchema = settings.As<distributionsvcsettings>();
                _context.UpdateDistributionService(settingsSchema);

                // Deleting every override before reinserting makes the stored overrides match
                // settings.FileTypeOverrides exactly; a null or empty list leaves none stored.
                _context.DeleteContentTypeOverrides();
                if (settings.FileTypeOverrides != null && settings.FileTypeOverrides.Count > 0)
                {
                    foreach (EmailFileTypeOverride file in settings.FileTypeOverrides)
                    {
                        var typeSchema = file.As<contenttypeoverride>();
                        _context.InsertContentType(typeSchema);
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Inserts rather than updates and deletes no existing override rows, so any overrides
        /// already stored stay alongside the inserted ones.
        /// </summary>
        public void StoreDistributionServiceSettings(Core.Distribution.DistributionServiceSettings settings)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                var settingsSchema = settings.As<distributionsvcsettings>();
                _context.InsertStoreDistributionService(settingsSchema);

                if (settings.FileTypeOverrides != null && settings.FileTypeOverrides.Count > 0)
                {
                    foreach (EmailFileTypeOverride file in settings.FileTypeOverrides)
                    {
                        var typeSchema = file.As<contenttypeoverride>();
                        _context.InsertContentType(typeSchema);
                    }
                }

                transaction.Commit();
            }
        }

        public DistributionInfoList GetDistributionInformationWithLock(long taskID)
        {
            // The update runs before the locked read, with taskID passed as both arguments.
            _context.UpdateDistributionInformation(taskID, taskID);
            var infoList = _context.GetDistributionInformationWithLock(taskID);
            return infoList.ConvertTo<distributionqueue, DistributionInfoList>(_dataSourceName);
        }

        public void DistributionComplete(DistributionInfo info)
        {
            using (var transaction = _context.ObtainDatabaseTransaction())
            {
                // The history object is built from info before the queue row is deleted, so it
                // still reflects the request being completed.
                var disthist = _distributionCache.DistributionHistory(info).As<distributionhist>();

                _context.DeleteDistributionComplete(info.As<distributionqueue>());
                _context.InsertDistributionComplete(disthist);
                // Status chosen for the request: RequestStatus.Available gives NotCompleted, every
                // other request status gives Completed.
                long statusNotCompleted = (long)RecipientStatus.NotCompleted;
                if (info.DistRequestStatus != RequestStatus.Available)
                {
                    statusNotCompleted = (long)RecipientStatus.Completed;
                }
                _context.UpdateDistributionComplete(statusNotCompleted, info.RequestId);

                transaction.Commit();
            }

            // The cached file is removed only after the commit and only for a positive BlobID; a
            // failure here cannot undo the committed database changes.
            if (info.BlobID > 0)
            {
                _distributionCache.RemoveFileFromCache(_dataSourceName, info.BlobID);
            }
        }

        public void UpdateRecipientsStatus(EmailRecipientList recipients)
        {
            // All recipient updates commit together or not at all.
            using (var transaction = _context.ObtainDatabaseTransaction())
            {
                foreach (EmailRecipient recipient in recipients)
                {
                    var recipientSchema = recipient.As<emailqueuerecip>();
                    _context.UpdateRecipientsStatus(recipientSchema);
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Requests with a history row are reported successful; the rest are reported unsuccessful,
        /// listed after all successful results.
        /// </summary>
        public IEnumerable<RequestCompletionResult> AreRequestsComplete(IEnumerable<long> requestIDs) {
            List<RequestCompletionResult> completionResult = new List<RequestCompletionResult>();
            // A HashSet tracks IDs with no history row yet, so duplicate input IDs are tracked
            // only once.
            var stillOutstanding = new HashSet<long>(requestIDs);

            // IDs are queried in groups of up to 60 per IN clause; for example 130 IDs give
            // queries of 60, 60 and 10.
            foreach (var slice in EnumerableUtils.Slice(requestIDs, 60)) {
                foreach (var isComplete in _context.GetAreRequestsComplete(new InClauseList(slice)).ConvertTo<distributionhist, DataObjectList<distributionhist>>(_dataSourceName)) {
                    completionResult.Add(RequestCompletionResult.SuccessfulCompleteionResult(isComplete.distrequestnum));
                    // Example: inputs 1, 2 and 3 with history only for 2 yield success for 2, then
                    // failure for 1 and 3.
                    stillOutstanding.Remove(isComplete.distrequestnum);
                }
            }
            foreach (var stillOut in stillOutstanding) {
                completionResult.Add(RequestCompletionResult.UnsuccessfulCompleteionResult(stillOut));
            }
            return completionResult;
        }

        public EmailDistributionInfo GetEmailDistributionInfo(DistributionInfo info)
        {
            return GetEmailDistributionInfo(info.RequestId);
        }

        /// <summary>
        /// Returns null when the context has no email queue row for the request.
        /// </summary>
        public EmailDistributionInfo GetEmailDistributionInfo(long requestid)
        {
            var email = _context.GetEmailDistributionInfo(requestid);
            if (email == null)
            {
                return null;
            }
            return email.ConvertTo<emailqueue, EmailDistributionInfo>(_dataSourceName);
        }

        /// <summary>
        /// For each ID, the email, recipient, attachment and distribution queue rows are deleted in
        /// that order, all in one transaction.
        /// </summary>
        public void CleanupInvalidRequests(System.Collections.Generic.List<long> generatedRequestIDs)
        {
            using (DatabaseTransaction transaction = _context.ObtainDatabaseTransaction())
            {
                foreach (var requestId in generatedRequestIDs)
                {
                    _context.DeleteEmailQueue(requestId);
                    _context.DeleteRecipientQueue(requestId);
                    _context.DeleteAttachmentQueue(requestId);
                    _context.DeleteDistributionQueue(requestId);
                }
                transaction.Commit();
            }
        }

        public EmailRecipientList GetRecipientsForEmailRequest(long requestId)
        {
            var recipientsSchema = _context.GetRecipientsForEmailRequest(requestId);
            if (recipientsSchema == null)
            {
                return null;
            }

            return recipientsSchema.ConvertTo<emailqueuerecip, EmailRecipientList>(_dataSourceName);
        }

        public EmailRecipientList GetPendingToSendRecipientsForEmailRequest(long requestId)
        {
            // Passes 0 as the second argument; returns null when the context returns nothing.
            var recipientsSchema = _context.GetPendingToSendRecipientsForEmailRequestByrequestId(requestId, 0);
            if (recipientsSchema == null)
            {
                return null;
            }

            return recipientsSchema.ConvertTo<emailqueuerecip, EmailRecipientList>(_dataSourceName);
        }

        /// <summary>
        /// Returns null when the context returns no attachment rows.
        /// </summary>
        public EmailAttachmentList GetAttachmentsForEmailRequest(long requestid)
        {
            var attachmentSchema = _context.GetAttachmentsForEmailRequest(requestid);
            if (attachmentSchema == null)
            {
                return null;
            }

            return attachmentSchema.ConvertTo<emailqueueattach, EmailAttachmentList>(_dataSourceName);
        }

        /// <summary>
        /// A nonzero RequestId means the info was already stored, so a second call throws instead
        /// of inserting a duplicate.
        /// </summary>
        public void StoreEmailInfo(EmailDistributionInfo info)
        {
            if (info.RequestId != 0)
            {
                throw new InvalidOperationException("Email distribution information already stored.");
            }

            // The new key is written back into info so the caller can copy it onto the
            // distribution info, recipients and attachments before storing them.
            info.RequestId = _distributionCache.GenerateLegacyKey(_dataSourceName, (long)LegacyKeys.EmailDistribution);
            var infoSchema = info.As<emailqueue>();
            _context.InsertEmailQueue(infoSchema);
        }

        /// <summary>
        /// Requires the RequestId assigned by StoreEmailInfo; zero throws before any insert.
        /// </summary>
        public void StoreDistributionInfo(DistributionInfo info)
        {
            if (info.RequestId == 0)
            {
                throw new InvalidOperationException("Request not created properly and cannot be stored into the DB");
            }
            _context.InsertDistributionQueue(info.As<distributionqueue>());
        }

        /// <summary>
        /// Rejects a zero RequestId with InvalidRecipientException before any insert.
        /// </summary>
        public void StoreEmailRecipient(EmailRecipient recipient)
        {
            if (recipient.RequestId == 0)
            {
                throw new InvalidRecipientException("Request not created properly and cannot be stored into the DB");
            }
            _context.InsertEmailQueueRecip(recipient.As<emailqueuerecip>());
        }

        /// <summary>
        /// Rejects a zero RequestId with InvalidAttachmentException before any insert.
        /// </summary>
        public void StoreEmailAttachment(EmailAttachment attachment)
        {
            if (attachment.RequestId == 0)
            {
                throw new InvalidAttachmentException("Request not created properly and cannot be stored into the DB");
            }
            _context.InsertEmailQeueAttach(attachment.As<emailqueueattach>());
        }

        public void UpdateDistributionInfo(DistributionInfo dist)
        {
            _context.UpdateDistributionInfo(dist.As<distributionqueue>());
        }

        /// <summary>
        /// The enum is cast to long for the query; returns null when the context returns nothing.
        /// </summary>
        public EmailRecipientList GetRecipientsByStatus(long distributionRequestID, RecipientStatus status) {
            var recipientsSchema = _context.GetRecipientsByStatus(distributionRequestID, (long)status);
            if (recipientsSchema == null) {
                return null;
            }

            return recipientsSchema.ConvertTo<emailqueuerecip, EmailRecipientList>(_dataSourceName);
        }
    }

    /// <summary>
    /// Virtual members wrap the static cache, the key generator and the history constructor, so a
    /// subclass can replace each one.
    /// </summary>
    public class DistributionCache
    {
        public virtual bool RemoveFileFromCache(string datasourceName, long blobID)
        {
            return TemporaryCache.RemoveFileFromCache(datasourceName, blobID);
        }

        public virtual Meldanix.Core.Distribution.DistributionHistory DistributionHistory(Meldanix.Core.Distribution.DistributionInfo info)
        {
            return new Meldanix.Core.Distribution.DistributionHistory(info);
        }

        /// <summary>
        /// Delegates to KeyGenerator with the EmailDistribution key kind and the given data source
        /// name.
        /// </summary>
        public virtual long GenerateLegacyKey(string datasourceName, long DistRequestNum)
        {
            return KeyGenerator.GenerateLegacyKey(datasourceName, LegacyKeys.EmailDistribution);
        }
    }
}
