/*
 * Adds medical-records behaviour to a legacy workflow queue. The flags2 bits decide the queue's
 * MRMQueueType, and only coding-completion queues write chart coding logs when a work item enters
 * or leaves. On entry and on exit the code finds the chart ID for the work item's document through
 * IMedicalChartDataAccess. It then adds or updates the log rows for that chart, this queue and its
 * life cycle. Any failure along that path is traced, written to the transaction log and raised to
 * the caller as MRMChartLogException.
 */
using System;
using Meldanix.Common.Core;
using FenteLor;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Services;
using Meldanix.Providers;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.MedicalRecords;

/// <summary>
/// The items in this queue must be documents; the chart is found by looking up the document's ID.
/// </summary>
internal class MRMLegacyQueue : LegacyQueue, IMRMQueue
{
    #region CONSTRUCTORS

    private readonly IQueueFacade _queueFacade;
    /// <summary>
    /// Used for the document-to-chart lookup and for the coding-queue log writes on entry and exit.
    /// </summary>
    private readonly IMedicalChartDataAccess _medicalChartDataAccess;

    public MRMLegacyQueue(string dsn, lcstate dataObject, long seqnum, IQueueFacade queueFacade,
        ILegacyWorkItemDataAccess legacyWorkItemDataAccess, ILegacyQueueDataAccess queueLegacyDataAccess,
        IFolderTypeProvider folderTypeProvider, ISessionCache sessionCache,
        IMedicalChartDataAccess medicalChartDataAccess, IDocumentQueryProvider documentQueryProvider,
        ITaskExecutionServiceInternal taskExecutionService) :
        base(dsn, dataObject, seqnum, queueFacade, legacyWorkItemDataAccess, queueLegacyDataAccess,
            folderTypeProvider, sessionCache, documentQueryProvider, taskExecutionService)
    {
        Guard.StringIsNotNullOrWhitespace(dsn);
        Guard.VerifyArgumentNotNull(dataObject);
        Guard.DoNotVerify(seqnum);
        Guard.VerifyArgumentNotNull(queueFacade);
        Guard.VerifyArgumentNotNull(legacyWorkItemDataAccess);
        Guard.VerifyArgumentNotNull(queueLegacyDataAccess);
        Guard.VerifyArgumentNotNull(folderTypeProvider);
        Guard.VerifyArgumentNotNull(sessionCache);
        Guard.VerifyArgumentNotNull(legacyWorkItemDataAccess);
        Guard.VerifyArgumentNotNull(queueLegacyDataAccess);
        Guard.VerifyArgumentNotNull(folderTypeProvider);
        Guard.VerifyArgumentNotNull(sessionCache);
        Guard.VerifyArgumentNotNull(medicalChartDataAccess);
        Guard.VerifyArgumentNotNull(documentQueryProvider);
        Guard.VerifyArgumentNotNull(taskExecutionService);
        _queueFacade = queueFacade;
        _medicalChartDataAccess = medicalChartDataAccess;

    }

    /// <summary>
    /// True only for a work queue whose MRMQueueType is CodingCompletion and whose flags2 also has
    /// the CodingComplete bit. A queue with CoderInbox set never qualifies, because that bit wins
    /// in MRMQueueType.
    /// </summary>
    public bool IsCodingCompletionMRMQueue
    {
        get
        {
            var queueType = this.MRMQueueType;
            var flags = FlagUtility.IsFlagSet(dataObject.flags2, (long)QueueFlags2.CodingComplete);
            return queueType == MRMQueueType.CodingCompletion && flags;
        }
    }

/// <summary>
    ///     Retrieves the queue type for a given MRQueue
    /// </summary>
    public MRMQueueType MRMQueueType
    {
        get
        {
            // The type stays at the enum's zero value for any queue that is not a work queue.
            MRMQueueType queueType = 0;
            // The else chain has no braces, so it binds to the inner flag checks. The bits are
            // tested in the order CoderInbox, CodingQueue, MedicalChart, and the first one that is
            // set decides. A work queue with none of them set is Regular.
            if (this.QueueType == QueueType.Work)
                if (FlagUtility.IsFlagSet(dataObject.flags2, (long)QueueFlags2.CoderInbox))
                    queueType = MRMQueueType.CoderInbox;
                else if (FlagUtility.IsFlagSet(dataObject.flags2, (long)QueueFlags2.CodingQueue))
                    queueType = MRMQueueType.CodingCompletion;
                else if (FlagUtility.IsFlagSet(dataObject.flags2, (long)QueueFlags2.MedicalChart))
                    queueType = MRMQueueType.MedicalChart;
                else
                    queueType = MRMQueueType.Regular;
            return queueType;
        }
    }

#endregion CONSTRUCTORS

    #region METHODS

    /// <summary>
    /// Runs when a work item enters the queue; unlike OnExit, this override calls no base handler.
    /// </summary>
    protected override void OnEntry(Meldanix.ISession session, IWorkItem chartVEDoc)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(chartVEDoc);
        // failed starts as true and is cleared only on success or on the early return for other
        // queue types. Any exception, or a false result from either step, therefore reaches the
        // failure path in finally.
        var failed = true;
        var chartId = 0L;
        var failMessage = string.Empty;

        try
        {
            if (this.MRMQueueType != MRMQueueType.CodingCompletion)
            {
                // Only Coding Completion queues are logged
                failed = false;
                return;
            }

            // A false result keeps the lookup's message and chart ID for the report in finally.
            if (!GetMedRecChartNumber(session, chartVEDoc, out chartId, out failMessage)) return;

            // Insert a row into chartcodeflow
            if (!_medicalChartDataAccess.AddLogsWhenEnteringCodingQueue(DataSourceName, chartId, LifeCycleID, ID,
                    out failMessage))
                return;

            failed = false;
        }
        finally
        {
            if (failed)
            {
                // A step that failed without a message, or an exception thrown before any message
                // was set, falls back to this default text.
                if (failMessage == null || failMessage.Length == 0)
                    failMessage =
                        "Failed to insert a row into dranerel.chartcodeflow when entering a coding queue [Queue #" +
                        ID +
                        "; Document #" + chartVEDoc.ID +
                        "]";
                WorkflowTrace.GetWorkflowTrace(session)
                    .Write(WorkflowTraceLevel.Error, failMessage);

                // The chart ID logged here is still 0 if the failure came before the lookup
                // assigned it.
                ServiceProvider.GetRequiredService<ITransactionLogService>()
                    .CreateEntry(session, LifeCycleID, ID, chartVEDoc, ObjectType.MRMQueue,
                        chartId, string.Empty, 0L,
                        0L, 0u,
                        failMessage, false);

                // This is thrown from finally, so it replaces any exception already propagating,
                // and callers see MRMChartLogException with WorkflowOperation.Entry.
                throw new MRMChartLogException(LifeCycleID, ID, chartVEDoc.ID, chartId, failMessage,
                    WorkflowOperation.Entry);
            }
        }
    }

    public override void OnExit(Meldanix.ISession session, IWorkItem chartVEDoc)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(chartVEDoc);
        // The base exit handling runs first for every queue type. If it throws, the try block
        // below is never entered and nothing is logged.
        base.OnExit(session, chartVEDoc);
        var failed = true;
        var chartId = 0L;
        var failMessage = string.Empty;

        try
        {
            // Other queue types return with failed cleared, so finally neither logs nor throws.
            if (this.MRMQueueType != MRMQueueType.CodingCompletion)
            {
                // Only Coding Completion queues are logged
                failed = false;
                return;
            }

            // Get chart number keyword
            if (!GetMedRecChartNumber(session, chartVEDoc, out chartId, out failMessage)) return;

            // Update / Copy row in chartcodeflow to chartcodehist
            if (!_medicalChartDataAccess.UpdateLogsWhenExitingCodingQueue(
                    DataSourceName, chartId, ID, session.User.ID, out failMessage))
                return;

            failed = false;
        }
        finally
        {
            if (failed)
            {
                if (failMessage == null || failMessage.Length == 0)
                    failMessage =
                        "Failed to update dranerel.chartcodeflow and dranerel.chartcodehist when leaving a coding queue [Queue #" +
                        ID +
                        "; Document #" +
                        chartVEDoc.ID +
                        "]";
                WorkflowTrace.GetWorkflowTrace(session)
                    .Write(WorkflowTraceLevel.Error, failMessage);

                // This matches OnEntry's transaction log entry except that 1L is passed where
                // OnEntry passes 0L.
                ServiceProvider.GetRequiredService<ITransactionLogService>()
                    .CreateEntry(session, LifeCycleID, ID, chartVEDoc, ObjectType.MRMQueue,
                        chartId, string.Empty, 1L,
                        0L, 0u,
                        failMessage, false);

                throw new MRMChartLogException(LifeCycleID, ID, chartVEDoc.ID, chartId, failMessage,
                    WorkflowOperation.Exit);
            }
        }
    }

    /// <summary>
    /// Finds the chart for a document work item by the document's ID and returns false with a
    /// message when the lookup gives 0 or less. A work item that is not an IDocument throws
    /// InvalidOperationException. In OnEntry and OnExit that exception goes through the failure
    /// path and is replaced by MRMChartLogException.
    /// </summary>
    private bool GetMedRecChartNumber(Meldanix.ISession session, IWorkItem workItem, out long chartID,
        out string failureMsg)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(workItem);
        var document = workItem as Meldanix.IDocument;
        if (document == null)
            throw new InvalidOperationException("Work Item " + workItem.IdentificationStringShort +
                                                " is not a document");

        var success = false;
        chartID = 0;
        failureMsg = string.Empty;

        // Example: a lookup result of 0 or -1 makes this method return false with the invalid
        // chart ID message, which the caller then reports.
        chartID = _medicalChartDataAccess.GetChartIDByWFItemNum(session.DataSourceName, document.ID);

        if (chartID <= 0)
            failureMsg =
                $"Invalid chart ID keyword value[Queue: #{ID}, Document: #{document.ID}]";
        else
            success = true;

        return success;
    }

    #endregion METHODS
}
