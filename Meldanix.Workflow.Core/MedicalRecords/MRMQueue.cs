/*
 * Adds medical-records behaviour to a Unity queue that holds chart work items. The flags2 bits
 * pick the MRMQueueType, and only coding-completion queues write chart coding logs as items enter
 * and leave. The chart ID is taken directly from the chart work item. IMedicalChartDataAccess then
 * adds log rows on entry and updates them on exit, passing the exiting user's ID. Any failure is
 * traced, written to the transaction log and raised as MRMChartLogException.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using FenteLor;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.MedicalRecords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.MedicalRecords;

/// <summary>
/// Unlike MRMLegacyQueue, this queue needs no database lookup for the chart ID, because the work
/// item itself is the chart.
/// </summary>
internal class MRMQueue : UnityQueue, IMRMQueue
{
    #region CONSTRUCTORS

    private readonly IQueueFacade _queueFacade;
    /// <summary>
    /// Used for the coding-queue log writes on entry and exit.
    /// </summary>
    private readonly IMedicalChartDataAccess _medicalChartDataAccess;

    public MRMQueue(string dsn, lcstate dataObject, long seqnum, IQueueFacade queueFacade,
        IUnityQueueDataAccess queueUnityDataAccess, ISessionCache sessionCache,
        IMedicalChartDataAccess medicalChartDataAccess, ITaskExecutionServiceInternal taskExecutionService) :
        base(dsn, dataObject, seqnum, queueFacade, queueUnityDataAccess, sessionCache, taskExecutionService)
    {
        Guard.StringIsNotNullOrWhitespace(dsn);
        Guard.VerifyArgumentNotNull(dataObject);
        Guard.DoNotVerify(seqnum);
        Guard.VerifyArgumentNotNull(queueFacade);
        Guard.VerifyArgumentNotNull(queueUnityDataAccess);
        Guard.VerifyArgumentNotNull(sessionCache);
        Guard.VerifyArgumentNotNull(medicalChartDataAccess);
        Guard.VerifyArgumentNotNull(taskExecutionService);

        _queueFacade = queueFacade;
        _medicalChartDataAccess = medicalChartDataAccess;

    }

    /// <summary>
    /// Needs both the CodingQueue bit, through MRMQueueType, and the CodingComplete bit. A work
    /// queue flagged CoderInbox is excluded even if both of those bits are set.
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
            // Queues that are not work queues keep the enum's zero value.
            MRMQueueType queueType = 0;
            // The else chain has no braces, so it belongs to the inner if and only work queues are
            // classified. CoderInbox is checked before CodingQueue and MedicalChart, and Regular
            // is the fallback.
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

    protected override void OnEntry(Meldanix.ISession session, IWorkItem chartWorkItem)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(chartWorkItem);
        // failed is cleared only on success or on the early return for other queue types. An
        // exception leaves it true, including the one GetMedRecChartNumber throws for a non-chart
        // item.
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

            if (!GetMedRecChartNumber(session, chartWorkItem, out chartId, out failMessage)) return;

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
                // This default text is used for a failure that left no message, such as an
                // exception thrown before any step set one.
                if (failMessage == null || failMessage.Length == 0)
                    failMessage =
                        "Failed to insert a row into dranerel.chartcodeflow when entering a coding queue [Queue #" +
                        ID +
                        "; Document #" + chartWorkItem.ID +
                        "]";
                WorkflowTrace.GetWorkflowTrace(session)
                    .Write(WorkflowTraceLevel.Error, failMessage);

                // chartId is still 0 here if the failure happened before the chart ID was read.
                ServiceProvider.GetRequiredService<ITransactionLogService>()
                    .CreateEntry(session, LifeCycleID, ID, chartWorkItem, ObjectType.MRMQueue,
                        chartId, string.Empty, 0L,
                        0L, 0u,
                        failMessage, false);

                // This is thrown from finally, so it replaces any exception already propagating
                // from the try block.
                throw new MRMChartLogException(LifeCycleID, ID, chartWorkItem.ID, chartId, failMessage,
                    WorkflowOperation.Entry);
            }
        }
    }

    public override void OnExit(Meldanix.ISession session, IWorkItem chartVEDoc)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(chartVEDoc);
        // The base exit handling runs for every queue type and before any logging. If it throws,
        // the try block below is never entered.
        base.OnExit(session, chartVEDoc);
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

            // Get chart ID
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

                // This differs from OnEntry's transaction log entry only in passing 1L where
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
    /// Reads the chart ID from a chart work item. A work item whose WorkItemType is not Chart, or
    /// that does not cast to IChartWorkItem, throws InvalidOperationException. An ID of 0 or less
    /// returns false with a failure message; for example, a chart with ID 0 is reported as having
    /// an invalid chart ID.
    /// </summary>
    private bool GetMedRecChartNumber(Meldanix.ISession session, IWorkItem workItem, out long chartID,
        out string failureMsg)
    {
        Guard.VerifyArgumentNotNull(session);
        Guard.VerifyArgumentNotNull(workItem);
        var success = false;
        failureMsg = string.Empty;
        if (workItem.WorkItemType == WorkItemType.Chart)
        {
            var chart = workItem as IChartWorkItem;
            if (chart == null)
                throw new InvalidOperationException("Work Item " + workItem.IdentificationStringShort +
                                                    " is not a chart");

            chartID = chart.ID;
        }
        else
        {
            // This branch throws, so the out parameter chartID needs no value on this path.
            throw new InvalidOperationException("Work Item " + workItem.IdentificationStringShort + " is not a chart");
        }

        if (chartID <= 0)
        {
            failureMsg = $"Invalid chart ID [Queue: #{ID}, Work Item: #{workItem.ID}]";
            success = false;
        }
        else
        {
            success = true;
        }

        return success;
    }

    #endregion METHODS
}
