/*
 * Finds and assigns medical record charts to users for analysis, reanalysis, QA and coding, and
 * lists a user's charts for those tasks. The auto-assign paths search for an unassigned chart
 * while holding a static lock, then assign it through AssignCharts and assignCharts. assignCharts
 * reports every chart that ended up with a different user as a FailedUpdates XML string.
 * GetChartsForAnalysis fetches a user's charts and may trigger auto-assignment and fetch them
 * again. It then filters by hold or coding status, applies the user's work rules and trims the
 * list to a record limit. Coding assignment parses semicolon-separated chart and queue entries,
 * moves code flows and writes change and coding history; two instance methods fetch or create a
 * chart's placeholder electronic form.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Services.Common;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Data.Legacy;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Keywords;
using Meldanix.Core.Services;
using System.Runtime.CompilerServices;
using FenteLor;
using Microsoft.Extensions.Logging;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using System.Linq;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.Interfaces;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Providers;

namespace Meldanix.Core.MedicalRecords
{
	public partial class Chart : CoreDataObjectContainerSessionBased<chart>, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed, ISearchResult, IMedicalKeyset, IMedicalIdentifier, IChart, IUniqueID
	{

		#region Private Methods

		/// <summary>
		/// Assigns the next unassigned chart for analysis without checking the auto-assign setting
		/// or whether the user already holds charts, unlike AutoAssignChartForAnalysis. A
		/// workflowQueueID of zero or less means no queue, so the search is not limited to a queue.
		/// </summary>
		internal static ChartList AssignNextChartForAnalysis(Session session, long workflowQueueID)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Analysis);

			IMRMQueueProvider queueProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
			// Ids of zero or less skip the provider lookup entirely and pass a null queue to the
			// search.
			IQueue workflowQueue = workflowQueueID <= 0 ? null : queueProvider.GetQueue(session.DataSourceName, workflowQueueID);
			return assignChartForAnalysis(session, workflowQueue);
		}

		/// <summary>
		/// Resolves the queue ID the same way as AssignNextChartForAnalysis and then defers to the
		/// IQueue overload, which applies the setting and existing-assignment checks.
		/// </summary>
		internal static ChartList AutoAssignChartForAnalysis(Session session, long workflowQueueID)
		{
			IMRMQueueProvider queueProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
			IQueue workflowQueue = workflowQueueID <= 0 ? null : queueProvider.GetQueue(session.DataSourceName, workflowQueueID);
			return AutoAssignChartForAnalysis(session, workflowQueue);
		}
		/// <summary>
		/// Returns null when auto-assign for analysis is off, or when the user already has at least
		/// one assigned chart in the queue; callers must handle null as meaning nothing was
		/// assigned.
		/// </summary>
		public static ChartList AutoAssignChartForAnalysis(Session session, IQueue workflowQueue)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Analysis);

			if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AutoAssignChartForAnalysis)
			{
				ChartDataAccess chartAccess = new ChartDataAccess(session);
				// Counts only charts assigned to this user, with any deficiency status, so a user
				// who still holds work is never given another chart.
				if (chartAccess.GetChartsForAnalysis(MedicalRecordsPrivilegeType.Analysis, session.User.ID, WorkOrder.NoSort, null, AssignedFilter.AssignedToUser, DeficiencyStatus.Any, workflowQueue).Count == 0)
				{
					return assignChartForAnalysis(session, workflowQueue);
				}
			}
			return null;
		}
		/// <summary>
		/// Searches for an unassigned analysis chart, assigns the first hit to the session user and
		/// returns a list holding at most that one chart. The search and the assignment run under
		/// the same lock, so two threads cannot pick and assign the same chart.
		/// </summary>
		private static ChartList assignChartForAnalysis(Session session, IQueue workflowQueue)
		{
			ChartList retVal;

			lock (_autoAssignAnalysisLock)
			{
				AnalysisChartSearch search = new AnalysisChartSearch(session);
				MedicalSystemSettings setting = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);

				//Only need to set the MaximumResults if confidentiality codes security is turned off, 
				//since additional results are needed for clearing the MaximumResults when security is on.
				if (!(setting.EnableConfidentialityCodesSecurity))
				{
					// With confidentiality security on, the default limit stays in place so that
					// the retry check below can compare it against the number of filtered items.
					search.MaximumResults = 1;
				}
				SearchField chartStartedField = SearchField.CreateSearchField(ChartMetaData.GetChartMetaData(session.DataSourceName).Find(
						(long)ChartMetaDataType.AnalysisQueueID));

				// With no queue the field keeps no value, so the search is not narrowed to a
				// queue.
				if (workflowQueue != null)
				{
					chartStartedField.SetValue(workflowQueue.ID.ToString());
				}

				retVal = search.SearchUnassigned(new SearchField[] { chartStartedField });
				//15463:179440: If auto-assign is set to chart started, but confidentiality level is not authorized to see, retry confidentiality security is on and max results was set
				if (setting.EnableConfidentialityCodesSecurity && retVal.Count == 0 && search.MaximumResults > 0 && search.MaximumResults == retVal.ConfidentialItemsFiltered)
				{
					search.MaximumResults = 0;
					retVal = search.SearchUnassigned(new SearchField[] { chartStartedField });
				}
				if (retVal.Count > 0)
				{
					bool hasUnassignedCharts = false;
					long[] chartIDs = new long[] { retVal[0].ID };
					// The out flag is true when the FailedUpdates XML lists the chart, meaning
					// another user holds its analysis.
					AssignCharts(session, chartIDs, MedicalRecordsPrivilegeType.Analysis, out hasUnassignedCharts);
					if (!hasUnassignedCharts)
					{
						// The chart is reloaded only after a successful assignment, so the caller
						// sees its assigned state; if the assignment failed, the search result is
						// left as it was.
						retVal[0] = GetChart(session, MedicalRecordsPrivilegeType.Analysis, retVal[0].ID);
					}
				}

			}
			// With confidentiality security on and no limit set, the search can return several
			// charts, but only the first one was assigned, so the others are dropped from the
			// result.
			if ((retVal != null) && (retVal.Count > 1))
			{
				ChartList assignRetVal = new ChartList();
				assignRetVal.Add(retVal[0]);
				return assignRetVal;
			}
			else
			{
				return retVal;
			}
		}

		/// <summary>
		/// Works like assignChartForAnalysis, but for reanalysis and under its own lock. It never
		/// narrows the search to a queue and does not reload the assigned chart.
		/// </summary>
		public static ChartList AutoAssignChartForReanalysis(Session session)
		{
			Privilege.CheckPrivilege(session, MedicalRecordsPrivilegeType.Reanalysis);

			//Placing some code in a lock block since this is accessed by multiple
			//threads and none of them should try to assign the same chart.
			ChartList retVal;

			// The search and the call to AssignCharts both run under the lock here.
			lock (_autoAssignReanalysisLock)
			{
				ReanalysisChartSearch search = new ReanalysisChartSearch(session);
				MedicalSystemSettings setting = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);

				//Only need to set the MaximumResults if confidentiality codes security is turned off, 
				//since additional results are needed for clearing the MaximumResults when security is on.
				if (!(setting.EnableConfidentialityCodesSecurity))
				{
					search.MaximumResults = 1;
				}
				SearchField chartStartedField = SearchField.CreateSearchField(ChartMetaData.GetChartMetaData(session.DataSourceName).Find(
						(long)ChartMetaDataType.AnalysisQueueID));
				retVal = search.SearchUnassigned(new SearchField[] { chartStartedField });
				//15463:179440: If auto-assign is set to chart started, but confidentiality level is not authorized to see, retry confidentiality security is on and max results was set
				if (setting.EnableConfidentialityCodesSecurity && retVal.Count == 0 && search.MaximumResults > 0 && search.MaximumResults == retVal.ConfidentialItemsFiltered)
				{
					search.MaximumResults = 0;
					retVal = search.SearchUnassigned(new SearchField[] { chartStartedField });
				}
				if (retVal.Count > 0)
				{
					long[] chartIDs = new long[] { retVal[0].ID };
					// The string result of AssignCharts is discarded here, so a failed assignment
					// still returns the chart that was found.
					AssignCharts(session, chartIDs, MedicalRecordsPrivilegeType.Reanalysis, session.User.ID);
				}
			}
			if ((retVal != null) && (retVal.Count > 1))
			{
				ChartList assignRetVal = new ChartList();
				assignRetVal.Add(retVal[0]);
				return assignRetVal;
			}
			else
			{
				return retVal;
			}
		}

		#region Static Get Implementations
		/// <summary>
		/// Returns the user's charts for a privilege after auto-assignment, filtering, work-rule
		/// ordering and trimming. Invalid-option and no-permission exceptions are rethrown to the
		/// caller; any other exception is logged and the method returns null.
		/// </summary>
		private static ChartList GetChartsForAnalysis(Session session, MedicalRecordsPrivilegeType privilege, WorkOrder order, long workRuleID, SuspensionFilter filterSuspended, AssignedFilter assigned, DeficiencyStatus dfcyStatus, int maxRecords, CodingChartOwnerStatus filterOwnerStatus, ChartCodeFlowList initialQueueCharts, IQueue workflowQueue)
		{
			try
			{
				Privilege.CheckPrivilege(session, privilege);

				//get our AWR object
				AnalystWorkRule appliedRule = GetAnalystWorkRule(session, workRuleID);

				//if a fetch size was given, and the order given is NoSort,
				//and we do not have an awr to start with
				//set the default order based on privilege, since sorting does not run on the DB
				//we need a sort for the lists.GetRange to make data relevant
				if (maxRecords > 0 && order == WorkOrder.NoSort && appliedRule == null)
				{
					// Only the Coding privilege sorts by coding entry date; Analysis, Reanalysis
					// and QA all fall into the discharge-date branch.
					if (privilege != MedicalRecordsPrivilegeType.Coding)
					{
						//analysis, reanalysis, QA
						order = WorkOrder.OldestDischargeDate;
					}
					else
					{
						//coding
						order = WorkOrder.CodingEntryDate;
					}
				}

				long userID = session.User.ID;
				ChartDataAccess da = new ChartDataAccess(session);
				ChartList charts = da.GetChartsForAnalysis(privilege, userID, order, appliedRule, assigned, dfcyStatus, workflowQueue);

				// Auto-assignment is considered only when the user has no charts, except for
				// Coding, which is always considered. Each branch that runs an assignment fetches
				// the list again so that the new chart appears in it.
				if (charts.Count == 0 || privilege == MedicalRecordsPrivilegeType.Coding)
				{
					// Only attempt assignment if auto assignment setting is enabled
					MedicalSystemSettings _settings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);

					switch (privilege)
					{
						case MedicalRecordsPrivilegeType.Analysis:
							if (_settings.AutoAssignChartForAnalysis)
							{
								AutoAssignChartForAnalysis(session, workflowQueue);
								charts = da.GetChartsForAnalysis(privilege, userID, order, appliedRule, assigned, dfcyStatus, workflowQueue);
							}
							break;
						case MedicalRecordsPrivilegeType.Reanalysis:
							// The Reanalysis branch is gated by the analysis auto-assign setting,
							// not by a separate reanalysis setting.
							if (_settings.AutoAssignChartForAnalysis)
							{
								AutoAssignChartForReanalysis(session);
								charts = da.GetChartsForAnalysis(privilege, userID, order, appliedRule, assigned, dfcyStatus, workflowQueue);
							}
							break;
						case MedicalRecordsPrivilegeType.Coding:
							if (_settings.AutoAssignChartForCoding)
							{
								bool inProgress = false;
								foreach (Chart chart in charts)
								{
									inProgress = !IsInProgress(chart, initialQueueCharts);
									if (inProgress)
									{
										break;
									}
								}
								// If the loop leaves inProgress false, which includes an empty
								// chart list, a coding chart is auto-assigned before the list is
								// fetched again.
								if (!inProgress)
								{
									AutoAssignChartForCoding(session, workflowQueue);
								}

								charts = da.GetChartsForAnalysis(privilege, userID, order, appliedRule, assigned, dfcyStatus, workflowQueue);
							}
							break;
						default:
							break;
					}
				}

				//if we're filtering suspended/unsuspended or ownership
				//this will return a copy adjusted as such
				bool isFilteringOnHold = (filterSuspended != SuspensionFilter.NoFilter);
				bool isFilteringOnStatus = (filterOwnerStatus != CodingChartOwnerStatus.Any);

				// The suspension filter and the owner-status filter exclude each other: when a
				// suspension filter is set, the owner-status filter is ignored.
				if (isFilteringOnHold)
				{
					ChartList filteredlist = new ChartList();
					foreach (Chart chart in charts)
					{
						// Coding uses the coding hold flag, and every other privilege uses the
						// general hold flag.
						bool isOnHold = (privilege == MedicalRecordsPrivilegeType.Coding) ? chart.IsOnCodingHold : chart.IsOnHold;
						bool getOnHold = (filterSuspended == SuspensionFilter.SuspendedOnly) && isOnHold;
						bool getNotOnHold = (filterSuspended == SuspensionFilter.NotSuspendedOnly) && !isOnHold;
						if (getOnHold || getNotOnHold)
							filteredlist.Add(chart);
					}
					charts = filteredlist;
				}
				else if (isFilteringOnStatus)
				{
					// Only NotWorked and Completed narrow the list; any other owner status other
					// than Any leaves it unchanged.
					if (filterOwnerStatus == CodingChartOwnerStatus.NotWorked)
					{
						// charts that are no longer in the initial queue are considered being worked on
						ChartList filteredlist = new ChartList();
						foreach (Chart chart in charts)
						{
							if (IsInitialQueue(session, chart, initialQueueCharts))
								filteredlist.Add(chart);
						}

						charts = filteredlist;
					}
					else if (filterOwnerStatus == CodingChartOwnerStatus.Completed)
					{
						ChartList filteredlist = new ChartList();
						foreach (Chart chart in charts)
						{
							if (IsCompleted(session, chart, initialQueueCharts))
								filteredlist.Add(chart);
						}

						charts = filteredlist;
					}
				}

				//if we didn't include a scored routing rule, roll through the md's available routing rules
				if (workRuleID == 0)
				{
					bool noSort = (order == WorkOrder.NoSort);
					foreach (AnalystWorkRule nextRule in
							AnalystWorkRule.GetAnalystWorkRules(session.DataSourceName).GetSubsetForUser(userID))
					{
						ChartList cloneChartList = charts.ApplyWorkRule(nextRule, noSort);

						if (cloneChartList.Count > 0)
						{
							charts = cloneChartList;
							break;
						}
					}
				}

				// Full access is granted after all filtering, so it covers only the charts that
				// are returned.
				FullAccessContext.GrantFullAccess(charts);

				if (maxRecords > 0)
				{
					if (charts.Count > maxRecords)
					{
						// ToList copies the first items before Clear runs; without it, the lazy
						// Take would read from the list after it had been emptied. For example, 12
						// charts with maxRecords 10 keeps the first 10.
						IEnumerable<Chart> trimList = charts.Take(maxRecords).ToList();
						charts.Clear();
						charts.AddRange(trimList);
					}
				}


				return charts;
			}
			catch (MedicalRecordsInvalidOptionException)
			{
				//pass up
				throw;
			}
			catch (MedicalRecordsNoPermissionException)
			{
				//pass up
				throw;
			}
			catch (Exception x)
			{
				ErrorViewerWriter.Write(x, true);
				return null;
			}
		}

		/// <summary>
		///  This method allows a server side inovcation to generate a Chart List XML structure
		/// </summary>
		public static string GetChartListAsXml(
			MedicalRecordsPrivilegeType privilege,
			ChartList charts,
			ChartCodeFlowList initialQueueCharts,
			ChartNoteList activeAnalystReviewNotes,
			DocumentDeficiencyList physicianQueryDeficiencies,
			CorrectionTaskList corrections)
		{
			// Builds a ChartCollection root with one child per chart, as produced by GetAsXML with
			// the extra lists passed through; an empty chart list yields only the empty root
			// element.
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateElement("ChartCollection");
			doc.AppendChild(root);
			foreach (Chart chart in charts)
			{
				XmlNode node = chart.GetAsXML(doc, privilege, initialQueueCharts, activeAnalystReviewNotes, physicianQueryDeficiencies, corrections);
				root.AppendChild(node);
			}
			return doc.InnerXml;
		}
		private static AnalystWorkRule GetAnalystWorkRule(Session session, long workRuleID)
		{
			// Ids of zero or less mean no rule, and the method returns null.
			AnalystWorkRule appliedRule = null;
			if (workRuleID > 0)
				appliedRule = AnalystWorkRule.GetAnalystWorkRules(session.DataSourceName).Find(workRuleID);
			return appliedRule;
		}
		/// <summary>
		/// Returns true only when the chart appears in initialQueueCharts and its entry there has
		/// more than one code flow; a chart that is not in the list gives false.
		/// </summary>
		private static bool IsInProgress(Chart chart, ChartCodeFlowList initialQueueCharts)
		{
			bool retVal = false;
			for (int i = 0; i < initialQueueCharts.Count; i++)
			{
				ChartCodeFlow initialFlow = (ChartCodeFlow)initialQueueCharts[i];
				if (initialFlow.ChartID == chart.ID)
				{
					if (initialFlow.GetChartCodeFlows().Count > 1)
					{
						retVal = true;
					}
					break;
				}
			}

			return retVal;
		}
		/// <summary>
		/// True only when the chart's single code flow has no coding history for its queue and
		/// entry date. A chart missing from initialQueueCharts is treated as not in its initial
		/// queue, so the NotWorked filter drops it.
		/// </summary>
		private static bool IsInitialQueue(Session session, Chart chart, ChartCodeFlowList initialQueueCharts)
		{
			bool retVal = false;
			for (int i = 0; i < initialQueueCharts.Count; i++)
			{
				ChartCodeFlow initialFlow = (ChartCodeFlow)initialQueueCharts[i];
				if (initialFlow.ChartID == chart.ID)
				{
					if (initialFlow.GetChartCodeFlows().Count == 1 &&
						ChartCodeHistory.GetChartCodingHistory(session, chart.ID, chart.QueueID, chart.EntryDate) == null)
					{
						retVal = true;
					}
					break;
				}
			}

			return retVal;
		}
		/// <summary>
		/// The same match as IsInitialQueue, except that coding history must exist, so one chart
		/// can pass at most one of the two checks.
		/// </summary>
		private static bool IsCompleted(Session session, Chart chart, ChartCodeFlowList initialQueueCharts)
		{
			bool retVal = false;
			for (int i = 0; i < initialQueueCharts.Count; i++)
			{
				ChartCodeFlow initialFlow = (ChartCodeFlow)initialQueueCharts[i];
				if (initialFlow.ChartID == chart.ID)
				{
					if (initialFlow.GetChartCodeFlows().Count == 1 &&
						ChartCodeHistory.GetChartCodingHistory(session, chart.ID, chart.QueueID, chart.EntryDate) != null)
					{
						retVal = true;
					}
					break;
				}
			}

			return retVal;
		}
		#endregion

		#endregion 

		#region Public Methods & Properties

		/// <summary>
		/// Assigns the charts to the session user and sets hasUnassignedCharts when the returned
		/// XML lists at least one chart.
		/// </summary>
		internal static void AssignCharts(Session session, long[] chartIDs, MedicalRecordsPrivilegeType context, out bool hasUnassignedCharts)
		{
			string returnXml = AssignCharts(session, chartIDs, context, session.User.ID);
			hasUnassignedCharts = false;
			XmlDocument doc = new XmlDocument() { XmlResolver = null };
			Meldanix.SecureXmlDocument.SecureLoadXml(doc, returnXml);
			// The returned XML has the form <FailedUpdates><Chart>…</Chart></FailedUpdates>, so
			// any child of the root means that a chart's analysis belongs to another user.
			XmlNode root = doc.SelectSingleNode("/FailedUpdates");
			if (root != null && root.ChildNodes.Count > 0)
			{
				hasUnassignedCharts = true;
			}
		}

		/// <summary>
		/// Assigns the charts for the users giving administration and analysis functions over to the server.  
		/// </summary>
		public static string AssignCharts(Session session, long[] chartIDs, MedicalRecordsPrivilegeType context, long userID)
		{
			// QAType.Any is always passed, so this overload cannot target a specific QA type.
			return assignCharts(session, chartIDs, context, userID, Core.MedicalRecords.QAType.Any);
		}
		private static string assignCharts(Session session, long[] chartIDs, MedicalRecordsPrivilegeType context, long userID, QAType qaType)
		{
			// Only Analysis, Reanalysis and QA are accepted; coding assignment goes through
			// AssignChartsForCoding instead.
			if ((MedicalRecordsPrivilegeType.Analysis != context) &&
				(MedicalRecordsPrivilegeType.Reanalysis != context) &&
				(MedicalRecordsPrivilegeType.QA != context))
			{
				throw new MedicalRecordsInvalidOptionException("Invalid context. The only accepted values are Analysis, Reanalysis, and QA.");
			}

			ChartList charts = GetMRMSCharts(session, chartIDs);
			XmlDocument doc = new XmlDocument();
			XmlNode root = doc.CreateElement("FailedUpdates");
			doc.AppendChild(root);

			ChartAnalysisDataAccess aDA = new ChartAnalysisDataAccess(session);
			// The assignment is written first, and the analyses are then read back, so the XML
			// reflects the stored state rather than the request.
			aDA.AssignCharts(charts, context, userID, qaType);

			//Get the ChartAnalyses which indicate they were assigned to this user
			ChartAnalysisList analyses = aDA.GetAnalysisList(charts, context);
			ChartAnalysisList assignedAnalyses = new ChartAnalysisList();
			foreach (ChartAnalysis analysis in analyses)
			{
				if (context == MedicalRecordsPrivilegeType.Analysis)
				{
					// An analysis is reported when its analyst differs from userID, meaning the
					// assignment did not take; ContainsAnalysis keeps each failure from being
					// listed twice.
					if (analysis.AnalystID != userID && !assignedAnalyses.ContainsAnalysis(analysis))
					{
						assignedAnalyses.Add(analysis);
					}
				}
				else if ((context == MedicalRecordsPrivilegeType.Reanalysis) || (context == MedicalRecordsPrivilegeType.QA))
				{
					if (analysis.ReanalystID != userID && !assignedAnalyses.ContainsReanalysis(analysis))
					{
						assignedAnalyses.Add(analysis);
					}
				}
			}

			// For reanalysis, a chart is still counted as assigned when userID is among the
			// chart's assigned reanalyst IDs. This removes the chart from the failure list even if
			// this one analysis names someone else.
			if (context == MedicalRecordsPrivilegeType.Reanalysis)
			{
				ChartAnalysisList allReScores = new ChartAnalysisList();
				foreach (ChartAnalysis ca in assignedAnalyses)
				{
					if (!ChartAnalysis.GetAssignedReanalystIDs(session, ca.ChartID).Contains(userID))
					{
						allReScores.Add(ca);
					}
				}
				assignedAnalyses = allReScores;
			}

			foreach (ChartAnalysis analysis in assignedAnalyses)
			{
				XmlNode node = doc.CreateElement("Chart");
				root.AppendChild(node);

				//Node for chart ID
				XmlNode chartIDNode = doc.CreateElement("ChartID");
				chartIDNode.InnerText = Convert.ToString(analysis.ChartID);
				node.AppendChild(chartIDNode);

				//Node for chart name
				XmlNode chartNameNode = doc.CreateElement("ChartName");
				// The chart name is looked up in the list fetched above, so each failed ChartID is
				// expected to be present in it.
				chartNameNode.AppendChild(doc.CDataEscape(charts.Find(analysis.ChartID).Name));
				node.AppendChild(chartNameNode);

				//Node for awr name
				string userName = "NO USER";
				UserInfo user = null;
				if (context == MedicalRecordsPrivilegeType.Analysis)
				{
					user = UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(analysis.AnalystID);
				}
				else if ((context == MedicalRecordsPrivilegeType.Reanalysis) || (context == MedicalRecordsPrivilegeType.QA))
				{
					user = UserInfoList.GetCachedUserInfo(session.DataSourceName).Find(analysis.ReanalystID);
				}
				if (user != null)
				{
					userName = user.Name;
				}
				XmlNode assignedToNode = doc.CreateElement("AssignedTo");
				assignedToNode.AppendChild(doc.CDataEscape(userName));
				node.AppendChild(assignedToNode);
			}

			return doc.InnerXml;
		}

		/// <summary>
		/// Forwards with isRouteCodingChart false, so CodingAdministration calls made through this
		/// overload also write the route transaction log.
		/// </summary>
		internal static List<long> AssignChartsForCoding(
			Session session,
			string[] chartsnQueuesnUser,
			MedicalRecordsPrivilegeType privType,
			long userID,
			IQueue workflowCodingQueue)
		{
			return AssignChartsForCoding(session, chartsnQueuesnUser, privType, userID, workflowCodingQueue, false);
		}
		/// <summary>
		/// assign coding charts
		/// </summary>
		/// <param name="session">session</param>
		/// <param name="chartsnQueuesnUser">the charts n queues</param>
		/// <param name="privilegeType">MedicalRecordsPrivilegeType.ChartCoding or MedicalRecordsPrivilegeType.CodingAdministration</param>
		/// <param name="userID">the user ID, always the logged in user ID for chart coding.
		///                      for coding administration, could be another assignee</param>
		public static List<long> AssignChartsForCoding(
			Session session,
			string[] chartsnQueuesnUser,
			MedicalRecordsPrivilegeType privilegeType,
			long userID,
			IQueue workflowCodingQueue,
			bool isRouteCodingChart)
		{
			// Returns the IDs of charts whose Assign call did not return a positive count, and
			// keeps processing the remaining entries after a failure.
			List<long> failedAssignments = new List<long>();
			if ((MedicalRecordsPrivilegeType.ChartCoding != privilegeType) &&
				(MedicalRecordsPrivilegeType.CodingAdministration != privilegeType))
			{
				throw new MedicalRecordsInvalidOptionException("Invalid context. The only accepted values are ChartCoding and CodingAdministration.");
			}

			for (int i = 0; i < chartsnQueuesnUser.Length; i++)
			{
				// Each entry must contain at least one semicolon, because index 1 is read. Only
				// the first two fields are used: for example, "42;7;;" gives chart 42 and MRM
				// queue 7, an empty field gives 0, and non-numeric text makes Convert throw.
				string[] chartID_MRM_COMP_Queue_ID_Incomp = chartsnQueuesnUser[i].Split(';');
				if (chartID_MRM_COMP_Queue_ID_Incomp != null)
				{
					// assignment format - chartID;MRMQueueID;ComponentQueueID;incompleteCodeOnly;
					long chartID = (chartID_MRM_COMP_Queue_ID_Incomp[0] != null &&
						StringUtils.IsNotNullOrEmpty(chartID_MRM_COMP_Queue_ID_Incomp[0]))
						? Convert.ToInt64(chartID_MRM_COMP_Queue_ID_Incomp[0])
						: 0;
					long mrmqueueID = (chartID_MRM_COMP_Queue_ID_Incomp[1] != null &&
						StringUtils.IsNotNullOrEmpty(chartID_MRM_COMP_Queue_ID_Incomp[1]))
						? Convert.ToInt64(chartID_MRM_COMP_Queue_ID_Incomp[1])
						: 0;

					if (MedicalRecordsPrivilegeType.ChartCoding == privilegeType)
					{
						// Self-assignment passes 0 as the previous user, and the same 0 is
						// recorded as the previous coder in the change history.
						long previousUserIDDummy = 0;
						if (ChartCodeFlow.Assign(session, userID, CodingPriority.Normal, chartID, mrmqueueID, previousUserIDDummy, workflowCodingQueue) > 0)
						{
							ChartChangeHistory.Insert(session,
								ChartChangeHistoryType.CoderChange, chartID, previousUserIDDummy, userID);
							// The flow is fetched again after Assign so that the history row
							// reflects the new owner.
							ChartCodeFlow cCodeFlow = ChartCodeFlow.GetChartCodeFlowForUser(session, chartID, mrmqueueID, userID, workflowCodingQueue);
							ChartCodeHistory.Insert(session, cCodeFlow);
						}
						else
						{
							failedAssignments.Add(chartID);
						}
					}
					else if (MedicalRecordsPrivilegeType.CodingAdministration == privilegeType)
					{
						ChartCodeFlow cCodeFlowForUser = null;

						// A workflow queue selects the workflow-based flow; otherwise the flow is
						// found by MRM queue. Either lookup must return a flow, because its UserID
						// is read directly.
						if (workflowCodingQueue != null)
						{
							cCodeFlowForUser = ChartCodeFlow.GetWorkflowBasedChartCodeFlow(session, chartID, workflowCodingQueue.ID);
						}
						else
						{
							cCodeFlowForUser = ChartCodeFlow.GetChartCodeFlow(session, chartID, mrmqueueID);
						}

						// The current owner is captured before reassignment so that the change
						// history and the old coding history can refer to them.
						long previousUserID = cCodeFlowForUser.UserID;
						if (ChartCodeFlow.Assign(session, userID, CodingPriority.High,
							chartID, mrmqueueID, previousUserID, workflowCodingQueue) > 0)
						{
							ChartCodeHistory chc = null;

							if (workflowCodingQueue != null)
							{
								chc = ChartCodeHistory.GetChartCodingHistoryForWorkflowQueue(session, chartID, previousUserID,
									cCodeFlowForUser.EntryDate, new DateTime(1964, 1, 1), workflowCodingQueue.ID);
							}
							else
							{
								chc = ChartCodeHistory.GetChartCodingHistory(session, chartID, mrmqueueID,
									previousUserID, cCodeFlowForUser.EntryDate, new DateTime(1964, 1, 1));
							}

							if (chc != null)
							{
								// Completes the previous user's open coding history for this
								// flow's entry date, if one is found, before the new owner's
								// history is inserted.
								chc.Complete();
							}
							cCodeFlowForUser = ChartCodeFlow.GetChartCodeFlowForUser(session, chartID, mrmqueueID, userID, workflowCodingQueue);
							// Both branches record the coder change and a new coding history; only
							// the non-route path also saves a CodingChartRoute deficiency
							// transaction log first.
							if (isRouteCodingChart)
							{
								ChartChangeHistory.Insert(session, ChartChangeHistoryType.CoderChange, chartID, previousUserID, userID);
								//Insert a chart code history for the re-assignment
								ChartCodeHistory.Insert(session, cCodeFlowForUser);
							} //Need to create DTL for all the CA Chart Routes.
							else
							{
								//insert DTL for chart routes.
								new DeficiencyTransactionLog(session, chartID, DeficiencyTransactionLogAction.CodingChartRoute).Save();
								ChartChangeHistory.Insert(session, ChartChangeHistoryType.CoderChange, chartID, previousUserID, userID);
								//Insert a chart code history for the re-assignment
								ChartCodeHistory.Insert(session, cCodeFlowForUser);
							}
						}
						else
						{
							failedAssignments.Add(chartID);
						}
					}
				}
			}
			return failedAssignments;
		}

		#endregion Public Properties/Methods

		#region Virtual EForm
		/// <summary>
		/// Returns the chart's virtual electronic form document, bypassing document query security
		/// for the lookup only. It throws MedicalRecordsException when the stored ID is zero or
		/// less, or when no document is found.
		/// </summary>
		public Meldanix.Workflow.IWorkItem GetVirtualEForm()
		{
			Meldanix.Workflow.IWorkItem workItem = null;
			if (VirtualEFormDocumentID > 0)
			{
				using (Session.Security.OverrideDocumentQuerySecurityChecks())
				{
					workItem = Document.FromID(Session, VirtualEFormDocumentID);
				}
			}

			if (workItem == null)
				throw new MedicalRecordsException("Invalid virtual electronic form document ID: " + VirtualEFormDocumentID);

			return workItem;
		}
		/// <summary>
		/// Stores a new placeholder HTML document of the electronic chart type, tagged with this
		/// chart's ID keyword. It saves the new document ID on the chart and returns the document.
		/// </summary>
		private Meldanix.Workflow.IWorkItem CreateChartVirtualEForm()
		{
			StorageProvider provider = new StorageProvider(Session);

			DocumentStorageProperties documentProperties = new DocumentStorageProperties();

			long documentTypeID = MedicalRecordsDocumentType.ChartElectronicChart;
			DocumentType documentType = DocumentType.FromID(Session, documentTypeID);
			documentProperties.DocumentProperties.DocumentType = documentType;
			documentProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(Session).Find((long)global::Meldanix.FileTypes.VirtualElectronicForm);
			//The eChart is created only when it is needed and does render the same using auto-rendering
			documentProperties.StorageOptions |= StorageOptions.DoNotAutoRender;

			// Find the keyword that contains the ID of the associated chart.
			KeywordType chartKwType = KeywordType.FromID(Session.DataSourceName, MedicalRecordsKeywordType.ChartID);
			Keyword chartKw = KeywordType.CreateKeyword(Session, chartKwType);

			//We allow this so we can set up this keyword type using the new 14.0 architecture.
			//It's more efficient to have the keyword type be unreferenced becuase we'll never
			//use it, and it's not a valid use of contextual keywords.
			chartKw.SetValue<decimal>(ID);
			documentProperties.KeywordProperties.Keywords = new KeywordList();
			documentProperties.KeywordProperties.Keywords.Add(chartKw);

			// Create the EForm document
			Document virtualEForm = null;
			// The stored page is a fixed empty HTML body, and the using block disposes the page
			// data after storing.
			using (PageData pgData = PageData.CreatePageDataOnBytes(System.Text.Encoding.ASCII.GetBytes("<html></html>"), ExtensionString.htm))
			{
				// The store-privilege override is scoped to the store call only.
				using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.PrivStore))
				{
					virtualEForm = provider.StoreNewDocument(pgData, documentProperties);
				}
				// The property is set before UpdateVirtualEFormID receives this chart, so the
				// chart passed in already carries the new document ID.
				VirtualEFormDocumentID = virtualEForm.ID;
				ChartDataAccess da = new ChartDataAccess(Session);
				da.UpdateVirtualEFormID(this);
			}

			return virtualEForm;
		}
		#endregion

	}
}
