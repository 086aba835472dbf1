/*
 * Reassigns or unassigns coding charts in batches and returns a reason for each chart that could
 * not be changed. ChangeCodersWithChecks checks the new coder's facility and queue access for each
 * chart, using either workflow queues or classic coding queues. After a successful
 * ChartCodeFlow.Assign it completes the previous coder's coding history, logs the change, re-reads
 * the code flow to insert new history, and deletes coding holds. UnassignChartsWithChecks filters
 * out charts that are missing, on coding hold or owned in other queues, then hands the rest to
 * UnassignCharts. A chart that fails a check gets a reason and is skipped; the loop goes on with
 * the next chart.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Core.Applications;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Class for Coding chart User Management functionality
	/// </summary>
	internal class CodingChart
	{  
		#region Distributables Interface
		/// <summary>
		/// The new coder's authorized facilities are loaded once before the loop. An empty result
		/// list means every chart passed its checks and was assigned.
		/// </summary>
		internal static List<ChangeChartFailureReason> ChangeCodersWithChecks(Session session, ChartList charts, long newCoderID)
		{
			var result = new List<ChangeChartFailureReason>();
			var newCoderFacilities = MedicalFacility.GetAuthorizedFacilities(session, newCoderID);
			foreach (Chart chart in charts)
			{
				ChartCodeFlow codeFlow = null;
				IQueue queue = null;
				bool success = false;
				// qid and workflowqid stay 0 unless their branch sets them, so
				// DeleteHoldsOnReassignChart gets a non-zero id only for the queue kind that
				// applies.
				long prevCoderID = 0;
				long qid = 0;
				long workflowqid = 0;
				// if facility not authorized, add to list of unassignable charts
				if (!newCoderFacilities.Contains(chart.Facility))
				{
					result.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_FACILITY")));
					continue;
				}
				// In workflow coding a chart with no QueueID (0 or less) cannot be reassigned and
				// is reported as a failed chart.
				if (WorkflowUtility.IsWorkflowCodingSystem(session))
				{
					if (chart.QueueID > 0)
					{
						queue = ServiceProvider.GetRequiredService<IMRMQueueProvider>().GetQueue(session.DataSourceName, chart.QueueID);
						workflowqid = chart.QueueID;
					}
					else
					{
						result.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_CHART")));
						continue;
					}
					if (!MedicalUserInfo.HasChartAccess(session, MedicalRecordsPrivilegeType.ChartCoding, chart.QueueID, chart.ID, newCoderID))
					{
						result.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_QUEUE")));
						continue;
					}
					codeFlow = ChartCodeFlow.GetWorkflowBasedChartCodeFlow(session, chart.ID, chart.QueueID);
					prevCoderID = codeFlow.UserID;    
					// The workflow branch passes the literal 100 as the queue argument along with
					// the workflow queue object. The classic branch passes chart.QueueID and a
					// null queue. Assign counts as successful only when it returns a value above
					// 0.
					success = ChartCodeFlow.Assign(session, newCoderID, CodingPriority.High, chart.ID, 100, prevCoderID, queue) > 0;
				}
				else
				{
					// In classic mode the new coder must already be one of the chart's coding
					// users for that queue; Find returns null when they are not.
					var currentCoders = MedicalUserInfo.GetCodingUsers(session, chart.ID, chart.QueueID);
					if (currentCoders.Find(newCoderID) == null)
					{
						result.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_ANALYST_FAILED_QUEUE")));
						continue;
					}
					qid = chart.QueueID;
					codeFlow = ChartCodeFlow.GetChartCodeFlow(session, chart.ID, chart.QueueID);
					prevCoderID = codeFlow.UserID;
					success = ChartCodeFlow.Assign(session, newCoderID, CodingPriority.High, chart.ID, chart.QueueID, prevCoderID, queue) > 0;
				}
				if (success)
				{
					ChartCodeHistory history = null;
					// queue is non-null only after the workflow branch, so it chooses the workflow
					// history lookup.
					if (queue != null)
					{
						// The lookup uses the previous coder and the EntryDate read before Assign,
						// so it is the previous coder's history record that gets completed.
						history = ChartCodeHistory.GetChartCodingHistoryForWorkflowQueue(session, chart.ID, prevCoderID,
							 codeFlow.EntryDate, new DateTime(1964, 1, 1), chart.QueueID);
					}
					else
					{
						history = ChartCodeHistory.GetChartCodingHistory(session, chart.ID, chart.QueueID, prevCoderID,
							 codeFlow.EntryDate, new DateTime(1964, 1, 1));
					}
					if (history != null)
					{
						history.Complete();
					}
					chart.LogAction(DeficiencyTransactionLogAction.ChartForcedToCodingAnalyst);
					ChartChangeHistory.Insert(session, ChartChangeHistoryType.CoderChange, chart.ID, prevCoderID, newCoderID);
					// The code flow is read again after Assign so the inserted history holds the
					// new assignment. A workflowqid above 0 marks the workflow branch.
					codeFlow = workflowqid > 0
						? ChartCodeFlow.GetWorkflowBasedChartCodeFlow(session, chart.ID, chart.QueueID)
						: ChartCodeFlow.GetChartCodeFlow(session, chart.ID, chart.QueueID);
					ChartCodeHistory.Insert(session, codeFlow);
					ChartHold.DeleteHoldsOnReassignChart(session, chart.ID, qid, workflowqid, ChartHoldQueueType.CodingQueue);
				}
				else
				{
					// Reached when Assign returned 0 or less.
					result.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_CHANGE_USER_FAILED_ASSIGN")));
				}
			}
			return result;
		}

		internal static List<ChangeChartFailureReason> UnassignChartsWithChecks(Session session, IEnumerable<ChartQueueUser> chartQueueUserList, MedicalRecordsPrivilegeType privType)
		{
			var allowedChartQueueUserList = new List<ChartQueueUser>();
			var failures = new List<ChangeChartFailureReason>();
			// Get a list of charts that are initial coding charts
			var initialQCodeFlowList = ChartCodeFlow.GetInitialQueueChartsForUser(session);
			// The initial-queue code flows are fetched once and reused to work out each chart's
			// owner status.
			foreach (var chartQueueUser in chartQueueUserList)
			{
				var chart = Chart.GetCodingChart(session, chartQueueUser.ChartID, chartQueueUser.QueueID);
				// Owner status is only computed for a chart that was found; the default value is
				// never checked because the null test comes first.
				var ownerStatus = chart != null ? chart.Coding.GetCodingChartOwnerStatus(initialQCodeFlowList) : default(CodingChartOwnerStatus);
				if (chart == null)
				{ //chart was not found
					failures.Add(new ChangeChartFailureReason(chartQueueUser.ChartID, string.Empty, Strings.GetString("STR_RC_UNASSIGN_CHART_NOT_FOUND")));
				}
				else if (chart.IsOnCodingHold)
				{ //the chart is on coding hold
					failures.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_UNASSIGN_CHART_IS_SUSPENDED")));
				}
				else if (ownerStatus == CodingChartOwnerStatus.OwnedInBoth ||
				         ownerStatus == CodingChartOwnerStatus.OwnedInOtherQueue)
				{ //chart is assigned in other queues
					failures.Add(new ChangeChartFailureReason(chart.ID, chart.ChartIDNumber, Strings.GetString("STR_RC_UNASSIGN_CHART_ASSIGNED_OTHER_QUEUES")));
				}
				else
				{
					allowedChartQueueUserList.Add(chartQueueUser);
				}
			}
			// This runs even when no chart passed. A privType other than ChartCoding or
			// ChartCodingAdmin makes it throw here, after the checks, so no failure list is
			// returned.
			UnassignCharts(session, allowedChartQueueUserList, privType);
			return failures;
		}

		internal static void UnassignCharts(Session session, IEnumerable<ChartQueueUser> chartQueueUserList, MedicalRecordsPrivilegeType privType)
		{
			// Only the coder's own unassignment and the coding admin's unassignment are supported.
			if ((MedicalRecordsPrivilegeType.ChartCodingAdmin != privType) && (MedicalRecordsPrivilegeType.ChartCoding != privType))
			{
				throw new MedicalRecordsInvalidOptionException("Invalid context. The only accepted values are ChartCoding and CodingAdministration.");
			}
			foreach (var chartQueueUser in chartQueueUserList)
			{
				var chartid = chartQueueUser.ChartID;
				var queueid = chartQueueUser.QueueID;
				var workflowQueue = chartQueueUser.WorkflowQueue;
				long qid = 0;
				long workflowqid = 0;
				// If we have a chart and a queue
				if (chartid != 0 || queueid != 0)
				{
					//-------------------------------------------------------------
					//   Unassign chart from user
					//-------------------------------------------------------------
					if (MedicalRecordsPrivilegeType.ChartCoding == privType)
					{
						// Remove assignment
						var currentCoder = session.User.ID;
						// Self-unassignment looks up the code flow entry held by the session's own
						// user, and that user is recorded as the previous coder.
						var codeFlow =
							 ChartCodeFlow.GetChartCodeFlowForUser(session, chartid, queueid, currentCoder, workflowQueue);
						ChartCodeHistory history = null;
						if (workflowQueue != null)
						{
							workflowqid = workflowQueue.ID;
							history = ChartCodeHistory.GetChartCodingHistoryForWorkflowQueue(session, chartid, currentCoder,
								 codeFlow.EntryDate, new DateTime(1964, 1, 1), workflowQueue.ID);
						}
						else
						{
							qid = queueid;
							history = ChartCodeHistory.GetChartCodingHistory(session, chartid, queueid, currentCoder,
								 codeFlow.EntryDate, new DateTime(1964, 1, 1));
						}

						if (history != null)
						{
							history.Complete();
						}
						// The chart goes back to the queue with no user and Normal priority. The
						// admin branch uses High priority instead.
						codeFlow.UserID = 0;
						codeFlow.Priority = CodingPriority.Normal;
						codeFlow.Update();
						// Insert change history
						ChartChangeHistory.Insert(session, ChartChangeHistoryType.CoderChange, chartid, currentCoder, 0);

						ChartHold.DeleteHoldsOnReassignChart(session, chartid, qid, workflowqid, ChartHoldQueueType.CodingQueue);
					}
					//-------------------------------------------------------------
					//   Unassign chart from analyst
					//-------------------------------------------------------------
					else if (MedicalRecordsPrivilegeType.ChartCodingAdmin == privType)
					{
						// Remove assignment
						ChartCodeFlow codeFlow = null;
						if (workflowQueue != null)
						{
							workflowqid = workflowQueue.ID;
							codeFlow = ChartCodeFlow.GetWorkflowBasedChartCodeFlow(session, chartid, workflowQueue.ID);
						}
						else
						{
							qid = queueid;
							codeFlow = ChartCodeFlow.GetChartCodeFlow(session, chartid, queueid);
						}
						// The admin branch saves the previous coder before clearing UserID,
						// because that id is needed later for the history lookup and the change
						// record.
						var prevCoder = codeFlow.UserID;
						codeFlow.UserID = 0;
						codeFlow.Priority = CodingPriority.High;
						codeFlow.Update();
						ChartCodeHistory history = null;
						if (workflowQueue != null)
						{
							history = ChartCodeHistory.GetChartCodingHistoryForWorkflowQueue(session, chartid, prevCoder,
								 codeFlow.EntryDate, new DateTime(1964, 1, 1), workflowQueue.ID);
						}
						else
						{
							history = ChartCodeHistory.GetChartCodingHistory(session, chartid, queueid, prevCoder,
								 codeFlow.EntryDate, new DateTime(1964, 1, 1));
						}

						if (history != null)
						{
							history.Complete();
						}
						// Only the admin branch writes a deficiency transaction log entry for the
						// unassignment.
						var deficiencyTransactionLog = new DeficiencyTransactionLog(session, chartid, DeficiencyTransactionLogAction.ChartUnassignedFromAnalyst);
						deficiencyTransactionLog.Save();
						// Insert change history
						ChartChangeHistory.Insert(session, ChartChangeHistoryType.CoderChange, chartid, prevCoder, 0);

						// The coding-queue holds are cleared for whichever of qid or workflowqid
						// was set above.
						ChartHold.DeleteHoldsOnReassignChart(session, chartid, qid, workflowqid, ChartHoldQueueType.CodingQueue);
					}
				}
			}
		}
		#endregion
	}
}
