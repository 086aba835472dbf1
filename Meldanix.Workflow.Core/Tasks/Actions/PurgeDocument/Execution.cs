/*
 * Purges the document behind a workflow work item once a series of checks allows it. Execute gates
 * the purge on writable keywords, the configured file-type filter, the checkout state found by
 * GetDocumentEDMStatus, and the document's retention. It then purges with client privileges raised
 * for the duration. If the document's batch is locked, LogFilesFailedToDelete writes one
 * transaction-log entry per distinct page file, and a reduced purge without Reclaim runs instead.
 * The caller sees the outcome in two places: the returned ExecutionResult and
 * args.LastExecutionStatus, which starts as Failed and becomes Success only after a purge call has
 * been made.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Meldanix.Batch;
using Meldanix.Localization;
using Meldanix.Providers;
using Meldanix.Services;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PurgeDocument;

using PurgeFlags = Meldanix.PurgeFlags;

namespace Meldanix.Workflow.Core.Tasks.Actions.PurgeDocument
{
    /// <summary>
    /// Class that will execute the Purge Document action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        public Execution(
            IBatchProcessProvider batchProcessProvider,
            ICheckOutItemStandardService checkoutItemStandardService,
            ICheckOutItemPersistentService checkoutItemPersistentService,
            Meldanix.Services.IDocumentService documentService,
            ISystemPropertiesProvider systemPropertiesProvider,
            ILegacyWorkflow legacyWorkflow,
            ITaskExecutionUtils taskExecutionUtils,
            ITransactionLogService transactionLogService)
        {
            // Every dependency is required; a null one fails construction here rather than at
            // first use inside Execute.
            Guard.VerifyArgumentNotNull(batchProcessProvider, nameof(batchProcessProvider));
            Guard.VerifyArgumentNotNull(checkoutItemPersistentService, nameof(checkoutItemPersistentService));
            Guard.VerifyArgumentNotNull(checkoutItemStandardService, nameof(checkoutItemStandardService));
            Guard.VerifyArgumentNotNull(documentService, nameof(documentService));
            Guard.VerifyArgumentNotNull(systemPropertiesProvider, nameof(systemPropertiesProvider));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(transactionLogService, nameof(transactionLogService));

            _batchProcessProvider = batchProcessProvider;
            _checkoutItemPersistentService = checkoutItemPersistentService;
            _checkoutItemStandardService = checkoutItemStandardService;
            this.documentService = documentService;
            _systemPropertiesProvider = systemPropertiesProvider;
            _legacyWorkflow = legacyWorkflow;
            _taskExecutionUtils = taskExecutionUtils;
            _transactionLogService = transactionLogService;
        }

        #endregion Constructor

        #region Overridden Functions

        /// <summary>
        /// This function will execute the Purge Document action when the single work item rule
        /// evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the Purge Document action will be executed.</param>
        /// <param name="queue">The queue containing the item</param>
        /// <param name="configuration">The configurations made for the Purge Document action.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <returns>Returns execution status (DoNotBreak or BreakAll).</returns>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The work item is read as a document, and every later check and the purge itself work
            // on this document object.
            IDocument document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            ExecutionResult result = ExecutionResult.None;
            // Status starts as Failed and moves to Success only after a purge call, so every early
            // exit below, including the read-only keyword case, reports failure.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            bool purgeDocument = false;
            // When keywords are read-only, purgeDocument stays false and the method returns None
            // with a Failed status, without writing a trace line.
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                if (configuration.PurgeAllDocuments)
                {
                    purgeDocument = true;
                }
                else
                {
                    // If user not selected for purge all documents, check for specific file types
                    FileTypes fileType = document.DefaultFileType.FileTypeID;
                    // With PurgeAllDocuments off, only these four file types qualify; any other
                    // type yields False and a trace naming the document ID and file type.
                    switch (fileType)
                    {
                        case FileTypes.DisplayString_AppWordDocument:
                        case FileTypes.DisplayString_AppExcelWorkbook:
                        case FileTypes.DisplayString_AppPowerPointPresentation:
                        case FileTypes.DisplayString_AppWorksWordDocument:
                            purgeDocument = true;
                            break;
                        default:
                            result = ExecutionResult.False;
                            args.WorkflowTrace.Write("Can't purge doc #({0}): Invalid File Type [{1}]", document.ID, fileType);
                            break;
                    }
                }
            }

            if (purgeDocument)
            {
                // A checkout held by the current user does not block the purge; only a checkout
                // held by a different user does.
                DocumentCheckoutStatus edmStatus = GetDocumentEDMStatus(session, document);
                if (edmStatus == DocumentCheckoutStatus.CheckedOutByAnotherUser)
                {
                    result = ExecutionResult.False;
                        args.WorkflowTrace.Write("Can't purge doc #({0}): checked out by another user", document.ID);
                }
                else if (!document.HasRetentionExpired())
                {
                    // A document whose retention has not yet expired is kept, and the result is
                    // False, as in the checkout case.
                    result = ExecutionResult.False;
                        args.WorkflowTrace.Write("Can't purge doc #({0}): excluded by document retention", document.ID);
                }
                else
                {
                    // The task-execution log entry is written here only when the task's
                    // LogExecution flag is false, and it is written before any purge call.
                    if (!(args.Task.LogExecution))
                    {
                        ((IAction)args.Task).LogTaskExecution(session, (IWorkItem)document, args.WorkflowTrace, args.Queue);
                    }
                    // Both client privilege overrides are scoped to this using block, so the batch
                    // lookup, the failed-file logging and both purge calls run with RemoveObjects
                    // and AccessWorldwideWeb allowed, and the overrides are disposed even if a
                    // purge call throws.
                    using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.RemoveObjects))
                    using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.AccessWorldwideWeb))
                    {
                        // lockDone stays true when the document has no batch (BatchID 0 or less)
                        // or its batch cannot be found; it becomes false only when a found batch
                        // reports itself locked.
                        bool lockDone = true;
                        if (document.BatchID > 0)
                        {
                            IBatchProcess batch = 
                                this._batchProcessProvider.GetBatchProcess(session, document.BatchID);
                            if (batch == null)
                            {
                                // A missing batch is traced but not treated as a lock, so the full
                                // purge below still runs.
                                args.WorkflowTrace.Write(
                                    "Failed to find batch by batch ID(#{0})" +
                                    " on the document(#{1}), but the document will continue to be purged!",
                                    document.BatchID, document.ID);
                            }
                            else
                            {
                                if (batch.IsLocked())
                                {
                                    lockDone = false;
                                }
                            }
                        }

                        // Example: BatchID 42 with a locked batch takes the else branch, while
                        // BatchID 0 reaches this branch directly.
                        if (lockDone)
                        {
                            // The full purge removes folder references and files and adds Reclaim;
                            // with BreakProcessing set the result becomes DocumentDeleted,
                            // otherwise it stays None.
                            this.documentService.Purge(
                                session, document, PurgeFlags.RemoveFolderReferences | PurgeFlags.Reclaim | PurgeFlags.Files);
                            if (configuration.BreakProcessing)
                            {
                                result = ExecutionResult.DocumentDeleted;
                            }
                        }
                        else
                        {
                            // The page files are logged before the reduced purge, which omits
                            // Reclaim, and a trace then names the document and its busy batch.
                            LogFilesFailedToDelete(session, document, queue, args);
                            // when rendition files fail to delete
                            this.documentService.Purge(session, document, PurgeFlags.RemoveFolderReferences | PurgeFlags.Files);
                            args.WorkflowTrace.Write(
                                "The files of document(#{0}) are not purged because its batch(#{1}) is in operation.",
                                document.ID, document.BatchID);
                        }
                    }

                    // Success is recorded whichever purge branch ran, including the reduced purge
                    // for a locked batch.
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }

            // The result is None for read-only keywords, the reduced purge, or a full purge
            // without BreakProcessing; False for a rejected file type, checkout or retention; and
            // DocumentDeleted for a full purge with BreakProcessing.
            return result;
        }

        #endregion Overridden Functions

        #region Private Methods

        /// <summary>
        /// Check the checkout status of a document.
        /// </summary>
        /// <param name="session">The session the document is on.</param>
        /// <param name="document">The document to be checked.</param>
        /// <returns>
        /// Three possible values:
        /// <see cref="DocumentCheckoutStatus.CheckOutUndefined"/>,
        /// <see cref="DocumentCheckoutStatus.CheckedOutByAnotherUser"/>,
        /// <see cref="DocumentCheckoutStatus.CheckedOutBySameUser"/>.
        /// </returns>
        private DocumentCheckoutStatus GetDocumentEDMStatus(ISession session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // CheckOutUndefined is returned whenever neither store yields a checkout with a
            // positive user ID.
            DocumentCheckoutStatus status = DocumentCheckoutStatus.CheckOutUndefined;
            long userID = 0;

            ICheckOutItemStandard standard;
            // The standard checkout store is asked first; the persistent store is consulted only
            // when the standard lookup fails or yields null.
            bool success = _checkoutItemStandardService.TryGetCheckOutItem(session, document.ID, out standard);
            if (success && standard != null)
            {
                userID = standard.UserID;
            }
            else
            {
                ICheckOutItemPersistent persistent;
                success = _checkoutItemPersistentService.TryGetCheckOutItem(session, document.ID, out persistent);
                if (success && persistent != null)
                {
                    userID = persistent.UserID;
                }
            }

            // Example: with session.UserID 12, a checkout owned by user 7 gives
            // CheckedOutByAnotherUser, one owned by user 12 gives CheckedOutBySameUser, and a user
            // ID of 0 leaves CheckOutUndefined.
            if (userID > 0)
            {
                status = userID == session.UserID ? DocumentCheckoutStatus.CheckedOutBySameUser : DocumentCheckoutStatus.CheckedOutByAnotherUser;
            }

            return status;
        }

        /// <summary>
        /// Enumerate the possible checkout status of a document.
        /// </summary>
        private enum DocumentCheckoutStatus : int
        {
            /// <summary>
            /// Cannot acquire the checkout status.
            /// </summary>
            CheckOutUndefined = 0,

            /// <summary>
            /// The document is successfully checked out.
            /// </summary>
            CheckOutSucceeded = 1,

            /// <summary>
            /// The document is checked out by another user.
            /// </summary>
            CheckedOutByAnotherUser = 2,

            /// <summary>
            /// The document is checked out by the current user.
            /// </summary>
            CheckedOutBySameUser = 3,

            /// <summary>
            /// Document is not checked out.
            /// </summary>
            CheckOutNobody = 4
        }

        /// <summary>
        /// Log the disk files that cannot be deleted.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="document">Any document.</param>
        /// <param name="queue">The queue to be used for logging.</param>
        /// <param name="args">The task execution args to be used for logging.</param>
        private void LogFilesFailedToDelete(ISession session, IDocument document, IQueue queue, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // The ServerAdministratorPurge override is held for the whole walk over revisions,
            // renditions and pages, and released when the block ends.
            using(session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ServerAdministratorPurge))
            {
                // Each entry records the disk group ID, logical platter ID and relative path of a
                // file already logged, so a file shared across revisions or renditions is logged
                // once.
                List<Tuple<long, long, string>> filesProcessed = new List<Tuple<long, long, string>>();

                foreach (IRevision revision in document.Revisions)
                {
                    foreach (IRendition rendition in revision.Renditions)
                    {
                        // The duplicate check matches disk group and platter exactly and the path
                        // case-insensitively, so 'Img\A.tif' and 'img\a.TIF' on disk group 3,
                        // platter 5 produce only one entry; each page scans the whole list.
                        foreach (IDocumentPage path in rendition.Pages)
                        {
                            // don't log duplicated entries.
                            if (filesProcessed.Where(
                                t => t.Item1 == path.DiskgroupID
                                    && t.Item2 == path.LogicalPlatterID
                                    && String.Compare(t.Item3, path.RelativePath, true) == 0).FirstOrDefault() == null)
                            {
                                Tuple<long, long, string> file = new Tuple<long, long, string>(path.DiskgroupID, path.LogicalPlatterID, path.RelativePath);
                                filesProcessed.Add(file);
                                // The server log locale is read again for each distinct file, and
                                // the message is formatted in that locale with the path, disk
                                // group and platter.
                                CultureInfo serverLocale =
                                    this._systemPropertiesProvider.GetSystemProperties(session.DataSourceName).ServerLogLocale;
                                string transaction = Strings.GetString(
                                    "STR_WF_DOC_FILE_FAILED_TO_PURGE",
                                    serverLocale,
                                    path.RelativePath,
                                    path.DiskgroupID,
                                    path.LogicalPlatterID);
                                // A null queue is allowed here; its life cycle ID and queue ID are
                                // then written as 0.
                                this._transactionLogService.CreateEntry(session,
                                    queue != null ? queue.LifeCycleID : 0,
                                    queue != null ? queue.ID : 0,
                                    document as IWorkItem,
                                    ObjectType.Document,
                                    args.TaskID,
                                    args.TaskName,
                                    session.UserID,
                                    0,
                                    0,
                                    transaction,
                                    false);
                            }
                        }
                    }
                }
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Looks up the document's batch so Execute can tell whether it is locked.
        /// </summary>
        private readonly IBatchProcessProvider _batchProcessProvider;

        /// <summary>
        /// Consulted for a checkout only after the standard store finds none.
        /// </summary>
        private readonly ICheckOutItemPersistentService _checkoutItemPersistentService;

        /// <summary>
        /// First store asked for the document's checkout owner.
        /// </summary>
        private readonly ICheckOutItemStandardService _checkoutItemStandardService;

        /// <summary>
        /// Performs both the full purge and the reduced purge.
        /// </summary>
        private readonly Meldanix.Services.IDocumentService documentService;

        /// <summary>
        /// Supplies the server log locale used to format failed-file messages.
        /// </summary>
        private readonly ISystemPropertiesProvider _systemPropertiesProvider;

        /// <summary>
        /// Any object that implements legacy unity interface.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;

        /// <summary>
        /// Task execution helper.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Receives one entry per distinct page file logged by LogFilesFailedToDelete.
        /// </summary>
        private readonly ITransactionLogService _transactionLogService;
    }
}
