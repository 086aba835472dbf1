/*
 * Builds and runs SQL for chart work lists, per-user chart counts and per-tab document lists, then
 * returns typed lists or counts. Every query is assembled as text in a StringBuilder with column
 * names from the generated table classes, and filter values are formatted straight into the text.
 * The text is then handed to a fresh DataOperation, through SelectList for rows or SelectCount for
 * counts. Analysis lists also pass through the confidentiality filter before they are returned.
 * Document queries count deficiencies per item through an outer join, so they must group by every
 * other selected column.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using System.Text;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;

namespace Meldanix.Core.MedicalRecords.Data
{
	/// <summary>
	/// Class for retrieving chart data from the database.
	/// </summary>
	public partial class ChartDataAccess : DataAccessBase
	{		
		#region Chart Retrieval Methods

		/// <summary>
		/// Retrieves a list of charts from the database for the analysis filters given.
		/// </summary>
		/// <param name="accessType">The privilege value which must be matched.</param>
		/// <param name="userID">The user ID of the assigned user.</param>
		/// <param name="order">The optional Work Order to use when retriving the list of charts.</param>
		/// <param name="workRule">An optional Analysis Work Rule.</param>
		/// <param name="assigned">How the charts are assigned to the user.</param>
		/// <param name="deficiencyStatus"> Whether or not to filter by document deficiency status</param>
		/// <param name="workflowQueue">An instance of a workflow queue</param>
		/// <returns>A list of charts.</returns>
		public ChartList GetChartsForAnalysis(MedicalRecordsPrivilegeType accessType, long userID, WorkOrder order, AnalystWorkRule workRule, AssignedFilter assigned, DeficiencyStatus deficiencyStatus, IQueue workflowQueue)
		{
			// This is for retrieving charts in the Analysis stack.
			ChartList list = new ChartList();

			// Coding charts come from a separate query; only analysis and reanalysis are built
			// here, and any other privilege throws further down.
			if (MedicalRecordsPrivilegeType.ChartCoding == accessType)
			{
				// The coding list skips all the SQL below but still goes through the
				// confidentiality filter at the end.
				list = this.GetChartsForCodingAnalysis(userID, order, workRule, workflowQueue);
			}
			else
			{
				StringBuilder sqlCmdText = new StringBuilder();
                string chartExtensionColumns =
                    chtextensionprops.GetChartExtensionColumns("chtextension");

				// Extension, service and payor columns come in through left joins, so charts
				// without an extension row are still returned, with nulls in those columns.
				sqlCmdText.AppendFormat("SELECT DISTINCT chart.*, {0}, " +
					"medservice.{1}, medpayor.{2} " +
					"FROM dranerel.chart chart ",
					chartExtensionColumns,
					medservice.Columns.MEDSERVICEDESC,
					medpayor.Columns.MEDPAYORDESC);
				// The inner join keeps only charts that have a chartanalysis row, which the status
				// and assignment filters below depend on.
				sqlCmdText.AppendFormat("INNER JOIN dranerel.chartanalysis chartanalysis ON " +
					"chart.{0} = chartanalysis.{1} ",
					chart.Columns.CHTNUM,
					chartanalysis.Columns.CHTNUM);
				sqlCmdText.AppendFormat("LEFT JOIN dranerel.chtextension chtextension ON " +
                    "chart.{0} = chtextension.{1} ",
					chart.Columns.CHTNUM,
					chtextension.Columns.CHTNUM);
				sqlCmdText.Append("LEFT JOIN dranerel.medservice medservice ON ");
				sqlCmdText.AppendFormat("chtextension.{0} = medservice.{1} ",
                    chtextension.Columns.MEDSERVICENUM,
					medservice.Columns.MEDSERVICENUM);
				sqlCmdText.Append("LEFT JOIN dranerel.medpayor medpayor ON ");
				sqlCmdText.AppendFormat("chtextension.{0} = medpayor.{1} ",
                    chtextension.Columns.MEDPAYORNUM,
					medpayor.Columns.MEDPAYORNUM);

				// Both per-user access joins are outer joins restricted to this user in their ON
				// clause, so they add columns without dropping charts that have no matching row.
				sqlCmdText.Append("LEFT OUTER JOIN dranerel.chartaccess chartaccess ON ");
				sqlCmdText.AppendFormat("chart.{0} = chartaccess.{1} AND " +
					"chartaccess.{2} = {3} ",
					chart.Columns.CHTNUM,
					chartaccess.Columns.CHTNUM,
					chartaccess.Columns.USERNUM,
					userID);
				
				sqlCmdText.Append("LEFT OUTER JOIN dranerel.consltphysacc consltphyacc ON ");
				sqlCmdText.AppendFormat(
					"chart.{0} = consltphyacc.{1} AND consltphyacc.{2} = {3} ",
					chart.Columns.CHTNUM,
					consltphysacc.Columns.CHTNUM,
					consltphysacc.Columns.CONSULTPHYSNUM,
					userID);
				// The hold queue checked below follows the privilege: CompletionAnalysis for
				// analysis and Reanalysis for reanalysis.
				ChartHoldQueueType queueType = ChartHoldQueueType.CompletionAnalysis;
				if (accessType == MedicalRecordsPrivilegeType.ChartReanalysis)
				{
					queueType = ChartHoldQueueType.Reanalysis;
				}
				// The user, queue and status conditions sit in the ON clause rather than in WHERE.
				// Charts with no matching hold row keep nulls, which is what the IS NULL test
				// below selects on.
				sqlCmdText.Append("LEFT OUTER JOIN dranerel.mrusercharthold mrusercharthold ON ");
				sqlCmdText.AppendFormat("(mrusercharthold.{0} = chart.{1} AND " +
					"mrusercharthold.{2} <> {3} AND mrusercharthold.{4} = {5} AND mrusercharthold.{6} = {7}) ",
					mrusercharthold.Columns.CHTNUM,
					chart.Columns.CHTNUM,
					mrusercharthold.Columns.STATUS,
					2,
					mrusercharthold.Columns.USERNUM,
					userID,
					mrusercharthold.Columns.QUEUETYPE,
					(int)queueType);

                // Only charts whose control system is MRMS are listed.
                sqlCmdText.AppendFormat("WHERE chart.{0} = {1} ",
                    chart.Columns.MRCONTROLSYS,
                    Convert.ToInt64(MedicalControlSystem.MRMS));
				sqlCmdText.AppendFormat("AND (chart.{0} = chartanalysis.{1}) ",
					chart.Columns.CHTNUM,
					chartanalysis.Columns.CHTNUM);
				// Together with the outer join above, this drops every chart that this user holds
				// in the chosen queue, except holds whose status is 2.
				sqlCmdText.Append("AND mrusercharthold.chtnum IS NULL ");

				string assignedFieldName;
				// Each privilege adds its own status filter and picks the chartanalysis column
				// that holds the assigned user, which the assignment switch below compares.
				if (MedicalRecordsPrivilegeType.ChartAnalysis == accessType)
				{
					sqlCmdText.AppendFormat("AND (chartanalysis.{0} = {1}) ",
						chartanalysis.Columns.CHTSTATUS,
						12);

					assignedFieldName = (DatabaseColumn)chartanalysis.Columns.ANALYSTNUM;
				}
				//create reanalysis query
				else if (MedicalRecordsPrivilegeType.ChartReanalysis == accessType)
				{
					// Reanalysis accepts either of two status values, 32 or 33.
					sqlCmdText.AppendFormat("AND ( (chartanalysis.{0} = {1}) OR " +
						"(chartanalysis.{0} = {2}) ) ",
						chartanalysis.Columns.CHTSTATUS,
						32,
						33);

					assignedFieldName = (DatabaseColumn)chartanalysis.Columns.REANALYSTNUM;

					//Reanalysis DeficiencyStatus
					if (deficiencyStatus != DeficiencyStatus.NotSpecified)
					{
						// When a deficiency status is given, a chart qualifies if either a
						// document deficiency or a chart-level deficiency of that chart has that
						// status.
						sqlCmdText.Append("AND chart.chtnum IN ( ");
						sqlCmdText.AppendFormat("SELECT chtnum FROM dranerel.docdeficiency WHERE dfcystatus = {0} ", (int)deficiencyStatus);
						sqlCmdText.Append("UNION ");
						sqlCmdText.AppendFormat("SELECT chtnum FROM dranerel.chartdeficiency WHERE dfcystatus = {0} ", (int)deficiencyStatus);
						sqlCmdText.Append(")");
					}
				}
				else
				{
					// Any privilege other than analysis, reanalysis or coding ends here, before a
					// query runs.
					throw new MedicalRecordsInvalidOptionException("Selected privilege is invalid. Please use ChartAnalysis, ChartReanalysis, or ChartCoding.");
				}
                
				// An assigned column of 0 is treated as unassigned. For user 57 with
				// NotAssignedOrAssignedToUser the clause reads "AND ((chartanalysis.<col> = 57) OR
				// (chartanalysis.<col> = 0))". Values with no case add no assignment filter.
				switch (assigned)
				{
					case AssignedFilter.NotAssignedOrAssignedToUser:
						sqlCmdText.AppendFormat("AND ( (chartanalysis.{0} = {1}) OR " +
							"(chartanalysis.{0} = {2}) ) ",
							assignedFieldName,
							userID,
							0);
						break;
					case AssignedFilter.AssignedToUser:
						sqlCmdText.AppendFormat("AND (chartanalysis.{0} = {1}) ",
							assignedFieldName,
							userID);
						break;
					case AssignedFilter.NotAssigned:
						sqlCmdText.AppendFormat("AND (chartanalysis.{0} = {1}) ",
							assignedFieldName,
							0);
						break;

				}

				// A work rule always limits the list to its facility. Its type may add an admit
				// type or a department, and any other type keeps just the facility filter.
				if (workRule != null)
				{
					sqlCmdText.AppendFormat("AND (chart.{0} = {1}) ",
						chart.Columns.FACILITYNUM,
						workRule.FacilityID);
					switch (workRule.Type)
					{
						case WorkRuleType.FacilityAdmit:
							sqlCmdText.AppendFormat("AND (chart.{0} = {1}) ",
								chart.Columns.ADMITTYPENUM,
								workRule.AdmitTypeID);
							break;
						case WorkRuleType.FacilityDept:
							sqlCmdText.AppendFormat("AND (chart.{0} = {1}) ",
								chart.Columns.DPTNUM,
								workRule.DepartmentID);
							break;
						default:
							break;
					}

					// The rule's sort applies only when the caller asked for NoSort. The order
					// must be replaced here, before the ORDER BY is built below.
					if (WorkOrder.NoSort == order)
					{
						order = workRule.SortType;
					}
				}
				
				// A workflow queue further limits charts to the chart numbers returned by its
				// sub-select.
				if (workflowQueue != null)
				{
					sqlCmdText.AppendFormat(" AND chart.{0} in ({1}) ", chart.Columns.CHTNUM, WorkflowUtility.GetWorkflowChartsSubSelect(this._session, workflowQueue));
				}

				// The restriction helpers are called after every filter above and before the ORDER
				// BY, so whatever they append falls inside the WHERE clause.
				appendFacilityRestrictions(sqlCmdText, 
					"chart");
				appendUnitRestrictions(sqlCmdText, 
					"chart");
				appendVIPChartRestrictions(Database.Properties,
					sqlCmdText, 
					userID);

                // The ORDER BY has to be the last text appended, after all WHERE conditions.
                string orderBy = getOrderByClause(order, "chart",
                    "ccf");
				sqlCmdText.Append(orderBy);					

				DataOperation dataOperation = this.NewDataOperation();
				list = dataOperation.SelectList<ChartList>(sqlCmdText.ToString(), 0);
			}
            // Both branches are filtered for confidentiality against the session, so the list
            // returned can be shorter than what the query produced.
            MRMConfidentialityHelper.FilterCharts(_session, list);

			return list;
		}

        /// <summary>
        /// Ids of 0 or below are rejected here. The unassigned count reaches the same SQL builder
        /// with 0, so this method cannot be used to count unassigned charts.
        /// </summary>
        internal Int64 GetAnalysisChartCount(Int64 userId)
        {
            // first validate user id
            if (userId <= 0)
            {
                throw new InvalidOperationException("Invalid User ID");
            }

            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.retrieveAnalysisChartCountSql(userId));
        }

        /// <summary>
        /// Passing 0 as the user makes the shared analysis builder count unassigned charts.
        /// </summary>
        internal Int64 GetAnalysisUnassignedChartCount()
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.retrieveAnalysisChartCountSql(0));
        }

        /// <summary>
        /// Unlike the other counts, this takes no user and hands off to a helper that returns the
        /// count itself.
        /// </summary>
        internal Int64 GetReanalysisChartCount()
        {
            return this.retrieveReanalysisAssignedChartCount();
        }

        internal Int64 GetReanalysisUnassignedChartCount()
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.retrieveReanalysisUnassignedChartCountSql());
        }

        internal Int64 GetCompletionChartCount(Int64 userId)
        {

            // first validate user id
            if (userId <= 0)
            {
                throw new InvalidOperationException("Invalid User ID");
            }

            // The builder returns the count directly, so no DataOperation is opened here.
            return this.buildCompletionChartCountSql(userId);
        }

        /// <summary>
        /// The user id is checked, but the queue id is passed on unchecked.
        /// </summary>
        internal Int64 GetCodingChartCountUnity(Int64 userId, Int64 queueID)
        {
            if (userId <= 0)
            {
                throw new InvalidOperationException("Invalid User ID");
            }

            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildCodingChartCountSqlUnity(userId, queueID));
        }

        /// <summary>
        /// The workflow counts do not check the user id before building their SQL.
        /// </summary>
        internal Int64 GetWorkflowCodingChartCountUnity(Int64 userId, IQueue codingQueue)
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildWorkflowCodingChartCountSqlUnity(userId, codingQueue));
        }

        internal Int64 GetWorkflowCodingUnassignedChartCount(IQueue codingQueue)
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildWorkflowCodingUnassignedChartCountSql(codingQueue));
        }

        internal Int64 GetWorkflowAnalysisChartCount(Int64 userID, IQueue analysisQueue)
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildWorkflowAnalysisChartCountSQL(userID, analysisQueue));
        }

        internal Int64 GetWorkflowAnalysisUnassignedChartCount(IQueue analysisQueue)
        {
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildWorkflowAnalysisUnassignedChartCountSQL(analysisQueue));
        }

        internal Int64 GetQAChartCount(Int64 userId)
        {
            // first validate user id
            if (userId <= 0)
            {
                throw new InvalidOperationException("Invalid User ID");
            }

            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildQAChartCountSql(userId));
        }

        /// <summary>
        /// Runs the same builder as the per-user QA count, with 0 standing for unassigned.
        /// </summary>
        internal Int64 GetQAUnassignedChartCount()
        {            
            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectCount(this.buildQAChartCountSql(0));
        }
		
		#region UI

		/// <summary>
		/// Gets generic datalist containing a list of document information.
		/// </summary>
		/// <param name="chart">the chart to retrieve data for</param>
		/// <param name="tab">the tab (or pseudo tab) to retrieve data for</param>
		/// <param name="userID">the ID of the user</param>
		/// <returns></returns>
		public GenericDataObjectList GetDocumentsForTabGeneric(Chart chart, UITab tab, long userID)
		{
			// Returns one row per active item on the chart that belongs to the tab, along with how
			// many deficiencies on that item are assigned to this user.
			StringBuilder sb = new StringBuilder(512);

			sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
			sb.Append("item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt ");

			// The Other tab has no tab-to-type mapping, so tabxitemtype is left out of the FROM
			// list. For every other tab it is joined.
			if (tab.IsOtherTab)
			{
				sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item ");
			}
			else
			{
				sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.tabxitemtype tabitem, dranerel.itemdata item ");
			}

			// The explicit join binds only to the table listed just before it, so item must stay
			// last in the FROM list for this ON clause to see it. Items with no deficiency for the
			// user still appear, with a count of 0.
			sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);

			sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chart.ID);

			// For an ordinary tab, items are kept when their type is mapped to this tab id in
			// tabxitemtype.
			if (!tab.IsOtherTab && !tab.IsPatientDocsTab)
			{
				sb.Append("AND (chartitem.itemtypenum = tabitem.itemtypenum) ");
				sb.AppendFormat("AND (tabitem.tabnum = {0}) ", tab.ID);
			}
			else if (tab.IsOtherTab)
			{
				// For the Other tab, the document types come from the chart's UI preference. For
				// types 4 and 9 the text becomes "AND (chartitem.itemtypenum IN ( 4 , 9 ) ) ".
				DocumentTypeList otherTabDocs = 
					chart.UIPreference.GetOtherTabDocumentTypes(this._session);
				// An empty type list returns an empty list at once, so an empty IN list is never
				// sent.
				if (otherTabDocs.Count > 0)
				{
					sb.Append("AND (chartitem.itemtypenum IN ( ");
					for (int i = 0; i < otherTabDocs.Count; i++)
					{
						DocumentType dt = otherTabDocs[i];
						sb.AppendFormat("{0}", dt.ID);
						if (i < otherTabDocs.Count - 1)
						{
							sb.Append(" , ");
						}
					}
					sb.Append(" ) ) ");
				}
				else
				{
					// an empty list of docs
					return new GenericDataObjectList();
				}
			}
			else if (tab.IsPatientDocsTab)
			{
				// Patient document tabs are rejected, but only after the FROM clause for them has
				// been built.
				throw new MedicalRecordsInvalidOptionException("GetDocumentsForTabGeneric cannot be used to retrieve patient documents.");
			}

			// Only items whose status is 0 are listed, in every document query in this file.
			sb.AppendFormat("AND (item.status = {0}) ", 0);
			// Because of the COUNT, every non-aggregated selected column has to be listed in the
			// GROUP BY.
			sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus ");

			sb.Append("ORDER BY item.itemtypenum ASC");

			DataOperation dataOperation = this.NewDataOperation();
			GenericDataObjectList genericResult = 
				dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);
			return genericResult;
		}

		/// <summary>
		/// Fetches the documents of several tabs in a single query. A document whose type is mapped
		/// to more than one selected tab comes back once per tab, since tab number and sequence are
		/// grouped.
		/// </summary>
		public GenericDataObjectList GetDocumentsForTabGeneric(Int64 chartID, UITabList tabs, Int64 userID)
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("SELECT itemdata.{0}, itemdata.{1}, itemdata.{2}, " +
				"itemdata.{3}, itemdata.{4}, tabxitemtype.{5}, tabxitemtype.{6}, " +
				"chartxitemdata.{7}, COUNT( docdeficiency.{8} ) AS dfcyCnt ",
				itemdata.Columns.ITEMNUM,
				itemdata.Columns.ITEMNAME,
				itemdata.Columns.STATUS,
				itemdata.Columns.ITEMTYPENUM,
				itemdata.Columns.ITEMDATE,
				tabxitemtype.Columns.TABNUM,
				tabxitemtype.Columns.SEQNUM,
				chartxitemdata.Columns.ANALYSISSTATUS,
				docdeficiency.Columns.DFCYNUM);
			sb.Append("FROM dranerel.chartxitemdata chartxitemdata, dranerel.tabxitemtype tabxitemtype, dranerel.itemdata itemdata ");

			sb.AppendFormat("LEFT OUTER JOIN dranerel.docdeficiency docdeficiency ON " +
				"(docdeficiency.{0} = itemdata.{1}) AND (docdeficiency.{2} = {3}) ",
				docdeficiency.Columns.ITEMNUM,
				itemdata.Columns.ITEMNUM,
				docdeficiency.Columns.PHYSASSIGNEDNUM,
				userID);

			sb.AppendFormat("WHERE (chartxitemdata.{0} = itemdata.{1}) ",
				chartxitemdata.Columns.ITEMNUM,
				itemdata.Columns.ITEMNUM);
			sb.AppendFormat("AND (chartxitemdata.{0} = {1}) ",
				chartxitemdata.Columns.CHTNUM,
				chartID);
			sb.AppendFormat("AND (chartxitemdata.{0} = tabxitemtype.{1}) ",
				chartxitemdata.Columns.ITEMTYPENUM,
				tabxitemtype.Columns.ITEMTYPENUM);
			// Only generic tabs from the list make it into the IN clause.
			sb.AppendFormat("AND (tabxitemtype.{0} IN ( {1} )) ",
				tabxitemtype.Columns.TABNUM,
				getGenericTabIDsAsCSV(tabs));
			sb.AppendFormat("AND (itemdata.{0} = {1}) ",
				itemdata.Columns.STATUS,
				0);
			// chartxitemdata's sequence number is grouped although it is not selected. In a
			// grouped query, only grouped columns can be used by the ORDER BY that follows.
			sb.AppendFormat("GROUP BY itemdata.{0}, itemdata.{1}, itemdata.{2}, " +
				"itemdata.{3}, itemdata.{4}, tabxitemtype.{5}, tabxitemtype.{6}, " +
				"chartxitemdata.{7}, chartxitemdata.{8} ",
				itemdata.Columns.ITEMNUM,
				itemdata.Columns.ITEMNAME,
				itemdata.Columns.STATUS,
				itemdata.Columns.ITEMTYPENUM,
				itemdata.Columns.ITEMDATE,
				tabxitemtype.Columns.TABNUM,
				tabxitemtype.Columns.SEQNUM,
				chartxitemdata.Columns.ANALYSISSTATUS,
				chartxitemdata.Columns.SEQNUM);

			sb.Append
				(DocListOrderByHelper.GetMultiTabOrderBySeqnumClause
					("tabxitemtype", "itemdata", "chartxitemdata"));



			DataOperation dataOperation = this.NewDataOperation();
			return dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);
		}
		
		/// <summary>
		/// Keeps generic tabs only, in list order, and joins their ids with commas. Tabs 3 and 11
		/// that are generic, plus a tab 7 that is not, give "3,11".
		/// </summary>
		private static string getGenericTabIDsAsCSV(UITabList tabs)
		{
			return string.Join(",", tabs.Where(tab => tab.IsGenericTab()).Select(tab => tab.ID).ToArray());
		}
		
        
		/// <summary>
		/// Gets data for chart coding documents. Only those items that are mapped to
		/// tabs will be shown.
		/// </summary>
		/// <param name="chartID">the chart to retrieve data for</param>
		/// <param name="tabs">the tabs to retrieve documents for</param>
		/// <param name="userID">the ID of the user</param>
		/// <returns></returns>
		public GenericDataObjectList GetDocumentsForCodingTabGeneric(long chartID, 
			UITabList tabs, long userID)
        {
			// Unlike the tab queries above, this also reports the user's view status and last page
			// viewed for each item, taken from mruserxitemdata.
			StringBuilder sb = new StringBuilder(512);

			sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
			sb.Append("item.itemdate, tabitem.tabnum, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed ");
			sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.tabxitemtype tabitem, dranerel.itemdata item ");

			sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);

			// The user condition is in the ON clause, so items this user has never opened are
			// kept, with null view columns.
			sb.AppendFormat("LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID);
			sb.Append("AND (useritem.itemnum = item.itemnum) ");

			sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chartID);
			sb.Append("AND (chartitem.itemtypenum = tabitem.itemtypenum) ");
			sb.Append("AND (tabitem.tabnum IN ( ");
			// The first flag puts separators only between the ids that are written. For tabs 5, an
			// Other tab and 8, the text becomes "5 , 8".
			bool first = true;
			for (int i = 0; i < tabs.Count; i++)
			{
				UITab tab = tabs[i];
				// Other, patient-document and personal tabs are skipped; only tabs mapped through
				// tabxitemtype can match here.
				if (!tab.IsOtherTab && !tab.IsPatientDocsTab && !tab.IsPersonalTab)
				{
					if(first)
					{
						first= false;
					}
					else
					{
						sb.Append(" , ");
					}
					sb.AppendFormat("{0}", tab.ID);

				}
			}

			sb.Append(" ) ) ");
			sb.AppendFormat("AND (item.status = {0}) ", 0);
			// The sequence number and the user columns are grouped so the multi-tab ORDER BY
			// helper can sort on them.
			sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, tabitem.tabnum, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed ");

			sb.Append(DocListOrderByHelper.GetMultiTabOrderByClause("tabitem", "item", "chartitem"));

			DataOperation dataOperation = this.NewDataOperation();
			GenericDataObjectList genericResult =
				dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);

			return genericResult;
        }
        /// <summary>
        /// Gets data for a chart coding documents. Only those items that are mapped to
        /// tabs will be shown and not complete in coding. Non-complete is most commonly
        /// 0 - Unseen but can also be checking for 1 - inprogress, 3 - Reviewed
        /// </summary>
        /// <param name="userID">the ID of the user</param>
        /// <param name="chartID">the chart to retrieve data for</param>
        /// <param name="tabs">the tabs to retrieve documents for</param>
        /// <returns></returns>
        internal GenericDataObjectList GetNonCompleteCodingDocumentsForTabGeneric(long chartID,
            UITabList tabs, long userID)
        {
            StringBuilder sb = new StringBuilder(512);

            sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
            sb.Append("item.itemdate, tabitem.tabnum, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed ");
            sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.tabxitemtype tabitem, dranerel.itemdata item ");

            sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
            sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);
            
            sb.AppendFormat("LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID);
            sb.Append("AND (useritem.itemnum = item.itemnum)");
            
            sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
            sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chartID);
            sb.Append("AND (chartitem.itemtypenum = tabitem.itemtypenum) ");
            sb.Append("AND (tabitem.tabnum IN ( ");
            bool first = true;
            for (int i = 0; i < tabs.Count; i++)
            {
                UITab tab = tabs[i];
                if (!tab.IsOtherTab && !tab.IsPatientDocsTab && !tab.IsPersonalTab)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(" , ");
                    }
                    sb.AppendFormat("{0}", tab.ID);

                }
            }

            sb.Append(" ) ) ");
            sb.AppendFormat("AND (item.status = {0}) ", 0);
            // Keeps items whose view status for this user is not 0. Items with no mruserxitemdata
            // row have a null status and are kept by the IS NULL branch.
            sb.AppendFormat("AND ((useritem.viewstatus <> {0}) OR (useritem.viewstatus IS NULL))", 0);
            sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, tabitem.tabnum, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed ");

            sb.Append(DocListOrderByHelper.GetMultiTabOrderByClause("tabitem", "item", "chartitem"));

            DataOperation dataOperation = this.NewDataOperation();
            return dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);
        }
		
		/// <summary>
		/// Gets data for a chart coding documents. Only those items that are mapped to
		/// an "Other" tab and not complete in coding will be shown.  Non-complete is
		/// most commonly 0 - Unseen but can also be checking for 
		/// 1 - inprogress, 3 - Reviewed
		/// </summary>
		/// <param name="chart">the chart to retrieve data for</param>
		/// <param name="userID">the ID of the user</param>
		/// <returns></returns>
		internal GenericDataObjectList GetNonCompleteCodingDocumentsForOtherTabGeneric(Chart chart, long userID)
        {
			// The Other-tab type list is read first, and an empty list returns an empty result
			// without touching the database.
			DocumentTypeList dtList = 
				chart.UIPreference.GetOtherTabDocumentTypes(this._session);
			if (dtList.Count == 0)
			{
				return new GenericDataObjectList();
			}
			StringBuilder sb = new StringBuilder(512);

			sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
			sb.Append("item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed ");
			sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item ");

			sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);

			// The per-user view row is joined in the same way as in the multi-tab coding query, so
			// the view status filter below treats unopened items alike.
			sb.AppendFormat("LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID);
            sb.Append("AND (useritem.itemnum = item.itemnum)");

			sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chart.ID);
			sb.Append("AND (chartitem.itemtypenum IN ( ");

			// Writes a separator after every type id except the last, which makes a
			// comma-separated IN list.
			for (int i = 0; i < dtList.Count; i++)
			{
				DocumentType dt = dtList[i];
				sb.AppendFormat("{0}", dt.ID);
				if (i < dtList.Count - 1)
				{
					sb.Append(" , ");
				}
			}

			sb.Append(" ) ) ");
			sb.AppendFormat("AND (item.status = {0}) ", 0);
            // Same view status filter as the multi-tab query, here applied to items whose types
            // belong to the Other tab.
            sb.AppendFormat("AND ((useritem.viewstatus <> {0}) OR (useritem.viewstatus IS NULL))", 0);
			sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed ");

			sb.Append(DocListOrderByHelper.GetSingleTabOrderByClause("item", "chartitem"));

			DataOperation dataOperation = this.NewDataOperation();
			GenericDataObjectList genericResult =
				dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);

			return genericResult;
        }
		
		/// <summary>
		/// Gets data for chart coding documents. Only returns documents that are not complete in
		/// coding and are associated with the users personal tab. Non-complete typically means
		/// 0 - Unseen but can also be checking for 1 - inprogress, 3 - Reviewed
		/// </summary>
		/// <param name="chart"></param>
		/// <param name="userID"></param>
		/// <returns></returns>
		internal GenericDataObjectList GetNonCompleteCodingDocumentsForPersonalTabGeneric(Chart chart, long userID)
		{
			// The personal tab's document types are loaded for this user and the chart's UI
			// preference id, not from the chart's Other-tab settings.
			PersonalTab personalTab = new PersonalTab(_session, userID, chart.UIPreferenceID);
			DocumentTypeList dtList = personalTab.DocumentTypes;
			// No personal document types means an empty result, and no query is built.
			if (dtList.Count == 0)
			{
				return new GenericDataObjectList();
			}
			StringBuilder sb = new StringBuilder(512);
			
			sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
			sb.Append("item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt, useritem.viewstatus, useritem.lastpageviewed ");
			sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item ");
			
			sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);
			
			sb.AppendFormat("LEFT OUTER JOIN dranerel.mruserxitemdata useritem ON (useritem.usernum = {0})", userID);
			sb.Append("AND (useritem.itemnum = item.itemnum)");
			
			sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chart.ID);
			sb.Append("AND (chartitem.itemtypenum IN ( ");
			
			for (int i = 0; i < dtList.Count; i++)
			{
				DocumentType dt = dtList[i];
				sb.AppendFormat("{0}", dt.ID);
				if (i < dtList.Count - 1)
				{
					sb.Append(" , ");
				}
			}
			
			sb.Append(" ) ) ");
			sb.AppendFormat("AND (item.status = {0}) ", 0);
			// Only items whose view status is something other than 0, or that this user has no
			// view row for, are returned.
			sb.AppendFormat("AND ((useritem.viewstatus <> {0}) OR (useritem.viewstatus IS NULL))", 0);
			sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum, useritem.viewstatus, useritem.lastpageviewed ");
			
			sb.Append(DocListOrderByHelper.GetSingleTabOrderByClause("item", "chartitem"));
			
			DataOperation dataOperation = this.NewDataOperation();
			GenericDataObjectList genericResult =
				dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);
			
			return genericResult;
		}

		/// <summary>
		/// Gets generic datalist containing a list of document information for documents
		/// assigned to an "Other" tab.
		/// </summary>
		/// <param name="chart">the chart to retrieve data for</param>
		/// <param name="userID">the ID of the user</param>
		/// <returns></returns>
		public GenericDataObjectList GetDocumentsForOtherTabGeneric(Chart chart, long userID)
		{
			// Uses the same Other-tab type list as the coding variant, but without the per-user
			// view columns or the view status filter.
			DocumentTypeList dtList = 
				chart.UIPreference.GetOtherTabDocumentTypes(this._session);
			// Returns an empty list when the Other tab has no document types, so no query runs
			// with an empty IN list.
			if (dtList.Count == 0)
			{
				return new GenericDataObjectList();
			}
			StringBuilder sb = new StringBuilder(512);

			sb.Append("SELECT item.itemnum, item.itemname, item.status, item.itemtypenum, ");
			sb.Append("item.itemdate, chartitem.analysisstatus, COUNT(docdef.dfcynum) AS dfcyCnt ");

			sb.Append("FROM dranerel.chartxitemdata chartitem, dranerel.itemdata item ");
			
			sb.Append("LEFT OUTER JOIN dranerel.docdeficiency docdef ON (docdef.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (docdef.physassignednum = {0}) ", userID);

			sb.Append("WHERE (chartitem.itemnum = item.itemnum) ");
			sb.AppendFormat("AND (chartitem.chtnum = {0}) ", chart.ID);
			sb.Append("AND (chartitem.itemtypenum IN ( ");

			for (int i = 0; i < dtList.Count; i++)
			{
				DocumentType dt = dtList[i];
				sb.AppendFormat("{0}", dt.ID);
				if (i < dtList.Count - 1)
				{
					sb.Append(" , ");
				}
			}

			sb.Append(" ) ) ");
			sb.AppendFormat("AND (item.status = {0}) ", 0);
			// Unlike the single-tab overload's Other branch, this grouping includes the item's
			// chart sequence number, which the single-tab ORDER BY helper can then use.
			sb.Append("GROUP BY item.itemnum, item.itemname, item.status, item.itemtypenum, item.itemdate, chartitem.analysisstatus, chartitem.seqnum ");

			sb.Append(DocListOrderByHelper.GetSingleTabOrderByClause("item", "chartitem"));

			DataOperation dataOperation = this.NewDataOperation();
			return dataOperation.SelectList<GenericDataObjectList>(sb.ToString(), 0);
		}
		#endregion

		#endregion //Chart Retrieval Methods
    }
}
