/*
 * Reads and updates chartcodeflow rows, which place a chart in a coding queue within a lifecycle,
 * together with related codingflowxqueue, chartcodehist and chartanalysis rows. Lookups build
 * WhereClause filters, most of them limited to rows with ISCOMPLETED = 0, and run each one on a
 * fresh data operation. Both transition methods work inside one transaction. They log history
 * first, then either move or spawn flows and mark the source flow complete.
 * UpdateStatusForCompletedCodingCharts then moves every fully completed chart from Coding to
 * PostCoding. The methods that read _session.User need the session constructor.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Schema = FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ChartCodeFlowDataAccess : DataAccessBase
    {
        /// <summary>
        /// Set only by the session constructor. With the datasourceName constructor it stays null,
        /// so LogHistory, GetChartCodingHistory and the status sweep must not be called on such an
        /// instance.
        /// </summary>
        private Session _session;

        public ChartCodeFlowDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        public ChartCodeFlowDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        /// <summary>
        /// This compiled update is static and shared by all instances. Values bind in placeholder
        /// order: new user and new priority, then chart, coding queue, lifecycle, state and the
        /// current user. Because USERNUM is also filtered, a row is reassigned only if it still
        /// belongs to the expected user.
        /// </summary>
        private static IModifierQuery<chartcodeflow> _updateUserAndPriorityQuery =          
          Meldanix.Data.Update<chartcodeflow>
                .Set.Column(chartcodeflow.Columns.USERNUM).Equals.Value
                .Column(chartcodeflow.Columns.PROCESSPRIORITY).Equals.Value                  
                .Where.Column(chartcodeflow.Columns.CHTNUM).Equals.Value
                .And.Column(chartcodeflow.Columns.CODINGQUEUENUM).Equals.Value
                .And.Column(chartcodeflow.Columns.LCNUM).Equals.Value
                .And.Column(chartcodeflow.Columns.STATENUM).Equals.Value
                .And.Column(chartcodeflow.Columns.USERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Finds the open flow for a chart in one coding queue. The unstructured transition uses it
        /// to skip queues that already hold the chart.
        /// </summary>
        internal ChartCodeFlow GetChartCodeFlow(long chartID, long queueID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);
            whereClause.Add(Schema.chartcodeflow.Columns.CODINGQUEUENUM, queueID);

            return NewDataOperation().Select<ChartCodeFlow>(whereClause);
        }

        /// <summary>
        /// Unlike the two-argument overload, this one does not filter on ISCOMPLETED, and it
        /// matches queueID against STATENUM rather than CODINGQUEUENUM, so completed rows can also
        /// match.
        /// </summary>
        internal ChartCodeFlow GetChartCodeFlow(long chartID, long queueID, long lifeCycleID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.STATENUM, queueID);
            whereClause.Add(Schema.chartcodeflow.Columns.LCNUM, lifeCycleID);

            return NewDataOperation().Select<ChartCodeFlow>(whereClause);
        }

        /// <summary>
        /// Looks up the open flow with CODINGQUEUENUM fixed at 100 and the workflow queue ID in
        /// STATENUM.
        /// </summary>
        internal ChartCodeFlow GetWorkflowBasedChartCodeFlow(long chartID, long workflowQueueID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);
            whereClause.Add(Schema.chartcodeflow.Columns.CODINGQUEUENUM, 100L);
            whereClause.Add(Schema.chartcodeflow.Columns.STATENUM, workflowQueueID);

            return NewDataOperation().Select<ChartCodeFlow>(whereClause);
        }

        /// <summary>
        /// lifecycleID is compared with CODINGFLOWNUM, the same column that GetCodingFlowXQueue
        /// matches a flow's LifecycleID against.
        /// </summary>
        internal ChartCodeFlowList GetActiveCodeFlows(long chartID, long lifecycleID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.CODINGFLOWNUM, lifecycleID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);

            return NewDataOperation().SelectList<ChartCodeFlowList>(whereClause);
        }

        internal ChartCodeFlow GetChartCodeFlowForUser(long chartID, long queueID, long userID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);
            whereClause.Add(Schema.chartcodeflow.Columns.CODINGQUEUENUM, queueID);
            whereClause.Add(Schema.chartcodeflow.Columns.USERNUM, userID);

            return NewDataOperation().Select<ChartCodeFlow>(whereClause);
        }

        /// <summary>
        /// Gets the chart code flow for the given queue.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="queueID">The queue ID.</param>
        /// <param name="userID">The user ID.</param>
        /// <param name="workflowCodingQueue">The workflow coding queue to find the flow for.</param>
        /// <returns>Returns a ChartCodeFlow object with the data from the database or null if no record is found.</returns>
        internal ChartCodeFlow GetChartCodeFlowForUser(long chartID, long queueID, long userID, IQueue workflowCodingQueue)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);
            whereClause.Add(Schema.chartcodeflow.Columns.CODINGQUEUENUM, queueID);
            whereClause.Add(Schema.chartcodeflow.Columns.USERNUM, userID);
            // The workflow queue's ID goes in STATENUM and its LifeCycleID in LCNUM, which narrows
            // the user's open flow to one workflow state.
            whereClause.Add(Schema.chartcodeflow.Columns.STATENUM, workflowCodingQueue.ID);
            whereClause.Add(Schema.chartcodeflow.Columns.LCNUM, workflowCodingQueue.LifeCycleID);

            return NewDataOperation().Select<ChartCodeFlow>(whereClause);
        }

        /// <summary>
        /// Returns the chart's open flows, oldest entry first.
        /// </summary>
        internal ChartCodeFlowList GetChartCodeFlows(long chartID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 0);

            OrderClause orderby = new OrderClause();
            orderby.Add(Schema.chartcodeflow.Columns.ENTRYDATE, OrderType.Ascending);

            return NewDataOperation().SelectList<ChartCodeFlowList>(whereClause, orderby);
        }

        /// <summary>
        /// Same ordering, but only rows marked completed.
        /// </summary>
        internal ChartCodeFlowList GetCompletedChartCodeFlows(long chartID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID);
            whereClause.Add(Schema.chartcodeflow.Columns.ISCOMPLETED, 1);

            OrderClause orderby = new OrderClause();
            orderby.Add(Schema.chartcodeflow.Columns.ENTRYDATE, OrderType.Ascending);

            return NewDataOperation().SelectList<ChartCodeFlowList>(whereClause, orderby);
        }
        
        /// <summary>
        /// Returns all the chartcodeflow rows based on following logic:
        /// I am fetching initial queue charts user can see. In order to fetch initial queues user can see
        /// I am joining 3 tables chartcodeflow, codingflow, codingflowxqueue.
        /// 
        /// user can see initial queue if:
        /// 1) chartcodeflow.usernum is user's id and is not completed
        /// 2) codingflow is active
        /// 3) codingflowxqueue.seqnum = 0
        /// 4) codingflowxqueue.codingqueuenum = chartcodeflow.codingqueuenum
        /// </summary>
        /// <param name="userID">current user id</param>
        /// <returns>List of chart codeflows</returns>
        internal ChartCodeFlowList GetInitialQueueChartsForUser(long userID)
        {
            JoinTable chartCodeFlowTable = new JoinTable(typeof(chartcodeflow));
            JoinTable codingFlowTable = new JoinTable(typeof(codingflow));
            JoinTable codingFlowQueueTable = new JoinTable(typeof(codingflowxqueue));
            Join chartCodeFlowAndCodingFlowTablesJoin = new Join(chartCodeFlowTable, codingFlowTable, JoinType.Inner);
            chartCodeFlowAndCodingFlowTablesJoin.Condition.Add(codingFlowTable[codingflow.Columns.CODINGFLOWNUM],
                                                                chartCodeFlowTable[chartcodeflow.Columns.CODINGFLOWNUM]);            
            // The second join matches both CODINGFLOWNUM and CODINGQUEUENUM, so each flow row
            // pairs only with its own queue's entry in the lifecycle sequence. Only chartcodeflow
            // columns are selected, and DISTINCT removes any repeated flow rows the joins produce.
            Join joinWithCodingFlowQueueTable = new Join(chartCodeFlowAndCodingFlowTablesJoin, codingFlowQueueTable, JoinType.Inner);
            joinWithCodingFlowQueueTable.Condition.Add(chartCodeFlowTable[chartcodeflow.Columns.CODINGFLOWNUM],
                                                        codingFlowQueueTable[codingflowxqueue.Columns.CODINGFLOWNUM]);
            joinWithCodingFlowQueueTable.Condition.Add(chartCodeFlowTable[chartcodeflow.Columns.CODINGQUEUENUM],
                                                        codingFlowQueueTable[codingflowxqueue.Columns.CODINGQUEUENUM]);
            joinWithCodingFlowQueueTable.AddSelectColumns(chartCodeFlowTable.Columns);  //getting all the columns of chartcodeflow table
            joinWithCodingFlowQueueTable.UseDistinct = true;

            #region Building WhereClause
            JoinWhereClause criteriaclause = new JoinWhereClause();
            criteriaclause.Add(chartCodeFlowTable[chartcodeflow.Columns.USERNUM], userID);
            criteriaclause.Add(chartCodeFlowTable[chartcodeflow.Columns.ISCOMPLETED], 0);
            criteriaclause.Add(codingFlowTable[codingflow.Columns.FLAGS], 0);
            criteriaclause.Add(codingFlowQueueTable[codingflowxqueue.Columns.SEQNUM], 0);
            #endregion

            return NewDataOperation().SelectList<ChartCodeFlowList>(joinWithCodingFlowQueueTable, criteriaclause);
        }

        internal void Insert(ChartCodeFlow chartCodeFlow)
        {
            NewDataOperation().Insert(chartCodeFlow);
        }

        internal void TransitionChartForStructuredLifecycle(ChartCodeFlow chartCodeFlow)
        {
            // Commit is reached only if every step in the block completes without throwing.
            using (TransactionScope scope = ObtainTransactionScope())
            {
                // History is logged before QueueID, UserID and EntryDate are overwritten, so the
                // record holds the queue and user the chart is leaving.
                LogHistory(chartCodeFlow);

                CodingFlowXQueue currentCodingFlowXQueue = GetCodingFlowXQueue(chartCodeFlow);

                // Example: a chart sitting in the queue with sequence 2 moves to the queue with
                // sequence 3, is left unassigned (UserID 0) and gets the current time as its entry
                // date. The next queue is found by SequenceNumber + 1, so sequences must have no
                // gaps.
                if (currentCodingFlowXQueue.TransitType != TransitType.LastInSequence)
                {
                    CodingFlowXQueue nextCodingFlowXQueue = GetCodingFlowXQueueForSequence(currentCodingFlowXQueue.LifecycleID, currentCodingFlowXQueue.SequenceNumber + 1);

                    chartCodeFlow.QueueID = nextCodingFlowXQueue.QueueID;
                    chartCodeFlow.UserID = 0;
                    chartCodeFlow.EntryDate = DateTime.Now;

                    Update(chartCodeFlow);
                }
                else
                {
                    // In the last queue the flow is marked complete and the sweep runs. The sweep
                    // can move this chart, and any other chart whose flows are all complete, to
                    // PostCoding.
                    chartCodeFlow.IsCodingComplete = true;
                    Update(chartCodeFlow);

                    UpdateStatusForCompletedCodingCharts();
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Returns false only when queueIDs is empty and the owner status does not allow
        /// completion. Even then the history row written by LogHistory is committed.
        /// </summary>
        internal bool TransitionChartForUnstructuredLifecycle(ChartCodeFlow chartCodeFlow, long[] queueIDs)
        {
            bool isSuccessful = true;

            using (TransactionScope scope = ObtainTransactionScope())
            {
                LogHistory(chartCodeFlow);

                if (queueIDs.Length > 0)
                {
                    for (int i = 0; i < queueIDs.Length; i++)
                    {
                        long queueID = queueIDs[i];

                        // Queues where the chart already has an open flow are skipped.
                        if (GetChartCodeFlow(chartCodeFlow.ChartID, queueID) == null)
                        {
                            // The new flow copies chart, lifecycle, admit type and facility from
                            // the source flow, and starts unassigned and open.
                            ChartCodeFlow newChartCodeFlow = new ChartCodeFlow();

                            newChartCodeFlow.SessionObject = chartCodeFlow.Session;
                            newChartCodeFlow.ChartID = chartCodeFlow.ChartID;
                            newChartCodeFlow.LifecycleID = chartCodeFlow.LifecycleID;
                            newChartCodeFlow.QueueID = queueID;
                            newChartCodeFlow.UserID = 0;
                            newChartCodeFlow.EntryDate = DateTime.Now;
                            newChartCodeFlow.IsCodingComplete = false;
                            newChartCodeFlow.AdmitTypeID = chartCodeFlow.AdmitTypeID;
                            newChartCodeFlow.FacilityID = chartCodeFlow.FacilityID;

                            Insert(newChartCodeFlow);
                        }
                    }

                    // Because queueIDs.Length is nonzero here, isAllowUpdate returns true only for
                    // NotAMember. For example, MemberAndOwnerButNotOnly with 3 queues gives false,
                    // so the source flow stays open. No completion sweep runs in this branch.
                    if (isAllowUpdate(chartCodeFlow, queueIDs.Length))
                    {
                        chartCodeFlow.IsCodingComplete = true;
                        Update(chartCodeFlow);
                    }
                }
                else
                {
                    // Example: with no queues and CurrentUserCanComplete, a count of 0 gives true,
                    // so the flow completes and the sweep runs. MemberAndNotOwner gives false.
                    if (isAllowUpdate(chartCodeFlow, 0))
                    {
                        chartCodeFlow.IsCodingComplete = true;
                        Update(chartCodeFlow);
                        UpdateStatusForCompletedCodingCharts();
                    }
                    else
                    {
                        // if destination queues are not found and user cannot complete coding, don't perform the transition
                        isSuccessful = false;
                    }
                }

                scope.Commit();
            }

            return isSuccessful;
        }

        /// <summary>
        /// A null flow skips the update, but the sweep still runs.
        /// </summary>
        internal void CompleteChartWithoutTransition(ChartCodeFlow chartCodeFlow)
        {
            if (chartCodeFlow != null)
            {
                chartCodeFlow.IsCodingComplete = true;

                Update(chartCodeFlow);
            }

            UpdateStatusForCompletedCodingCharts();
        }

        internal void Update(ChartCodeFlow chartCodeFlow)
        {
            // The flow's own where clause is built first so that the update targets its row.
            chartCodeFlow.SetWhereClause();

            NewDataOperation().Update(chartCodeFlow, chartCodeFlow.WhereClause);
        }

        internal long UpdateUserAndPriority(long assignToUserNum, long processpriority, long chtnum, long codingqueuenum, long lcnum, long statenum, long assignFromUserNum)
        {
            // Arguments are passed in the order the static query's placeholders expect. The method
            // returns whatever Execute reports.
            return _updateUserAndPriorityQuery.Execute(this.NewDataOperation(), assignToUserNum, processpriority, chtnum, codingqueuenum, lcnum, statenum, assignFromUserNum);
        }

        /// <summary>
        /// Slice splits the IDs into batches. Each batch becomes an OR chain of CHTNUM equalities,
        /// and its results are appended in turn. ENTRYDATE order therefore holds within each batch,
        /// not across the whole list. Completed rows are included here.
        /// </summary>
        internal ChartCodeFlowList GetChartCodeFlows(List<long> chartIDs)
        {
            ChartCodeFlowList chartCodeFlowList = new ChartCodeFlowList();

            foreach (IEnumerable<long> chartIDslice in chartIDs.Slice())
            {
                WhereClause whereClause = new WhereClause();

                foreach (long chartID in chartIDslice)
                {
                    whereClause.Add(Schema.chartcodeflow.Columns.CHTNUM, chartID, Operator.Equals, Connector.Or);
                }

                OrderClause orderby = new OrderClause();
                orderby.Add(Schema.chartcodeflow.Columns.ENTRYDATE, OrderType.Ascending);

                chartCodeFlowList.AddRange(NewDataOperation().SelectList<ChartCodeFlowList>(whereClause, orderby));
            }

            return chartCodeFlowList;
        }

        /// <summary>
        /// The CHTSTATUS filter leaves alone any chartanalysis row that is not in the expected
        /// starting status.
        /// </summary>
        private static IModifierQuery<chartanalysis> _updateStatus =        
         Meldanix.Data.Update<chartanalysis>
               .Set.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
                .Column(chartanalysis.Columns.ANALYSTNUM).Equals.Value
               .Where.Column(chartanalysis.Columns.CHTNUM).In.Values
                .And.Column(chartanalysis.Columns.CHTSTATUS).Equals.Value
               .EndQuery;

        /// <summary>
        /// Selects charts whose chartcodeflow rows are all completed. With 0/1 values, COUNT(*)
        /// equals SUM(iscompleted) only then. Example: three rows with two completed gives 3
        /// against 2, so that chart is excluded. The whole table is scanned, not only the current
        /// chart.
        /// </summary>
        internal void UpdateStatusForCompletedCodingCharts()
        {
            StringBuilder sql = new StringBuilder();

            sql.Append("SELECT chtnum ");
            sql.Append("FROM dranerel.chartcodeflow ");
            sql.Append("GROUP BY chtnum ");
            sql.Append("HAVING COUNT(*) = SUM(iscompleted)");

            GenericDataObjectList completeChartsList = NewDataOperation().SelectGenericList(new CompiledOperation(sql, new ParameterInfo[0]), 0);

            // The chart numbers are copied into an array so they can be sliced into IN-clause
            // batches.
            long[] completedChartsArray = new long[completeChartsList.Count];

            for (int i = 0; i < completeChartsList.Count; i++)
            {
                completedChartsArray[i] = Convert.ToInt64(completeChartsList[i]["chtnum"]);
            }

            foreach (InClauseList charts in completedChartsArray.Slice().AsInClauseList())
            {
                // The chart moves from Coding to PostCoding and the session user is recorded as
                // analyst.
                _updateStatus.Execute(this.NewDataOperation(), ChartAnalysisStatus.PostCoding, _session.User.ID, charts, ChartAnalysisStatus.Coding);
            }
        }

        internal ChartCodeHistory GetChartCodingHistory(ChartCodeFlow chartCodeFlow)
        {
            // this is more restrictive than the default logging process, since it has the additional criteria of entry date and user num
            // the reason it has these criteria is so that it is not deleting any history records/rows that are not being added as a in
            // this process

            WhereClause whereClause = new WhereClause();
            // Matches on chart, queue, the session user and the flow's exact EntryDate, so
            // _session must be set.
            whereClause.Add(Schema.chartcodehist.Columns.CHTNUM, chartCodeFlow.ChartID);
            whereClause.Add(Schema.chartcodehist.Columns.CODINGQUEUENUM, chartCodeFlow.QueueID);
            whereClause.Add(Schema.chartcodehist.Columns.USERNUM, _session.User.ID);
            whereClause.Add(Schema.chartcodehist.Columns.ENTRYDATE, chartCodeFlow.EntryDate);

            return NewDataOperation().Select<ChartCodeHistory>(whereClause);
        }

        /// <summary>
        /// If a history row for the same chart, queue, user and entry date is found, it is reused.
        /// Otherwise a new row bound to the session is created. In both cases its fields are
        /// overwritten from the flow and Complete is called. TransitUserID records the session user
        /// who makes the transition, while UserID keeps the flow's assignee.
        /// </summary>
        internal void LogHistory(ChartCodeFlow chartCodeFlow)
        {
            ChartCodeHistory history = ChartCodeHistory.GetChartCodingHistory(this._session, chartCodeFlow.ChartID, chartCodeFlow.QueueID, chartCodeFlow.UserID, chartCodeFlow.EntryDate, new DateTime(1964, 1, 1));

            if (history == null)
            {
                history = new ChartCodeHistory();
                if (_session != null)
                {
                    history.SessionObject = _session;
                }
            }

            history.ChartID = chartCodeFlow.ChartID;
            history.LifecycleID = chartCodeFlow.LifecycleID;
            history.QueueID = chartCodeFlow.QueueID;
            history.UserID = chartCodeFlow.UserID;
            history.TransitUserID = _session.User.ID;
            history.EntryDate = chartCodeFlow.EntryDate;

            history.Complete();
        }

        /// <summary>
        /// Returns the lifecycle's entry for the flow's current queue, whose SequenceNumber and
        /// TransitType drive the structured transition.
        /// </summary>
        internal CodingFlowXQueue GetCodingFlowXQueue(ChartCodeFlow chartCodeFlow)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.codingflowxqueue.Columns.CODINGFLOWNUM, chartCodeFlow.LifecycleID);
            whereClause.Add(Schema.codingflowxqueue.Columns.CODINGQUEUENUM, chartCodeFlow.QueueID);

            return NewDataOperation().Select<CodingFlowXQueue>(whereClause);
        }

        internal CodingFlowXQueue GetCodingFlowXQueueForSequence(long lifecycleID, long sequenceNumber)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(Schema.codingflowxqueue.Columns.CODINGFLOWNUM, lifecycleID);
            whereClause.Add(Schema.codingflowxqueue.Columns.SEQNUM, sequenceNumber);

            return NewDataOperation().Select<CodingFlowXQueue>(whereClause);
        }

        /// <summary>
        /// NotAMember always allows completion and MemberAndNotOwner never does. The two owner
        /// statuses allow it only when there are no destination queues. Any other status gives
        /// false.
        /// </summary>
        private static bool isAllowUpdate(ChartCodeFlow chartCodeFlow, int queueCount)
        {
            bool isAllowUpdate = false;

            switch (chartCodeFlow.GetCodingChartOwnerStatus())
            {
                case Common.MedicalRecords.CodingChartOwnerStatus.NotAMember:
                    isAllowUpdate = true;
                    break;
                case Common.MedicalRecords.CodingChartOwnerStatus.MemberAndNotOwner:
                    isAllowUpdate = false;
                    break;
                case Common.MedicalRecords.CodingChartOwnerStatus.MemberAndOwnerButNotOnly:
                case Common.MedicalRecords.CodingChartOwnerStatus.CurrentUserCanComplete:
                    if (queueCount == 0)
                    {
                        isAllowUpdate = true;
                    }
                    break;
                default:
                    break;
            }

            return isAllowUpdate;
        }

        /// <summary>
        /// Attached objects take this instance's session only when one was given to the
        /// constructor.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
            {
                obj.SessionObject = _session;
            }
        }
    }
}
