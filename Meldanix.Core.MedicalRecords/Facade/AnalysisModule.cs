using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Canvas;
using DisplayColumn = Meldanix.Common.Canvas.DisplayColumn;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Healthcare;
using Meldanix.Types;
using Extensions = Meldanix.EnumerableUtils;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Analysis Chart Lists
    /// </summary>
    internal class AnalysisModule : MRMModuleBase
    {
        #region - - - - - - Constructors - - - - - -

        /// <summary>
        /// Initializes a new instance of the <see cref="AnalysisModule"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal AnalysisModule(Session session)
            : base(session, MedicalRecordsContextType.AnalysisWork)
        {
        }

        #endregion

        #region - - - - - - Methods - - - - - -
        /// <summary>
        /// Gets the analysis display columns with queue name.
        /// </summary>
        /// <returns>List of display columns</returns>
        internal DisplayColumnList GetAnalysisDisplayColumnsWithQueueName()
        {
            DisplayColumnList columns = GetDisplayColumnsList(UIContextType.Analysis);

            // Queue is appended only when the configured columns lack it, so it never appears
            // twice.
            if (!columns.Any(dc => ((DisplayColumn)dc).IndexName == DataConstants.AnalysisChart.QueueName))
            {
                columns.Add(new DisplayColumn(DataConstants.AnalysisChart.QueueName, "Queue") { GroupIndex = (long)EnumItemGroup.ClientAndServer });
            }
            return columns;
        }

        /// <summary>
        /// Executes the specified analysis chart search and returns a list of charts.
        /// </summary>
        /// <param name="fields">The fields.</param>
        /// <returns>List of charts</returns>
        internal ChartList ExecuteSearch(IEnumerable<SearchField> fields)
        {
            return new AnalysisChartSearch(Session).SearchUnassigned(fields);
        }

        /// <summary>
        /// Searches for analysis chart based on account number, and assigns if found
        /// </summary>
        /// <param name="accountNumber">The account number.</param>
        /// <param name="chartAssigned">whether the chart was assigned</param>
        /// <returns>chart for analysis based on the account number</returns>
        internal ChartList SearchAndAssignChart(string accountNumber, out bool chartAssigned)
        {
            return Chart.SearchAndAssignAnalysisChart(Session, accountNumber, out chartAssigned);
        }

        /// <summary>
        /// Get the analysis charts.
        /// </summary>
        /// <param name="workflowQueueID">id of the workflow queue to get charts for</param>
        /// <returns>A <see cref="ChartList"/> of <see cref="Chart"/> objects that need review</returns>
        internal ChartList GetCharts(long workflowQueueID)
        {
            ChartList charts;
            // Queue-based analysis loads charts for the given queue; otherwise the queue ID is
            // ignored.
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                charts = Chart.GetChartsForAnalysis(Session, (MedicalRecordsPrivilegeType)MedicalRecordsContextType.AnalysisWork, workflowQueueID);
            }
            else
            {
                charts = Chart.GetChartsForAnalysis(Session, (MedicalRecordsPrivilegeType)MedicalRecordsContextType.AnalysisWork);
            }

            return charts;
        }

        /// <summary>
        /// News the search.
        /// </summary>
        /// <param name="searchableMetaData">The searchable meta data.</param>
        /// <returns>Serialized search fields</returns>
        internal ElementList NewSearch(out ChartMetaDataList searchableMetaData)
        {
            // Uses the Document context for searchable metadata, unlike the admin module, which
            // uses AnalysisCharts.
            searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.Document);
            return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.Document));
        }

        /// <summary>
        /// Routes the chart.
        /// </summary>
        /// <param name="chartID">The chart ID.</param>
        /// <param name="userID">ID of the user to route to.</param>
        /// <param name="message">The message.</param>
        internal void RouteChart(long chartID, long userID, string message)
        {
            // Chart ID 0 means no chart, so nothing is reassigned and no message is sent.
            if (chartID == 0)
            { return; }
            // The chart is reassigned to the target user before the route message is sent, with no
            // transaction log action.
            ChartAnalysis.ReassignChartsForAnalysis(Session, new long[] { chartID }, userID, DeficiencyTransactionLogAction.None);
            var routeMsg = new RouteChartMessage(Session, RoutingType.Analysis)
            {
                ChartID = chartID,
                ToUserID = userID,
                Text = message
            };
            routeMsg.Send();
        }

        /// <summary>
        /// Marks the chart as analysis complete, and assigns the next chart in the queue.
        /// </summary>
        /// <param name="chartID">The chart ID that was worked by the analyst.</param>
        /// <param name="workflowQueueID">Identifies the workflow queue used in queue-based workflow.</param>
        /// <returns>
        /// The <see cref="ChartList"/> next chart for the analyst
        /// </returns>
        internal ChartList SetAnalysisComplete(long chartID, long workflowQueueID)
        {
            Chart chart = Chart.GetChart(Session, (MedicalRecordsPrivilegeType)MedicalRecordsContextType.AnalysisWork, chartID);

            //If we're dealing with a workflow queue for analysis (FACT configured to use queues for analysis and user has been assigned)
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                // In queue-based analysis the finish is tied to the queue; otherwise the queue ID
                // is not passed.
                chart.FinishChartAnalysis(workflowQueueID);
            }
            else
            {
                chart.FinishChartAnalysis();
            }

            // The next chart is always auto-assigned from the queue ID, even outside queue-based
            // analysis.
            return Chart.AutoAssignChartForAnalysis(Session, workflowQueueID);
        }

        /// <summary>
        /// Gets the users for analysis. Currently used for routing the document to another user.
        /// </summary>
        /// <param name="chartID">The chart id.</param>
        /// <returns>List of users</returns>
        internal UserInfoList GetUsersForAnalysis(long chartID, long workflowQueueID)
        {
            // This empty list is always replaced by one of the two branches below.
            UserInfoList users = new UserInfoList();
            //In workflow queue based analysis FACT needs to load users for analysis differently
            if (WorkflowUtility.IsWorkflowAnalysisSystem(this.Session))
            {
                users = MedicalUserInfo.GetWorkflowAnalystUsers(Session, chartID, workflowQueueID);
            }
            else
            {
                users = MedicalUserInfo.GetAnalystUsers(Session, chartID);
            }

            return users;
        }

        /// <summary>
        /// Unassigns the charts and returns the failures.
        /// </summary>
        /// <param name="chartIDs">The chart ids.</param>
        /// <returns>List of change chart failure reasons</returns>
        internal List<ChangeChartFailureReason> UnassignCharts(long[] chartIDs)
        {
            return AnalysisChart.UnassignChartsForAnalysisWithChecks(Session, chartIDs);
        }

        /// <summary>
        /// used to assign analysis charts based on the chart id
        /// </summary>
        /// <param name="chartIDs"></param>
        /// <returns>whether the chart was assigned</returns>
        internal bool AssignAnalysisChart(long[] chartIDs)
        {
            bool chartAssigned = false;
            // chartAssigned reports whether the assignment took place; it is false unless the call
            // sets it.
            Chart.AssignCharts(Session, chartIDs, MedicalRecordsPrivilegeType.Analysis, out chartAssigned);
            return chartAssigned;
        }

        /// <summary>
        /// Gets the next chart in the queue for analysis.
        /// </summary>
        /// <param name="workflowQueueID">Identifies the workflow queue used in queue-based workflow.</param>
        /// <returns>A charts</returns>
        internal ChartList GetNextChart(long workflowQueueID)
        {
            return Chart.AssignNextChartForAnalysis(Session, workflowQueueID);
        }

        /// <summary>
        /// Id of the workflow queue that the charts analysis is pointing to
        /// </summary>
        /// <param name="chartID">The chart ID</param>
        /// <returns>The workflowQueueID property from the chartanalysis object</returns>
        internal long GetWorkflowQueueIDForAnalysisChart(long chartID)
        {
            return Chart.GetWorkflowQueueIDForAnalysisChart(this.Session, chartID);
        }
        #endregion
    }
}
