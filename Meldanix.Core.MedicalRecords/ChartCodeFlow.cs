/*
 * Keeps one row that places a chart in a coding queue within a lifecycle, and exposes the row's
 * fields (user, priority, workflow lifecycle and state numbers, completion flag) as properties.
 * Static methods and instance methods both create a ChartCodeFlowDataAccess for a session and hand
 * lookups, assignment, insertion, update and lifecycle transitions to it. The queue, lifecycle and
 * the current user's initial-queue flows are loaded on first use and cached in each instance. Load
 * builds the where clause from the key columns as they were read. Routing and auto-assignment
 * change the assigned user, then write a ChartChangeHistory row and a ChartCodeHistory copy of the
 * flow.
 */
using Meldanix;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Workflow;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Microsoft.Extensions.Logging.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartCodeFlow : CoreDataObjectContainerSessionBased<chartcodeflow>
    {
        #region Constructors

        /// <summary>
        /// Session is not set here, so a caller must supply one before any data access; the static
        /// Insert does this through SessionObject right after construction.
        /// </summary>
        public ChartCodeFlow()
        {
            // The queue provider is resolved once per instance so GetWorkflowQueue and
            // GetUnassignedChart can reuse it.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        /// <summary>
        /// Create a ChartCodeFlow object within a session context
        /// </summary>
        public ChartCodeFlow(Session session)
        {
            // Session is assigned before the provider is resolved, so the instance is usable for
            // data access as soon as construction ends.
            Session = session;
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Copied from the chart's admit type when the static Insert creates a flow.
        /// </summary>
        public long AdmitTypeID
        {
            get { return dataObject.admittypenum; }
            set { dataObject.admittypenum = value; }
        }

        /// <summary>
        /// Unique ChartCode Chart ID
        /// </summary>
        public long ChartID
        {
            get { return dataObject.chtnum; }
            set { dataObject.chtnum = value; }
        }

        /// <summary>
        /// Chart flow entry date
        /// </summary>
        public System.DateTime EntryDate
        {
            get { return dataObject.entrydate; }
            set { dataObject.entrydate = value; }
        }

        /// <summary>
        /// OnBase Facility ID
        /// </summary>
        public long FacilityID
        {
            get { return dataObject.facilitynum; }
            set { dataObject.facilitynum = value; }
        }

        /// <summary>
        /// Workflow Lifecycle ID 
        /// </summary>
        public long CodingWorkflowLifecycleID
        {
            get { return dataObject.lcnum; }
            set { dataObject.lcnum = value; }
        }

        /// <summary>
        /// Workflow State ID 
        /// </summary>
        public long CodingWorkflowQueueID
        {
            get { return dataObject.statenum; }
            set { dataObject.statenum = value; }
        }
        
        /// <summary>
        /// Whether coding is complete for this chart's queue
        /// </summary>
        public bool IsCodingComplete
        {
            // The column holds a number: any nonzero value reads as true, and the setter writes 1
            // for true and 0 for false.
            get { return Convert.ToBoolean(dataObject.iscompleted); }
            set { dataObject.iscompleted = Convert.ToInt64(value); }
        }

        /// <summary>
        /// MRMS lifecycle containing this queue
        /// </summary>
        public CodingFlow Lifecycle
        {
            get
            {
                // Loaded once and kept, so changing LifecycleID later does not change what this
                // property returns on the same instance.
                if (_lifecycle == null)
                {
                    _lifecycle = CodingFlow.GetLifecycle(Session, LifecycleID);
                }

                return _lifecycle;
            }
        }

        public long LifecycleID
        {
            get { return dataObject.codingflownum; }
            set { dataObject.codingflownum = value; }
        }

        /// <summary>
        /// Unique ChartCode CodingPriority
        /// </summary>
        public CodingPriority Priority
        {
            // The stored number is cast straight to the enum, so a value with no matching member
            // passes through unchecked.
            get { return (CodingPriority)dataObject.processpriority; }
            set { dataObject.processpriority = (long)value; }
        }

        /// <summary>
        /// MRMS queue
        /// </summary>
        public CodingQueue Queue
        {
            get
            {
                // Cached like Lifecycle: after the first read, a new QueueID is not reflected
                // here.
                if (_queue == null)
                {
                    _queue = CodingQueue.GetQueue(Session, QueueID);
                }

                return _queue;
            }
        }

        public long QueueID
        {
            get { return dataObject.codingqueuenum; }
            set { dataObject.codingqueuenum = value; }
        }

        public long UserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>
        /// Utility WhereClause for performing MRMS DataAccess layer operations
        /// </summary>
        public WhereClause WhereClause
        {
            // Stays an empty clause until Load or SetWhereClause runs, so a newly constructed flow
            // has no key columns in it.
            get { return _whereClause; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Looks up the flow by chart and coding queue only; the overload below also narrows by
        /// lifecycle.
        /// </summary>
        public static ChartCodeFlow GetChartCodeFlow(Session session, long chartID, long queueID)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            return da.GetChartCodeFlow(chartID, queueID);
        }

        public static ChartCodeFlow GetChartCodeFlow(Session session, long chartID, long queueID, long lifeCycleID)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            return da.GetChartCodeFlow(chartID, queueID, lifeCycleID);
        }

        /// <summary>
        /// Returns the ChartCodeFlow object for the given chartID and workflow queueID
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="workflowQueueID"></param>
        /// <returns></returns>
        public static ChartCodeFlow GetWorkflowBasedChartCodeFlow(Session session, long chartID, long workflowQueueID)
        {
            // Here the second number is a workflow queue ID, not a coding queue ID as in
            // GetChartCodeFlow.
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            return da.GetWorkflowBasedChartCodeFlow(chartID, workflowQueueID);
        }
        
        public static ChartCodeFlow GetChartCodeFlowForUser(Session session, long chartID, long queueID, long userID, IQueue workflowCodingQueue)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            ChartCodeFlow chartCodeFlow = null;
            // With no workflow queue the lookup uses chart, coding queue and user only; otherwise
            // the workflow queue is passed on as well. Callers such as RouteCodingChart treat a
            // null result as not found.
            if (workflowCodingQueue == null)
            {
                chartCodeFlow = da.GetChartCodeFlowForUser(chartID, queueID, userID);
            }
            else
            {
                chartCodeFlow = da.GetChartCodeFlowForUser(chartID, queueID, userID, workflowCodingQueue);
            }
            return chartCodeFlow;

        }

        public static long Assign(Session session, long assignToUserID, CodingPriority priority, long chartID, long queueID, long assignFromUserID, IQueue workflowCodingQueue)
        {
            long lifeCycleID = 0;
            long queueWorkflowID = 0;
            // Without a workflow queue both the lifecycle ID and the workflow queue ID go to the
            // data access layer as 0.
            if (workflowCodingQueue != null)
            {
                lifeCycleID = workflowCodingQueue.LifeCycleID;
                queueWorkflowID = workflowCodingQueue.ID;
            }
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            // The priority enum is passed as an int, and the returned count is the number of rows
            // the data access layer reports as changed.
            long rowsAffected = da.UpdateUserAndPriority(assignToUserID, (int)priority, chartID, queueID, lifeCycleID,queueWorkflowID, assignFromUserID);
                       
            return rowsAffected; 
        }

        /// <summary>
        /// Return Chart Flow objects for every CHARTCODEFLOW entry existing for the passed chart ID
        /// </summary>
        /// <param name="session">MRMS Session</param>
        /// <param name="chartID">unique ID for a chart</param>
        /// <returns>collection of objects</returns>
        public static ChartCodeFlowList GetChartCodeFlows(Session session, long chartID)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            return da.GetChartCodeFlows(chartID);
        }

        /// <summary>
        /// Splits every queue of the lifecycle except curQueueID into two lists: queues where the
        /// chart has an active flow are returned, and the rest go to available. Example: lifecycle
        /// queues 1, 2 and 3, current queue 1 and an active flow only in 3 give a result of [3] and
        /// available [2].
        /// </summary>
        public static CodingQueueList GetChartCodeFlowQueues(Session session, long chartID, long curQueueID, long lifecycleID, out CodingQueueList available)
        {

            CodingQueueList allQueues = CodingQueue.GetQueuesForLifecycle(session, lifecycleID);

            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            ChartCodeFlowList activeCodeFlows = da.GetActiveCodeFlows(chartID, lifecycleID);

            available = new CodingQueueList();
            CodingQueueList activeQueues = new CodingQueueList();

            foreach (CodingQueue queue in allQueues)
            {
                if (curQueueID != queue.ID)
                {
                    // Linear search of the active flows for each queue, so the cost grows with
                    // queues times flows.
                    if (activeCodeFlows.Find(delegate(ChartCodeFlow f) 
                    {
                        return f.QueueID == queue.ID;
                    })
                    != null)
                    {
                        activeQueues.Add(queue);
                    }
                    else
                    {
                        available.Add(queue);
                    }
                }
            }

            return activeQueues;
        }

        public static ChartCodeFlowList GetInitialQueueChartsForUser(Session session)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);

            // The lookup is always for the session's own user.
            return da.GetInitialQueueChartsForUser(session.User.ID);
        }

        public static ChartCodeFlowList GetChartCodeFlows(Session session, List<long> chartIDs)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            return da.GetChartCodeFlows(chartIDs);
        }

        /// <summary>
        /// Updates the passed-in Chart to insert a ChartCodeFlow entity
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chart"></param>
        public static void Insert(Session session, Chart chart)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            // Built with the parameterless constructor, so the session is attached through
            // SessionObject on the next line.
            ChartCodeFlow chartCodeFlow = new ChartCodeFlow();

            chartCodeFlow.SessionObject = session;
            chartCodeFlow.ChartID = chart.ID;
            // A new flow starts unassigned (user 0) and not complete, stamped with the local
            // current time.
            chartCodeFlow.UserID = 0;
            chartCodeFlow.EntryDate = System.DateTime.Now;
            chartCodeFlow.IsCodingComplete = false;

            chartCodeFlow.AdmitTypeID = chart.AdmitTypeID;
            chartCodeFlow.FacilityID = chart.FacilityNumber;

            // An admit type with its own lifecycle starts the chart in that lifecycle's queue at
            // sequence 0; without one, the default lifecycle and default queue are used.
            CodingFlow codingFlow = CodingFlow.GetLifecycleForAdmitType(session, chart.AdmitTypeID);
            if (codingFlow != null)
            {
                chartCodeFlow.LifecycleID = codingFlow.ID;
                chartCodeFlow.QueueID = da.GetCodingFlowXQueueForSequence(codingFlow.ID, 0).QueueID;
            }
            else
            {
                chartCodeFlow.LifecycleID = CodingFlow.GetDefaultLifecycle(session).ID;
                chartCodeFlow.QueueID = CodingQueue.GetDefaultQueue(session).ID;
            }

            chartCodeFlow.Insert();

        }

        /// <summary>
        /// In a workflow coding system queueID names a workflow queue and an unknown one throws;
        /// otherwise it names a coding queue. Only the first chart found is assigned, to the
        /// session user, and the whole search result is returned whether or not anything was
        /// assigned.
        /// </summary>
        public static ChartList AutoAssignChartForCoding(Session session, long queueID)
        {
            IQueue workflowQueue = null;
            CodingQueue mrmsQueue = null;
            if (WorkflowUtility.IsWorkflowCodingSystem(session))
            {
                IQueueProvider queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
                workflowQueue = queueProvider.GetQueue(session.DataSourceName, queueID);
                if (workflowQueue == null)
                {
                    throw new MedicalRecordsException(Strings.GetString("STR_RC_AUTO_ASSIGN_CODING_CHART_WORKFLOW_QUEUE_REQUIRED", queueID));
                }
            }
            else
            {
                mrmsQueue = CodingQueue.GetQueue(session, queueID);
            }
            CodingChartSearch search = new CodingChartSearch(session);
            ChartList chartsForAssignment = search.GetNextUnassignedChart(workflowQueue, mrmsQueue);
            if (chartsForAssignment.Count > 0)
            {
                //Build the parameters needed for the charts assignment
                string[] chartParams = { chartsForAssignment[0].ID.ToString() + ";" +  chartsForAssignment[0].QueueID.ToString()};
                
                Chart.AssignChartsForCoding(session, chartParams, MedicalRecordsPrivilegeType.Coding, session.User.ID, workflowQueue);
            }

            return chartsForAssignment;
        }
        #endregion

        /// <summary>
        /// Loads the session user's charts for the queue and filters them by confidentiality. When
        /// auto-assign is on and no chart in the list is free of other queues, one unassigned chart
        /// is assigned to the user and the list is reloaded and filtered again; an empty list also
        /// triggers this. The returned charts are granted full access last.
        /// </summary>
        public ChartList GetChartsInProgress(Session session, long queueID)
        {
            ChartList charts = GetCharts(queueID); 

            MRMConfidentialityHelper.FilterCharts(session, charts);

            if (IsAutoAssign)
            {
                bool chartsInProgress = false;

                foreach (IEnumerable<Chart> chartSlice in charts.Slice())
                {
                    // The flag turns true once a slice holds a chart that IsInProgress rejects;
                    // the loop then stops, so later slices are not checked. Example: charts A (in
                    // progress) and B (not) set the flag and no chart is auto-assigned.
                    chartsInProgress = chartSlice.Where(c => !IsInProgress(c)).HasItems();

                    if (chartsInProgress)
                    {
                        break;
                    }
                }

                if (!chartsInProgress)
                {
                    AutoAssignChart(queueID);
                    // Reloaded after assignment so the newly assigned chart appears, and filtered
                    // again because the fresh list has not been checked for confidentiality.
                    charts = GetCharts(queueID);
                    MRMConfidentialityHelper.FilterCharts(session, charts);
                }

            }

            FullAccessContext.GrantFullAccess(charts);

            return charts;
        }

        private ChartList GetCharts(long queueID)
        {
            ChartDataAccess da = new ChartDataAccess(Session);
            ChartList charts = new ChartList();

            // In workflow mode queueID is resolved to a workflow queue first; a queueID of -1
            // gives a null queue to the query.
            if (IsWorkflowCodingSystem)
            {
                var workflowQueue = GetWorkflowQueue(queueID);
                charts = da.GetWorkflowCodingCharts(Session.User.ID, workflowQueue);
            }
            else
            {
                charts = da.GetNonWorkflowCodingCharts(Session.User.ID, queueID);
            }


            return charts;
        }

        /// <summary>
        /// Read from settings on every access, not cached.
        /// </summary>
        private bool IsWorkflowCodingSystem
        {
            get
            {
                return WorkflowUtility.IsWorkflowCodingSystem(Session);
            }
        }

        private IQueue GetWorkflowQueue(long queueID)
        {
            IQueue workflowQueue = null;

            // A queueID of -1 or a non-workflow system gives null instead of a provider lookup.
            if (-1 != queueID && IsWorkflowCodingSystem)
            {
                workflowQueue = _queueProvider.GetQueue(Session.DataSourceName, queueID);
            }

            return workflowQueue;
        }

        private bool IsAutoAssign
        {
            get
            {
                // Read from the data source's medical system settings each time it is checked.
                return MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).AutoAssignChartForCoding;
            }
        }

        /// <summary>
        /// A chart counts as in progress only when its first match in the user's initial-queue
        /// flows belongs to a chart with more than one flow overall. Charts missing from that list
        /// are never in progress. Example: a chart with flows in queues 1 and 2 has a count of 2
        /// and is in progress. Each match runs a fresh query for the chart's flows.
        /// </summary>
        private bool IsInProgress(Chart chart)
        {
            bool inProgress = false;

            for (int chartCodeFlowIndex = 0; chartCodeFlowIndex < InitialQueueCharts.Count; chartCodeFlowIndex++)
            {
                ChartCodeFlow chartCodeFlow = InitialQueueCharts[chartCodeFlowIndex];

                if (chartCodeFlow.ChartID == chart.ID)
                {
                    if (chartCodeFlow.GetChartCodeFlows().Count > 1)
                    {
                        inProgress = true;
                        break;
                    }

                    // Only the first initial-queue flow for the chart is checked; later entries
                    // for the same chart are skipped.
                    break;
                }
            }

            return inProgress;
        }

        private ChartCodeFlowList InitialQueueCharts
        {
            get
            {
                // Filled on first use and kept for the instance; AutoAssignChart does not clear
                // it, so later IsInProgress checks use the earlier list.
                if (_initialQueueCharts == null)
                {
                    _initialQueueCharts = GetInitialQueueCharts();
                }
                return _initialQueueCharts;
            }
        }

        private ChartCodeFlowList GetInitialQueueCharts()
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            return da.GetInitialQueueChartsForUser(Session.User.ID);
        }


        private void AutoAssignChart(long queueID)
        {
            // Only the first chart returned by the search is taken.
            ChartList chartsForAssignment = GetUnassignedChart(queueID);

            if (chartsForAssignment.Count > 0)
            {
                long chartID = chartsForAssignment[0].ID;
                // The flow is found with the queue ID stored on the chart and with user 0, the
                // owner of an unassigned flow, while the workflow queue comes from the queueID
                // that was passed in.
                long queueIDDb = chartsForAssignment[0].QueueID;
                long assignFromUserID = 0;
                long assignToUserID = Session.User.ID;
                //track the workflow Queue to Insert into chart code flow.
                IQueue workflowQueue = GetWorkflowQueue(queueID);
                ChartCodeFlow f = GetChartCodeFlowForUser(Session, chartID, queueIDDb, assignFromUserID, workflowQueue);
                f.UserID = assignToUserID;
                f.Priority = CodingPriority.Normal;
                // The flow is saved before the history rows are written, so the ChartCodeHistory
                // copy carries the new user and normal priority.
                f.Update();

                // The change history records the move from user 0 to the session user.
                ChartChangeHistory.Insert(Session, ChartChangeHistoryType.CoderChange, chartID, assignFromUserID, assignToUserID);
                ChartCodeHistory.Insert(Session, f);
            }
        }

        private ChartList GetUnassignedChart(long queueID)
        {
            IQueue workflowQueue = null;
            CodingQueue mrmsQueue = null;
            // Exactly one queue lookup runs, so at most one of the two values passed to the search
            // is set; unlike AutoAssignChartForCoding, a missing workflow queue does not throw
            // here.
            if (IsWorkflowCodingSystem)
            {
                workflowQueue =  _queueProvider.GetQueue(Session.DataSourceName, queueID);
            }
            else
            {
                mrmsQueue = CodingQueue.GetQueue(Session, queueID);
            }
            CodingChartSearch search = new CodingChartSearch(Session);
            return search.GetNextUnassignedChart(workflowQueue, mrmsQueue);
        }

        /// <summary>
        /// Return Chart Flow objects for every CHARTCODEFLOW entry existing for this chart ID
        /// </summary>
        /// <returns>collection of objects</returns>
        public ChartCodeFlowList GetChartCodeFlows()
        {
            // Queries by ChartID alone, so flows from every queue and lifecycle of the chart are
            // returned.
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            return da.GetChartCodeFlows(ChartID);
        }

        /// <summary>
        /// Return Chart Flow objects for chart flows marked as complete (active only)
        /// </summary>
        /// <returns>collection of objects</returns>
        public ChartCodeFlowList GetCompletedChartCodeFlows()
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            return da.GetCompletedChartCodeFlows(ChartID);
        }

        public CodingChartOwnerStatus GetCodingChartOwnerStatus(ChartCodeFlowList initialQueueCharts)
        {
            // A flow owns the chart only if the given list has an entry with both the same chart
            // and the same queue; otherwise the status is NotOwned without any query.
            bool initialQueueChartsContainsCurrentChartCodeFlow = initialQueueCharts.Find(delegate(ChartCodeFlow codeFlow)
            {
                return codeFlow.ChartID == ChartID && codeFlow.QueueID == QueueID;
            }) != null;
            return initialQueueChartsContainsCurrentChartCodeFlow
                ? getOwnerStatus()
                : CodingChartOwnerStatus.NotOwned;
        }

        public CodingChartOwnerStatus GetCodingChartOwnerStatus()
        {
            var dataAccess = new ChartCodeFlowDataAccess(Session);
            // Sequence 0 marks a lifecycle's first queue, the same sequence the static Insert uses
            // to pick the starting queue; flows in any other queue are NotOwned.
            var intialFlow = dataAccess.GetCodingFlowXQueue(this);
            return intialFlow.SequenceNumber == 0
                ? getOwnerStatus()
                : CodingChartOwnerStatus.NotOwned;
        }

        public void Insert()
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            // Writes this instance as it stands; the where clause is not rebuilt here.
            da.Insert(this);
        }

        /// <summary>
        /// Method overridden to set the where clause after loading the object
        /// </summary>
        public override void Load(IDataObjectLoader loader)
        {
            // The base load fills the data object first, so SetWhereClause reads the loaded key
            // values.
            base.Load(loader);
            SetWhereClause();
        }

        /// <summary>
        /// Updated assigned user id on this chartcodeflow object and record history
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartID"></param>
        /// <param name="toUserID"></param>
        public static void RouteCodingChart(Session session, long chartID, long mrmsQueueID, long currentUserID, IQueue workflowQueue, long toUserID)
        {

            // Finds the flow currently held by currentUserID; no match throws before anything
            // changes.
            ChartCodeFlow f = ChartCodeFlow.GetChartCodeFlowForUser(session, chartID, mrmsQueueID, currentUserID, workflowQueue);
            if (f == null)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_CANNOT_ROUTE_CHART"));
            }
            try
            {
                f.Route(toUserID);
            }
            catch (System.Exception e)
            {
                // The original exception goes to the error viewer and the caller gets a
                // MedicalRecordsException with a fixed message instead.
                ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                throw new MedicalRecordsException("Failed to route chart.");
            }
        }

        /// <summary>
        /// Updated assigned user id on this chartcodeflow object and record history
        /// </summary>
        /// <param name="userID"></param>
        public void Route(long userID)
        {
            // The old user is kept for the change history before UserID is replaced; the code
            // history is then copied from this flow with the new user, and Update saves the flow
            // last.
            long fromUserID = UserID;
            UserID = userID;
            ChartChangeHistory.Insert(Session, ChartChangeHistoryType.CoderChange, ChartID, fromUserID, userID);
            ChartCodeHistory.Insert(Session, this);
            Update();
        }

        /// <summary>
        /// Sets the where clause on this ChartCodeFlow object thereby allowing objects of this type to be updated and deleted
        /// </summary>
        public void SetWhereClause()
        {
            // The clause takes the four key columns from the values at call time, so changing
            // ChartID, QueueID or either workflow number afterwards needs another call before it
            // matches.
            WhereClause w = new WhereClause();
            w.Add(chartcodeflow.Columns.CHTNUM, ChartID);
            w.Add(chartcodeflow.Columns.CODINGQUEUENUM, QueueID);
            w.Add(chartcodeflow.Columns.LCNUM, CodingWorkflowLifecycleID);
            w.Add(chartcodeflow.Columns.STATENUM, CodingWorkflowQueueID);
            _whereClause = w;
        }

        #region Workflow Method
        /// <summary>
        /// Move the chart to the next step in the structured coding lifecycle. This method assumes that the chart is already assigned to the current user and will throw an exception if it is not.
        /// </summary>
        public static bool TryTransitionStructuredCodingChart(Session session, Chart chart)
        {
            // The coder check comes first, so a chart held by another user throws even when its
            // lifecycle is not structured; a non-structured lifecycle returns false without
            // transitioning.
            if (chart.CoderID != session.User.ID)
            {
                throw new MedicalRecordsChartNotAssignedToCurrentUserException(Strings.GetString("STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER"));
            }
            if (CodingFlow.GetLifecycleType(session, chart.LifecycleID) != LifecycleType.Structured)
            {
                return false;
            }
            return chart.Coding.TransitionChart();
        }

        /// <summary>
        /// Move the chart to the next step in the unstructured coding lifecycle. This method assumes that the chart is already assigned to the current user and will throw an exception if it is not.
        /// </summary>
        public static bool TryTransitionUnstructuredCodingChart(Session session, Chart chart, long[] queueIDs)
        {
            // Same order as the structured case, but only drag-and-drop lifecycles go on to
            // TransitionChart, with the chosen queue IDs.
            if (chart.CoderID != session.User.ID)
            {
                throw new MedicalRecordsChartNotAssignedToCurrentUserException(Strings.GetString("STR_RC_ERROR_CHART_NOT_ASSIGNED_CURRENT_USER"));
            }
            if (CodingFlow.GetLifecycleType(session, chart.LifecycleID) != LifecycleType.DragAndDrop)
            {
                return false;
            }
            return chart.Coding.TransitionChart(queueIDs);
        }

        /// <summary>
        /// Move the chart to the next step in the lifecycle based on LifecyleType.
        /// </summary>
        /// <param name="queueIDs">Int64 Array of next QueueID to Move the chart into.</param>
        /// <returns>True if move and assignment succeeded, false if move or assignment failed.</returns>
        public bool TransitionChart(params long[] queueIDs)
        {
            // Starts as true: the structured transition's result is not captured, and lifecycle
            // types other than the two handled skip the switch, so both cases return true unless
            // an exception is thrown.
            bool success = true;

            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            // The lifecycle type is read from storage on each call, not from the cached Lifecycle
            // property.
            LifecycleType type = CodingFlow.GetLifecycleType(Session, LifecycleID);
            switch (type)
            {
                case LifecycleType.DragAndDrop:
                    success = da.TransitionChartForUnstructuredLifecycle(this, queueIDs);
                    break;

                case LifecycleType.Structured:
                    da.TransitionChartForStructuredLifecycle(this);
                    break;
            }

            return success;
        }

        /// <summary>
        /// Completes the chart in the current coding flow queue, without moving
        /// to the next queue.
        /// </summary>
        public static void CompleteChartWithoutTransition(Session session, ChartCodeFlow chartCodeFlow, 
            long chartID, long queueID)
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(session);
            // Only the passed flow reaches the data access layer.
            da.CompleteChartWithoutTransition(chartCodeFlow);
        }
        #endregion

        #region Update and Delete

        public void Update()
        {
            ChartCodeFlowDataAccess da = new ChartCodeFlowDataAccess(Session);
            da.Update(this);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Counts every flow for the chart: two or more give OmniPotent; exactly one gives
        /// CompletedCoder if at least one completed flow exists, else Owned; none gives NotOwned.
        /// Example: one flow and one completed flow give CompletedCoder.
        /// </summary>
        private CodingChartOwnerStatus getOwnerStatus()
        {
            ChartCodeFlowList activeCodingFlows = GetChartCodeFlows();
            const int TWO_QUEUES = 2;
            const int ONE_QUEUE = 1;
            if (activeCodingFlows.Count >= TWO_QUEUES)
            {
                return CodingChartOwnerStatus.OmniPotent;
            }
            else if (activeCodingFlows.Count == ONE_QUEUE)
            {
                return GetCompletedChartCodeFlows().Count >= 1
                    ? CodingChartOwnerStatus.CompletedCoder
                    : CodingChartOwnerStatus.Owned;
            }
            else
            {
                return CodingChartOwnerStatus.NotOwned;
            }
        }

    #endregion




        #region Local Declarations
        ////////////////////////////////////////////////////////////////
        // local declarations

        private readonly IQueueProvider _queueProvider;
        /// <summary>
        /// Cache for the Lifecycle property, filled on first read.
        /// </summary>
        CodingFlow _lifecycle;
        /// <summary>
        /// Cache for the Queue property, filled on first read.
        /// </summary>
        CodingQueue _queue;
        /// <summary>
        /// Cache for InitialQueueCharts, filled on first read and never reset.
        /// </summary>
        ChartCodeFlowList _initialQueueCharts;
        /// <summary>
        /// Starts empty so WhereClause never returns null before Load or SetWhereClause.
        /// </summary>
        private WhereClause _whereClause = new WhereClause();

        #endregion
    }
}
