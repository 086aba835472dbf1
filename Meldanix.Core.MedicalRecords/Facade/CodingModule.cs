using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Facade for the coder's own work: assigning, routing and finishing charts, and creating and
    /// sending physician queries.
    /// </summary>
    internal class CodingModule : MRMModuleBase
    {
        internal CodingModule(Session session) :
            base(session, MedicalRecordsContextType.Coding) { }

        internal void AssignChart(long chartID, long codingOrWorkflowQueueID)
        {
            Chart.AssignChartForCoding(Session, chartID, codingOrWorkflowQueueID);
        }

        internal List<long> AssignCharts(Meldanix.Types.ElementList selectedCharts)
        {
            // Builds one "chartID;queueID;userID" string per selected chart for the assign call.
            string[] charts = CovertElementListToArray(selectedCharts, Session.User.ID.ToString());
            long queueID = -1;
            // The queue is read from the first selected chart only, and only on a workflow coding
            // system; an empty list throws here.
            Meldanix.Types.Element queue = (Meldanix.Types.Element)selectedCharts[0];
            if ((queue != null) && (IsWorkflowCodingSystem == true))
            {
                queueID = Convert.ToInt64(queue["QueueID"]);
            }

            // Null unless a workflow queue ID was found.
            var workflowQueue = GetWorkflowQueue(queueID);

            return Chart.AssignChartsForCoding(Session, charts, MedicalRecordsPrivilegeType.CodeCharts, Session.User.ID, workflowQueue);
        }

        internal ChartList GetChartsForQueueID(long queueID)
        {
            ChartCodeFlow chartCodeFlow = new ChartCodeFlow(Session);
            return chartCodeFlow.GetChartsInProgress(Session, queueID);
        }

        /// <summary>
        /// Retrieve the physician query forms available for the current office
        /// </summary>
        /// <returns> Returns list of physician query forms available for office </returns>
        internal FormList GetPhysicianQueryForms()
        {
            return Form.GetPhysicianQueryForms(Session.DataSourceName);
        }

        internal Tuple<CodingQueueList, CodingQueueList> GetQueuesForLifecycle(long chartID, long curQueueID, long lifecycleID)
        {
            // The lifecycle's flow queues come back through the out parameter and are returned
            // first in the tuple, ahead of the return queues.
            CodingQueueList returnQueues = ChartCodeFlow.GetChartCodeFlowQueues(Session, chartID, curQueueID, lifecycleID, out var chartCodeFlowQueues);
            return new Tuple<CodingQueueList, CodingQueueList>(chartCodeFlowQueues, returnQueues);
        }


        internal UserInfoList GetUsersForCoding(long chartID, long queueID)
        {
            UserInfoList users = new UserInfoList();

            if(IsWorkflowCodingSystem == true)
            {
                users = MedicalUserInfo.GetWorkflowCodingUsers(Session, chartID, queueID);
            }
            else
            {
                users = MedicalUserInfo.GetCodingUsers(Session, chartID, queueID);
            }

            //remove the currently logged on user from the users list
            users.Remove(users.FirstOrDefault<UserInfo>(a => a.ID == Session.User.ID));

            return users;
        }

        internal ChartList GetNextChart(long queueID)
        {
            return ChartCodeFlow.AutoAssignChartForCoding(Session, queueID);
        }

        internal void MarkCodingDone(long docID)
        {
            ChartXItemData chartData = ChartXItemData.GetChartXItemDataForDocument(Session, docID);
            // Does nothing when the document has no chart data.
            if (chartData != null && chartData.Document != null)
            {
                chartData.Document.MarkCodingDone();
            }
        }

        /// <summary>
        /// Returns all searchable chart meta data using coding
        /// </summary>
        /// <returns> Returns searchable chart meta data as an ElementList </returns>
        internal Meldanix.Types.ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.CodingDischargeAssignedCharts);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.CodingDischargeAssignedCharts));
        }

        /// <summary>
        /// Create and send the physician query with the given ID/account
        /// </summary>
        /// <param name="physicianID"> the ID of the physician to send query to </param>
        /// <param name="chartID"> the ID of the chart to attach physician query to </param>
        /// <param name="formDocTypeID"> the document type of the form representing the physician query </param>
        /// <param name="relatedDocumentID">The ID of the document that the physician query is related to</param>
        /// <param name="relatedPageID">The ID of the page that the physician query is related to</param>
        /// <returns>The successfully created PhysicianQuery</returns>
        internal PhysicianQuery CreateAndSendPhysicianQuery(long physicianID, long chartID, long formDocTypeID, long relatedDocumentID, long relatedPageID)
        {
            var PQ = CreatePhysicianQuery(physicianID, chartID, formDocTypeID, relatedDocumentID, relatedPageID);
            PQ.Send();

            return PQ;
        }

        /// <summary>
        /// Create and save the physician query with the given ID/account
        /// </summary>
        /// <param name="physicianID"> the ID of the physician to send query to </param>
        /// <param name="chartID"> the ID of the chart to attach physician query to </param>
        /// <param name="formDocTypeID"> the document type of the form representing the physician query </param>
        /// <param name="relatedDocumentID">The ID of the document that the physician query is related to</param>
        /// <param name="relatedPageID">The ID of the page that the physician query is related to</param>
        /// <returns>The successfully created and saved PhysicianQuery</returns>
        internal PhysicianQuery CreatePhysicianQuery(long physicianID, long chartID, long formDocTypeID, long relatedDocumentID, long relatedPageID)
        {
            // Only a positive document ID ties the query to a related document and page; otherwise
            // relatedPageID is ignored.
            if(relatedDocumentID > 0)
            {
                return PhysicianQuery.Create(Session, physicianID, chartID, formDocTypeID, relatedDocumentID, relatedPageID);
            }
            else
            {
                return PhysicianQuery.Create(Session, physicianID, chartID, formDocTypeID);
            }
        }

        /// <summary>
        /// Delete the physician query given its document ID
        /// </summary>
        /// <param name="documentID"> the ID of the physician query document to delete </param>
        internal void DeletePhysicianQuery(long documentID)
        {
            if (PhysicianQuery.FromDocID(Session, MedicalRecordsContextType.Coding, documentID) is PhysicianQuery query)
            {
                query.Delete();
            }
            else
            {
                throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PHYSICIAN_QUERY_NOT_FOUND_NOT_DELETED"));
            }
        }

        /// <summary>
        /// Retrieve the unassigned coding charts that match the given search fields
        /// </summary>
        /// <param name="fields">The SearchField(s) that are searched through.</param>
        /// <returns> Returns a list of unassigned charts </returns>
        internal ChartList ExecuteUnassignedChartsQuery(IEnumerable<SearchField> fields)
        {
            return (new CodingChartSearch(Session).SearchUnassigned(fields));
        }

        /// <summary>
        /// Move a chart to the user's queue
        /// </summary>
        /// <param name="chartID"> the ID of the chart to route to the users queue </param>
        /// <param name="queueID"> the queue the chart is going to be routed to </param>
        /// <param name="userID">The user ID </param>
        /// <param name="message"> message to send with the chart to be routed </param>
        internal void RouteChartForCoding(long chartID, long queueID, long userID, string message)
        {
            long senderID = Session.User.ID;
            // Chart 0 and queues 0 or -1 are treated as not given, and the call does nothing.
            if (chartID != 0 && queueID != -1 && queueID != 0)
            {
                Meldanix.Workflow.IQueue queue = null;
                
                if (IsWorkflowCodingSystem == true)
                {
                    // On a workflow system the real queue is looked up for auditing and messages,
                    // while the coding queue is passed as 100 for both routing and messaging.
                    queue = ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetQueue(Session.DataSourceName, queueID);

                    //we only use the incoming queue ID to preserve correct SP/node for audit and msg purposes. Pass 100 as normal coding queue ID 
                    ChartCodeFlow.RouteCodingChart(Session, chartID, 100, senderID, queue, userID);
                    var chart = Chart.GetCodingChart(Session, chartID, 100);
                    chart.SendWorkflowCodingMessage(userID, message, 100, queueID);
                }
                else
                {
                    // In non-workflow mode the queue passed to routing stays null.
                    ChartCodeFlow.RouteCodingChart(Session, chartID, queueID, senderID, queue, userID);
                    var chart = Chart.GetCodingChart(Session, chartID, queueID);
                    chart.SendMRMSCodingMessage(userID, message, queueID);
                }
            }
        }

        internal ChartList SearchAndAssignChart(string accountNumber)
        {
            return Chart.SearchAndAssignCodingChart(Session, accountNumber);
        }

        /// <summary>
        /// Send the physician query with the given document reference ID
        /// </summary>
        /// <param name="documentID"> the ID of the document reference the physician query form is attached to</param>
        /// <param name="newPhysicianID"> the ID of the physician that was selected for query (0 if unchanged)</param>
        internal void SendPhysicianQuery(long documentID, long newPhysicianID)
        {
            PhysicianQuery query = PhysicianQuery.FromDocID(Session, MedicalRecordsContextType.Coding, documentID);
            if (query != null)
            {
                // Zero or less leaves the current physician.
                if (newPhysicianID > 0)
                {
                    //only update the physician if it's changed
                    query.UpdateAssignedPhysician(newPhysicianID);
                }
                query.Send();
            }
            else
            {
                throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PHYSICIAN_QUERY_NOT_FOUND_NOT_SENT"));
            }
        }

        /// <summary>
        /// Assign the chart a new status of coding complete.
        /// </summary>
        /// <param name="chartID"> The ID of the chart to assign the status to </param>
        /// <param name="curQueueID">The ID of the queue tath the user is currently coding in</param>
        /// <returns>The unsent physician query, if any, and whether the structured transition did not take place</returns>
        internal Tuple<IDeficiency, bool> SetCodingComplete(long chartID, long curQueueID)
        {
            // true when the structured transition did not take place, which is the second item
            // returned.
            bool transformed = false;
            IDeficiency query = null;
            Chart chart = Chart.GetCodingChart(Session, chartID, curQueueID);

            if (chart == null)
                throw new InvalidOperationException("Unable to load chart, so could not set coding complete");


            List<PhysicianQuery> pQueries = PhysicianQuery.FromChartID(Session, chartID,
                                                                       MedicalRecordsPrivilegeType.CodePhysicianQueries,
                                                                       PhysicianQueryStatus.Unsent);
            // An unsent physician query blocks completion: it is returned and no transition is
            // tried.
            if (pQueries.Count > 0)
            {
                query = pQueries[0].Deficiency;
            }
            else if (!ChartCodeFlow.TryTransitionStructuredCodingChart(Session, chart))
            {
                transformed = true;
            }

            return new Tuple<IDeficiency, bool> (query, transformed);
        }

        internal void TransitionChart(IEnumerable<long> transitionQueueIDs, long chartID, long curQueueID)
        {
            Chart chart = Chart.GetCodingChart(Session, chartID, curQueueID);

            if (chart == null)
                throw new InvalidOperationException("Unable to load chart, so could not transition chart to another queue");

            ChartCodeFlow.TryTransitionUnstructuredCodingChart(Session, chart, transitionQueueIDs.ToArray());
        }

        /// <summary>
        /// Unassigns the charts in the provided list
        /// </summary>
        /// <param name="chartQueueUserList">The list of charts to unassign</param>
        /// <returns>The list of charts that could not be unassigned.</returns>
        internal List<ChangeChartFailureReason> UnassignCharts(IEnumerable<ChartQueueUser> chartQueueUserList)
        {
            return CodingChart.UnassignChartsWithChecks(Session, chartQueueUserList, MedicalRecordsPrivilegeType.CodeCharts);
        }

        /// <summary>
        /// Updates the progress of how far we have coded a document to the page given.
        /// </summary>
        /// <param name="docID">The ID of the document being coded</param>
        /// <param name="pageID">The ID of the page coding has progressed to</param>
        internal void UpdateCodingProgress(long docID, long pageID)
        {
            ChartXItemData chartData = ChartXItemData.GetChartXItemDataForDocument(Session, docID);
            if (chartData != null && chartData.Document != null)
            {
                chartData.Document.UpdateCodingProgress(pageID);
            }
        }

        /// <summary>
        /// Update the assigned physician of the physician query with the given document reference ID
        /// </summary>
        /// <param name="documentID"> the ID of the document reference the physician query form is attached to</param>
        /// <param name="newPhysicianID"> the ID of the physician to assign to the physician query </param>
        internal void UpdatePhysicianQuery(long documentID, long newPhysicianID)
        {
            PhysicianQuery pQuery = PhysicianQuery.FromDocID(Session, MedicalRecordsContextType.Coding, documentID);
            if (pQuery != null)
            {
                pQuery.UpdateAssignedPhysician(newPhysicianID);
            }
            else
            {
                throw new MedicalRecordsException(Localization.Strings.GetString("STR_RC_PHYSICIAN_QUERY_NOT_FOUND_NOT_UPDATED"));
            }
        }

        internal DisplayColumnList GetCodingDisplayColumns()
        {
            DisplayColumnList columnList = GetDisplayColumnsList(UIContextType.Coding);
            // The queue name column is added only if the canvas lacks it, so a custom layout that
            // already has one is not duplicated.
            if (!columnList.Any((Meldanix.Types.Element dc) => ((dc as DisplayColumn)).IndexName == "QueueName"))
            {
                //In productized "Coding" canvas there is no display column for QueueName, but in custom canvases there might be,
                //this check guards against duplication and adding in all cases, even when the client might override the canvas layout.
                DisplayColumn queueNameDisplay = new DisplayColumn("QueueName", "Queue");
                // Groups rows by queue name.
                queueNameDisplay.GroupIndex = 1;
                columnList.Add(queueNameDisplay);
            }

            return columnList;
        }

        /// <summary>
        /// Asked again on every use, not cached, so the value can follow the session's current
        /// setting.
        /// </summary>
        private bool IsWorkflowCodingSystem
        {
            get
            {
                return WorkflowUtility.IsWorkflowCodingSystem(Session);
            }
        }
        
        private string[] CovertElementListToArray(Meldanix.Types.ElementList selectedCharts, string userID)
        {
            List<string> chartsList = new List<string>();

            foreach (Meldanix.Types.Element c in selectedCharts)
            {
                string chartID = c["ID"] as string;

                string queueID;
                if (IsWorkflowCodingSystem == true)
                {
                    // On a workflow system every chart is given coding queue 100 and the queue
                    // stored on the element is ignored.
                    queueID = 100L.ToString();
                }
                else
                {
                    queueID = c["QueueID"] as string;
                }
                chartsList.Add(chartID + ";" + queueID + ";" + userID);
            }
            return chartsList.ToArray();
        }

        private Meldanix.Workflow.IQueue GetWorkflowQueue(long queueID)
        {
            Meldanix.Workflow.IQueue queue = null;

            // Both -1 and non-workflow mode leave the queue null, so the assign call receives no
            // workflow queue.
            if ((-1 != queueID) && (IsWorkflowCodingSystem == true))
            {
                queue = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueue(Session.DataSourceName, queueID);
            }

            return queue;
        }
    }
}
