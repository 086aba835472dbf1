/*
 * Wraps one DatabaseContext to read and write the tables used for distribution: the service
 * settings, the content type overrides, the distribution queue and its history, and the email
 * queue with its recipients and attachments. Each public method does one of two things. It either
 * runs one of the prebuilt static queries at the bottom, passing its arguments into that query's
 * Value placeholders, or it hands an entity straight to the context's Insert, Update or Delete.
 * Rows that come back are mapped to entity objects with GetDataObject. Every method uses the same
 * shared context, and ObtainDatabaseTransaction starts a transaction on that context.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class DistributionContext : IDistributionContext
    {
        /// <summary>
        /// Every query and entity operation below goes through this one context. The constructor
        /// sets it once.
        /// </summary>
        private DatabaseContext _context;

        /// <summary>
        /// The constructor is internal, so code outside this assembly gets instances through the
        /// Create methods.
        /// </summary>
        internal DistributionContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Builds a new DatabaseContext from the name, so each call gets its own context instead of
        /// sharing an existing one.
        /// </summary>
        public static IDistributionContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IDistributionContext Create(DatabaseContext context)
        {
            return new DistributionContext(context);
        }

        /// <summary>
        /// Reads the settings row whose SETTINGID is the constant 0. If no such row exists,
        /// FirstOrDefault returns the type's default value instead of throwing.
        /// </summary>
        public distributionsvcsettings GetDistributionServiceSetting()
        {
            return _context.Execute(_getSettings)
                           .Select(x => x.GetDataObject<distributionsvcsettings>())
                           .FirstOrDefault();
        }

        /// <summary>
        /// Returns every override row, because the query has no filter.
        /// </summary>
        public IEnumerable<contenttypeoverride> GetFileTypeOverride()
        {
            return _context.Execute(_getContentTypeOverrides)
                            .Select(x => x.GetDataObject<contenttypeoverride>());
        }

        /// <summary>
        /// Begins the transaction on the same context that all the other methods in this class use.
        /// </summary>
        public DatabaseTransaction ObtainDatabaseTransaction()
        {
            return _context.BeginTransaction();
        }

        public long UpdateDistributionService(distributionsvcsettings distributionSvcSettings)
        {
            return _context.Update(distributionSvcSettings);
        }

        /// <summary>
        /// Runs a delete that has no Where clause, so it clears the whole contenttypeoverride
        /// table.
        /// </summary>
        public long DeleteContentTypeOverrides()
        {
            return _context.Execute(_deleteAllContentTypeOverrides);
        }

        public bool InsertContentType(contenttypeoverride contentTypeOverride)
        {
            return _context.Insert(contentTypeOverride);
        }

        public bool InsertStoreDistributionService(distributionsvcsettings distributionSvcsettings)
        {
            return _context.Insert(distributionSvcsettings);
        }

        /// <summary>
        /// The query has three Value placeholders, in this order: the new PROCESSINGID, the new
        /// REQUESTSTATUS, and the PROCESSINGID to match. taskID fills both the first and the third.
        /// For example, with taskID 12 and requestStatus 3, the rows whose PROCESSINGID is 12 are
        /// matched, and each one gets PROCESSINGID 12 and REQUESTSTATUS 3.
        /// </summary>
        public long UpdateDistributionInformation(long taskID, long requestStatus)
        {
            return _context.Execute(_assignAndUpdateUnassignedRequests,
                                    taskID,
                                    requestStatus,
                                    taskID);
        }

        /// <summary>
        /// Returns the queue rows whose PROCESSINGID equals taskID, sorted by fewest RETRIES first
        /// and then by DISTREQUESTNUM. For example, rows given as (retries 1, num 8), (0, 9) and
        /// (0, 4) come back in the order num 4, 9, 8.
        /// </summary>
        public IEnumerable<distributionqueue> GetDistributionInformationWithLock(long taskID)
        {
            return _context.Execute(_getRequestsForTask, taskID)
                           .Select(x => x.GetDataObject<distributionqueue>());
        }

        /// <summary>
        /// Removes the given queue entity through the context's own Delete, not through a prebuilt
        /// query.
        /// </summary>
        public long DeleteDistributionComplete(distributionqueue distributionQeue)
        {
            return _context.Delete(distributionQeue);
        }

        public bool InsertDistributionComplete(distributionhist distributionHist)
        {
            return _context.Insert(distributionHist);
        }

        /// <summary>
        /// The arguments fill the query's placeholders in order. status is the new STATUS,
        /// requestId is the DISTREQUESTNUM to match, and status again is the STATUS to match.
        /// </summary>
        public long UpdateDistributionComplete(long status, long requestId)
        {
            return _context.Execute(_updateRecipientsStatus, status, requestId, status);
        }

        public long UpdateRecipientsStatus(emailqueuerecip emailQueuerecip)
        {
            return _context.Update(emailQueuerecip);
        }

        /// <summary>
        /// Returns the first emailqueue row for the request number, or the type's default value
        /// when there is no such row.
        /// </summary>
        public emailqueue GetEmailDistributionInfo(long requestid)
        {
            return _context.Execute(_getDistributionInfo, requestid)
                           .Select(x => x.GetDataObject<emailqueue>())
                           .FirstOrDefault();
        }

        /// <summary>
        /// Returns one object for each distributionhist row whose DISTREQUESTNUM is in requestIDs,
        /// and each object carries only that column. For example, asking for 5, 7 and 9 when
        /// history holds only 5 and 9 returns two objects.
        /// </summary>
        public IEnumerable<distributionhist> GetAreRequestsComplete(InClauseList requestIDs)
        {
            return _context.Execute(_checkNotificaitonsComplete, requestIDs)
                           .Select(x => x.GetDataObject<distributionhist>());
        }

        /// <summary>
        /// This method and the next three each delete one table's rows for a single request number.
        /// They run as separate statements, so clearing a request from all four tables takes four
        /// calls.
        /// </summary>
        public long DeleteEmailQueue(long distReuestnum)
        {
            return _context.Execute(_deleteEmailQueue, distReuestnum);
        }

        public long DeleteRecipientQueue(long distReuestnum)
        {
            return _context.Execute(_deleteRecipientQueue, distReuestnum);
        }

        public long DeleteAttachmentQueue(long distReuestnum)
        {
            return _context.Execute(_deleteAttachmentQueue, distReuestnum);
        }

        public long DeleteDistributionQueue(long distReuestnum)
        {
            return _context.Execute(_deleteDistributionQueue, distReuestnum);
        }

        /// <summary>
        /// Returns the request's recipients in ascending SEQUENCEID order.
        /// </summary>
        public IEnumerable<emailqueuerecip> GetRecipientsForEmailRequest(long requestid)
        {
            return _context.Execute(_getRecipientsForRequest, requestid)
                           .Select(x => x.GetDataObject<emailqueuerecip>());
        }

        /// <summary>
        /// Works like GetRecipientsForEmailRequest but also requires STATUS to equal status. The
        /// results keep the same SEQUENCEID order.
        /// </summary>
        public IEnumerable<emailqueuerecip> GetPendingToSendRecipientsForEmailRequestByrequestId(long requestid, long status)
        {
            return _context.Execute(_getPendingToSendRecipientsForRequest, requestid, status)
                           .Select(x => x.GetDataObject<emailqueuerecip>());
        }

        /// <summary>
        /// Returns the request's attachments in ascending SEQUENCEID order.
        /// </summary>
        public IEnumerable<emailqueueattach> GetAttachmentsForEmailRequest(long requestid)
        {
            return _context.Execute(_getAttachmentsForRequest, requestid)
                           .Select(x => x.GetDataObject<emailqueueattach>());
        }

        public bool InsertEmailQueue(emailqueue emailQueue)
        {
            return _context.Insert(emailQueue);
        }

        public bool InsertDistributionQueue(distributionqueue distributionQueue)
        {
            return _context.Insert(distributionQueue);
        }

        public bool InsertEmailQueueRecip(emailqueuerecip emailQueueRecip)
        {
            return _context.Insert(emailQueueRecip);
        }

        public bool InsertEmailQeueAttach(emailqueueattach emailQeueAttach)
        {
            return _context.Insert(emailQeueAttach);
        }

        public long UpdateDistributionInfo(distributionqueue distributionQueue)
        {
            return _context.Update(distributionQueue);
        }

        /// <summary>
        /// Unlike the other recipient reads, this query fetches only EMAILUSERPART, DOMAIN and
        /// STATUS for each matching row.
        /// </summary>
        public IEnumerable<emailqueuerecip> GetRecipientsByStatus(long distributionRequestID, long status)
        {
            return _context.Execute(_getRecipientByStatus, distributionRequestID, status)
                           .Select(x => x.GetDataObject<emailqueuerecip>());
        }

        /// <summary>
        /// These query objects are static, so each is built once for the class and reused by every
        /// instance. SETTINGID is fixed at 0 inside this query, so the query takes no arguments.
        /// </summary>
        private static IQuery _getSettings = Select
                                                .From<distributionsvcsettings>()
                                                .Where.BeginScope
                                                    .Column(distributionsvcsettings.Columns.SETTINGID).Equals.ConstantValue(0)
                                                .EndScope
                                                .EndQuery;

        private static IQuery _getContentTypeOverrides = Select
                                                            .From<contenttypeoverride>()
                                                            .EndQuery;

        /// <summary>
        /// Has no Where clause, so it always targets every row of the table.
        /// </summary>
        private static IModifierQuery _deleteAllContentTypeOverrides = Delete<contenttypeoverride>
                                                                        .EndQuery;

        /// <summary>
        /// The placeholders are filled by position: the two Set values first, then the Where value.
        /// </summary>
        private static IModifierQuery _assignAndUpdateUnassignedRequests = Update<distributionqueue>
                                                                            .Set
                                                                            .Column(distributionqueue.Columns.PROCESSINGID).Equals.Value
                                                                            .Column(distributionqueue.Columns.REQUESTSTATUS).Equals.Value
                                                                            .Where.Column(distributionqueue.Columns.PROCESSINGID).Equals.Value
                                                                            .EndQuery;

        /// <summary>
        /// Sorting on RETRIES first puts the rows with fewer retries ahead of the others.
        /// DISTREQUESTNUM then breaks ties between rows with the same retry count.
        /// </summary>
        private static IQuery _getRequestsForTask = Select.From<distributionqueue>()
                                                        .Where.Column(distributionqueue.Columns.PROCESSINGID).Equals.Value
                                                        .OrderAscendingBy.Column(distributionqueue.Columns.RETRIES)
                                                        .OrderAscendingBy.Column(distributionqueue.Columns.DISTREQUESTNUM)
                                                        .EndQuery;

        /// <summary>
        /// Of the three placeholders, the first is the new STATUS and the other two make up the
        /// scoped Where condition, which combines DISTREQUESTNUM and the current STATUS with And.
        /// </summary>
        private static IModifierQuery _updateRecipientsStatus = Update<emailqueuerecip>
                                                                    .Set
                                                                    .Column(emailqueuerecip.Columns.STATUS).Equals.Value
                                                                    .Where.BeginScope
                                                                    .Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value.And
                                                                    .Column(emailqueuerecip.Columns.STATUS).Equals.Value
                                                                    .EndScope
                                                                .EndQuery;

        private static IQuery _getDistributionInfo = Select.From<emailqueue>()
                                                        .Where.Column(emailqueue.Columns.DISTREQUESTNUM).Equals.Value
                                                        .EndQuery;

        /// <summary>
        /// Selects only DISTREQUESTNUM. The In placeholder takes the whole InClauseList as one
        /// argument.
        /// </summary>
        private static IQuery _checkNotificaitonsComplete = Select.Columns(distributionhist.Columns.DISTREQUESTNUM)
                                                                        .From<distributionhist>()
                                                                        .Where.BeginScope
                                                                            .Column(distributionhist.Columns.DISTREQUESTNUM).In.Values
                                                                        .EndScope
                                                                    .EndQuery;

        /// <summary>
        /// This delete and the three after it share one shape: a scoped Where on DISTREQUESTNUM
        /// with a single Value placeholder, each aimed at a different table.
        /// </summary>
        private static IModifierQuery _deleteEmailQueue = Delete<emailqueue>
                                                            .Where.BeginScope
                                                                .Column(emailqueue.Columns.DISTREQUESTNUM).Equals.Value
                                                            .EndScope
                                                        .EndQuery;

        private static IModifierQuery _deleteRecipientQueue = Delete<emailqueuerecip>
                                                                .Where.BeginScope
                                                                    .Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value
                                                                .EndScope
                                                            .EndQuery;

        private static IModifierQuery _deleteAttachmentQueue = Delete<emailqueueattach>
                                                                .Where.BeginScope
                                                                    .Column(emailqueueattach.Columns.DISTREQUESTNUM).Equals.Value
                                                                .EndScope
                                                            .EndQuery;

        private static IModifierQuery _deleteDistributionQueue = Delete<distributionqueue>
                                                                .Where.BeginScope
                                                                    .Column(distributionqueue.Columns.DISTREQUESTNUM).Equals.Value
                                                                .EndScope
                                                            .EndQuery;

        private static IQuery _getRecipientsForRequest = Select.From<emailqueuerecip>()
                                                            .Where.Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value
                                                            .OrderAscendingBy.Column(emailqueuerecip.Columns.SEQUENCEID)
                                                            .EndQuery;

        /// <summary>
        /// Both placeholders are in the Where clause, request number first and then status, which
        /// matches the argument order in GetPendingToSendRecipientsForEmailRequestByrequestId.
        /// </summary>
        private static IQuery _getPendingToSendRecipientsForRequest = Select.From<emailqueuerecip>()
                                                            .Where.Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value
                                                                .And.Column(emailqueuerecip.Columns.STATUS).Equals.Value
                                                            .OrderAscendingBy.Column(emailqueuerecip.Columns.SEQUENCEID)
                                                            .EndQuery;

        private static IQuery _getAttachmentsForRequest = Select.From<emailqueueattach>()
                                                            .Where.Column(emailqueueattach.Columns.DISTREQUESTNUM).Equals.Value
                                                            .OrderAscendingBy.Column(emailqueueattach.Columns.SEQUENCEID)
                                                            .EndQuery;

        /// <summary>
        /// Restricts the result to three columns, and the Where combines DISTREQUESTNUM and STATUS
        /// with And. The arguments are therefore the request number and then the status.
        /// </summary>
        private static IQuery _getRecipientByStatus = Select
                                                            .Columns(emailqueuerecip.Columns.EMAILUSERPART, emailqueuerecip.Columns.DOMAIN, emailqueuerecip.Columns.STATUS)
                                                            .From<emailqueuerecip>()
                                                                .Where
                                                                    .BeginScope
                                                                        .Column(emailqueuerecip.Columns.DISTREQUESTNUM).Equals.Value
                                                                        .And
                                                                        .Column(emailqueuerecip.Columns.STATUS).Equals.Value
                                                                    .EndScope
                                                            .EndQuery;
    }
}
