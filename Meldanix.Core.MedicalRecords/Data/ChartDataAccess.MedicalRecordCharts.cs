/*
 * Loads lists of charts for the medical records module, either by assembling SQL text or by
 * running prepared queries held by the partial class, and returns them as ChartList objects. Many
 * queries join the chart table with its extension, service and payor tables, then narrow the rows
 * with the shared helpers appendFacilityRestrictions, appendUnitRestrictions and
 * appendVIPChartRestrictions. Some results are filtered again after the query by
 * filterForMRMSControlSystem or MRMConfidentialityHelper. The logged-in user's ID from _session
 * decides which chart access rows, consulting physician rows and chart holds count. The
 * GetChartsForMR overloads choose between security-aware and security-ignoring queries and between
 * plain and extended properties, and the queue methods list or count charts from a workflow
 * sub-select.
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
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.MedicalRecords;

namespace Meldanix.Core.MedicalRecords.Data
{
	
	public partial class ChartDataAccess
		: DataAccessBase
	{
		/// <summary>
		/// Gets Charts for a specified medical record.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <returns></returns>
		public ChartList GetFacilityRestrictedChartsForMR(long medicalRecordID)
		{
			ChartList chartList = new ChartList();

			System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
            
			// First get all charts that match the mrnum
			sql.Append("SELECT DISTINCT cht.*, cht.mrnum sortcolumn FROM dranerel.chart cht WHERE ");
			// medicalRecordID is a long, so it is formatted straight into the SQL text rather than
			// bound as a parameter.
			sql.AppendFormat("cht.{0} = {1} ", chart.Columns.MRNUM, medicalRecordID);
			// The facility conditions are appended before the UNION, so they narrow only this
			// first branch; charts reached through the access-grant branch below are not
			// facility-restricted.
			appendFacilityRestrictions(sql, "cht");

			// UNION removes duplicate rows, so a chart matched by both branches comes back once.
			sql.Append("UNION ( ");

			// next get all charts that match the mrnum and for which there are unexpired chart access records
			sql.Append("SELECT DISTINCT cht.*,cht.mrnum sortcolumn FROM dranerel.chart cht ");
			sql.Append("INNER JOIN dranerel.chartaccess chtaccess ON ");
			sql.AppendFormat("cht.{0} = chtaccess.{1} ", chart.Columns.CHTNUM, chartaccess.Columns.CHTNUM);
			sql.AppendFormat("WHERE cht.{0} = {1} ", chart.Columns.MRNUM, medicalRecordID);
			// Only access grants that belong to the logged-in user count.
			sql.AppendFormat("AND chtaccess.{0} = {1} ", chartaccess.Columns.USERNUM, _session.User.ID);
			// GetSQLValue renders the current time as a literal for the database described by
			// Database.Properties. Because the comparison is >=, a grant that expires exactly now
			// still passes.
			string sqlNowDateTime = Meldanix.Data.DBUtils.GetSQLValue(Database.Properties, DateTime.Now);
			sql.AppendFormat("AND chtaccess.{0} >= {1} ", chartaccess.Columns.ACCESSEXPIREDATE, sqlNowDateTime);
			sql.Append(" ) ");

			sql.Append("order by sortcolumn asc");
			// The rows from SelectList go through filterForMRMSControlSystem, so callers receive
			// only the charts that filter keeps.
			return filterForMRMSControlSystem(NewDataOperation().SelectList<ChartList>(sql.ToString(), 0));
		}
        
		/// <summary>
		/// Gets Charts for a specified medical record.
		/// This method gets the extra properties (patient disposition, 
		/// total charges, and financial class) as opposed to the other called method
		/// which does not.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <returns></returns>
		public ChartList GetFacilityRestrictedChartsForMRExtended(long medicalRecordID)
		{
			// Builds the same two-branch union as GetFacilityRestrictedChartsForMR, but each
			// branch also selects the service description and four extension columns.
			System.Text.StringBuilder sql = new System.Text.StringBuilder(512);
            
			sql.Append("SELECT DISTINCT cht.*, cht.mrnum sortcolumn, ");
			sql.AppendFormat("medserv.{0}, ", medservice.Columns.MEDSERVICEDESC);
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.CHTDISPOSITION); // Patient Disposition
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.TOTALCHARGES); // Total Charges
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.FINANCIALCLASS); // Financial Class
            sql.AppendFormat("chtext.{0} ", chtextension.Columns.ADMITSRC); // Admit Source
            sql.Append("FROM dranerel.chart cht ");
			// LEFT OUTER JOINs keep charts that have no extension or service row; the extra
			// columns of those charts come back null.
			sql.Append("LEFT OUTER JOIN dranerel.chtextension chtext ON ");
			sql.AppendFormat("cht.{0} = chtext.{1} ", chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
			sql.Append("LEFT OUTER JOIN dranerel.medservice medserv ON ");
			sql.AppendFormat("chtext.{0} = medserv.{1} ", chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);
			sql.Append("LEFT OUTER JOIN dranerel.medpayor medpay ON ");
			sql.AppendFormat("chtext.{0} = medpay.{1} ", chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
			sql.AppendFormat("WHERE cht.{0} = {1} ", chart.Columns.MRNUM, medicalRecordID);
			appendFacilityRestrictions(sql, "cht");



			// UNION pairs columns by position, so this branch must select the same columns in the
			// same order as the first one. A column added to one branch has to be added to the
			// other.
			sql.Append("UNION ( ");
            
			sql.Append("SELECT DISTINCT cht.*, cht.mrnum sortcolumn, ");
			sql.AppendFormat("medserv.{0}, ", medservice.Columns.MEDSERVICEDESC);
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.CHTDISPOSITION); // Patient Disposition
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.TOTALCHARGES); // Total Charges
            sql.AppendFormat("chtext.{0}, ", chtextension.Columns.FINANCIALCLASS); // Financial Class
            sql.AppendFormat("chtext.{0} ", chtextension.Columns.ADMITSRC); // Admit Source
            sql.Append("FROM dranerel.chart cht ");
			sql.Append("LEFT OUTER JOIN dranerel.chtextension chtext ON ");
			sql.AppendFormat("cht.{0} = chtext.{1} ", chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
			sql.Append("LEFT OUTER JOIN dranerel.medservice medserv ON ");
			sql.AppendFormat("chtext.{0} = medserv.{1} ", chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);
			sql.Append("LEFT OUTER JOIN dranerel.medpayor medpay ON ");
			sql.AppendFormat("chtext.{0} = medpay.{1} ", chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
			// The INNER JOIN together with the user and expiry conditions keeps only charts the
			// current user holds an unexpired grant for.
			sql.Append("INNER JOIN dranerel.chartaccess chtaccess ON ");
			sql.AppendFormat("cht.{0} = chtaccess.{1} ", chart.Columns.CHTNUM, chartaccess.Columns.CHTNUM);
			sql.AppendFormat("WHERE cht.{0} = {1} ", chart.Columns.MRNUM, medicalRecordID);
			sql.AppendFormat("AND chtaccess.{0} = {1} ", chartaccess.Columns.USERNUM, _session.User.ID);
			string sqlNowDateTime = Meldanix.Data.DBUtils.GetSQLValue(Database.Properties, DateTime.Now);
			sql.AppendFormat("AND chtaccess.{0} >= {1} ", chartaccess.Columns.ACCESSEXPIREDATE, sqlNowDateTime);
			sql.Append(" ) ");

			sql.Append("order by sortcolumn asc");
			// The combined result is passed through the same MRMS control system filter as the
			// non-extended variant.
			return filterForMRMSControlSystem(NewDataOperation().SelectList<ChartList>(sql.ToString(), 0));
		}

		/// <summary>
		/// Gets Charts for a specified medical record.
		/// </summary>
		/// <param name="mrn">The medical record number.</param>
		/// <returns></returns>
		public ChartList GetChartsForMR(string mrn)
		{
			// The values are positional: the MRN string first, then the MRMS control system value
			// cast to int. They must stay in the order the prepared query expects.
			return _getChartsByMedicalRecordsQuery.ExecuteListAs<ChartList>(NewDataOperation(), new object[] { mrn, (int)MedicalControlSystem.MRMS });
		}

		
		/// <summary>
		/// Gets Charts for a specified medical record.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <returns></returns>
		public ChartList GetChartsForMR(long medicalRecordID)
		{
			// This overload always takes the security-aware path.
			return GetChartsForMR(medicalRecordID, false);
		}

		/// <summary>
		/// Gets Charts for a specified medical record.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <param name="ignoreSecurity">True if security checks should be ignored, false otherwise.</param>
		/// <returns></returns>
		public ChartList GetChartsForMR(long medicalRecordID, bool ignoreSecurity)
		{
			ChartList chartList = null;

			// The security-ignoring query takes only the record ID. The other query also receives
			// the MRMS control system value as its second parameter.
			if(ignoreSecurity)
			{
				chartList = _getChartsByMRNIgnoreSecurityQuery.ExecuteListAs<ChartList>(NewDataOperation(), new object[] {medicalRecordID});
			}
			else
			{
				chartList = _getChartsByMRNQuery.ExecuteListAs<ChartList>(NewDataOperation(), new object[] {medicalRecordID, (int)MedicalControlSystem.MRMS});
			}
			
			return chartList;	
		}

		/// <summary>
		/// Gets Charts for a specified workflow item number.
		/// </summary>
		/// <param name="wfitemnum">The workflow item number to use.</param>
		/// <returns></returns>
		public ChartList GetChartsByWFItemnum(long wfitemnum)
		{
			// Runs a prepared query with the workflow item number as its only parameter.
			return _getChartsByWFItemnum.ExecuteListAs<ChartList>(NewDataOperation(), new object[] {wfitemnum});
		}

		/// <summary>
		/// Gets Charts for a specified medical record number and ignores the facility
		/// restriction on a MR-MS users group.
		/// </summary>
		/// <param name="mrnNumbers">The medical record numbers.</param>
		/// <returns></returns>
		public ChartList GetChartsByMRNNoSecurity(IEnumerable<long> mrnNumbers)
		{
			// For a SQL IN clause, 
			//  any value in the list will be defined in the query string.
			//  We need to split up the long number list into small slices to avoid failing 
			//  when there are >1000 mrn numbers in the list.
			IEnumerable<InClauseList> mrnSlices = mrnNumbers.Slice().AsInClauseList();

			// Results from every slice are gathered into this single list.
			var chartList = new ChartList();
			// Each slice runs as its own query, so three slices mean three round trips to the
			// database.
			foreach(var slicedMRNList in mrnSlices)
			{
				// Rows are read as raw chart records, and each one is wrapped in a Chart bound to
				// the current session before it is added.
				_getChartsByMrNumIgnoreMRControlSysQuery.ExecuteList<chart>(NewDataOperation(), new object[] {slicedMRNList})
					.Action(chart => chartList.Add(new Chart(chart, _session)));
			}
			return chartList;
		}

		/// <summary>
		/// Gets Charts for a specified medical record.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <param name="extendedProps">True if extended chart properties are required, false otherwise.</param>
		/// <param name="ignoreSecurity">True if security checks should be ignored, false otherwise.</param>
		/// <returns></returns>
		public ChartList GetChartsForMR(long medicalRecordID, bool extendedProps, bool ignoreSecurity)
		{
			ChartList chartList =  new ChartList();

			// With extendedProps set, getChartsForMRExtended handles the ignoreSecurity choice
			// itself; otherwise the two-argument overload does.
			if(extendedProps)
			{
				chartList = getChartsForMRExtended(medicalRecordID, ignoreSecurity);
			} 
			else
			{
				chartList = this.GetChartsForMR(medicalRecordID, ignoreSecurity);
			}

			return chartList;
		}
		
		/// <summary>
		/// This is a convenience method for getting charts with extended properties.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <param name="ignoreSecurity">True if security checks should be ignored, false otherwise.</param>
		/// <returns></returns>
		private ChartList getChartsForMRExtended(long medicalRecordID, bool ignoreSecurity)
		{
			ChartList chartList = null;
			// When ignoreSecurity is set, the query without the MRMS parameter runs here.
			// Otherwise the call goes to the public GetChartsForMRExtended.
			if(ignoreSecurity)
			{
				chartList = new ChartList();
				
				var results = _getChartFromMRNWithExtendedPropertiesIgnoreSecurityQuery.ExecuteList(NewDataOperation(), new object[] {medicalRecordID});
				// As<chart, Chart> builds a Chart for each row and passes the row aggregate to the
				// lambda, so the joined extension, service and payor objects can be copied onto
				// the item.
				chartList.AddRange(results.As<chart, Chart>((aggregate, item) => 
				{
					chtextension ext = aggregate.GetDataObject<chtextension>();
					item.PatientDisposition = ext.chtdisposition;
					item.TotalCharges = ext.totalcharges;
					item.FinancialClass = ext.financialclass;
					item.AdmitSource = ext.admitsrc;
					item.ServiceDescription = aggregate.GetDataObject<medservice>().medservicedesc;
                    item.PayorDescription = aggregate.GetDataObject<medpayor>().medpayordesc;
					item.ReferringPhysicianID = ext.referphysnum;
					item.PrimaryCarePhysicianID = ext.primcarephysnum;

					// The session is attached only when one exists, leaving SessionObject
					// untouched otherwise.
					if(_session != null)
					{
						item.SessionObject = _session;
					}
                }));
			}
			else
			{
				// The security-aware extended query lives in the public method, which adds the
				// MRMS control system parameter.
				chartList = GetChartsForMRExtended(medicalRecordID);
			}

			return chartList;
		}

		/// <summary>
		/// This is a convenience method for getting charts with extended properties.
		/// </summary>
		/// <param name="medicalRecordID">The medical record number.</param>
		/// <returns></returns>
		public ChartList GetChartsForMRExtended(long medicalRecordID)
		{
			var chartList = new ChartList();
			
			// The query receives the record ID followed by the MRMS control system value.
			var results = _getChartFromMRNWithExtendedPropertiesQuery.ExecuteList(NewDataOperation(), new object[] {medicalRecordID, (int)MedicalControlSystem.MRMS});
			// This mapping matches the one in getChartsForMRExtended. A property added in one
			// place needs adding in the other, so both paths fill charts alike.
			chartList.AddRange(results.As<chart, Chart>((aggregate, item) => 
			{
				chtextension ext = aggregate.GetDataObject<chtextension>();
				item.PatientDisposition = ext.chtdisposition;
				item.TotalCharges = ext.totalcharges;
				item.FinancialClass = ext.financialclass;
				item.AdmitSource = ext.admitsrc;
				item.ServiceDescription = aggregate.GetDataObject<medservice>().medservicedesc;
				item.PayorDescription = aggregate.GetDataObject<medpayor>().medpayordesc;
				item.ReferringPhysicianID = ext.referphysnum;
				item.PrimaryCarePhysicianID = ext.primcarephysnum;

				if(_session != null)
				{
					item.SessionObject = _session;
				}
            }));

			return chartList;
		}


		/// <summary>
		/// Lists MRMS charts in QA status where userID is the reanalyst. It can also be limited to
		/// one analyst, and to the status that matches qaType.
		/// </summary>
		public ChartList GetChartsForQA(QAType qaType, long userID, long userToReviewID)
		{
			ChartList chartList = new ChartList();

			System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
			// Comma-separated tables are joined through the chtnum condition added two lines
			// below.
			sql.Append("SELECT DISTINCT chart.* FROM dranerel.chart chart, dranerel.chartanalysis analysis ");
			sql.AppendFormat("WHERE (chart.{0} = {1}) ", chart.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
			sql.AppendFormat(" AND (chart.{0} = analysis.{1}) ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM);
			sql.AppendFormat(" AND ( (analysis.{0} = {1}) ) ", chartanalysis.Columns.REANALYSTNUM, userID);
			
			// A userToReviewID of 0 or less adds no analyst filter, so charts from any analyst are
			// returned.
			if(userToReviewID > 0) // If user wants to review someone else reviewed charts
			{
				sql.AppendFormat("AND ( (analysis.{0} = {1}) ) ", chartanalysis.Columns.ANALYSTNUM, userToReviewID);
			}

			if(QAType.Analysis == qaType)
			{
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_QA_ANALYSIS);
			}
			else if(QAType.Reanalysis == qaType)
			{
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_QA_REANALYSIS);
			}
			else if(QAType.Coding == qaType)
			{
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_QA_CODING);
			}
			else
			{
				// Any qaType other than Analysis, Reanalysis or Coding matches all three QA
				// statuses.
				sql.AppendFormat("AND ( (analysis.{0} = {1}) OR (analysis.{0} = {2}) OR (analysis.{0} = {3}) ) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_QA_ANALYSIS, (int)ChartStatus.CHART_QA_REANALYSIS, (int)ChartStatus.CHART_QA_CODING);
			}

			// Restrict the query by facility and unit.
			appendFacilityRestrictions(sql, "chart");
			// Facility and unit conditions are appended after the status filter, so they add to
			// the WHERE clause built above.
			appendUnitRestrictions(sql, "chart");

			// Unlike the other SelectList calls here, no row count is passed.
			chartList = NewDataOperation().SelectList<ChartList>(sql.ToString());

			return chartList;
		}

		/// <summary>
		/// Lists MRMS charts with at least one item in loose-not-filed status, choosing the status
		/// and analyst column by privilege. Only ChartAnalysis, ChartReanalysis and ChartCoding are
		/// accepted.
		/// </summary>
		public ChartList GetChartsWithLooseSheets(MedicalRecordsPrivilegeType accessType, long userID)
		{
			ChartList chartList = new ChartList();

			System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
			sql.Append("SELECT DISTINCT chart.* FROM dranerel.chart chart, ");
			sql.Append("dranerel.chartanalysis analysis, dranerel.chartxitemdata chtitem ");
			sql.AppendFormat(" WHERE (chart.{0} = {1}) ", chart.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS));
			sql.AppendFormat(" AND (chart.{0} = analysis.{1}) AND (chart.{0} = chtitem.{2}) ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM, chartxitemdata.Columns.CHTNUM);
			sql.AppendFormat("AND (chtitem.{0} = {1}) ", chartxitemdata.Columns.ANALYSISSTATUS, (int)ItemAnalStatus.ITEM_ANAL_LOOSE_NOT_FILED);

			if(MedicalRecordsPrivilegeType.ChartAnalysis == accessType)
			{
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_ANALYZED);
				sql.AppendFormat("AND (analysis.{0} = {1})", chartanalysis.Columns.ANALYSTNUM, userID);
			}
			else if(MedicalRecordsPrivilegeType.ChartReanalysis == accessType)
			{
				// Reanalysis accepts two statuses and matches the user on the reanalyst column
				// instead of the analyst column.
				sql.AppendFormat("AND ( (analysis.{0} = {1}) OR (analysis.{0} = {2}) ) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_REANALYZED, (int)ChartStatus.CHART_REANALYSIS_INCOMPLETE);
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.REANALYSTNUM, userID);
			}
			else if(MedicalRecordsPrivilegeType.ChartCoding == accessType)
			{
				sql.AppendFormat("AND (analysis.{0} = {1}) ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_CLOSED);
				sql.AppendFormat("AND (analysis.{0} = {1})", chartanalysis.Columns.ANALYSTNUM, userID);
			}
			else
			{
				// The exception is thrown before any restrictions are appended, so no query runs
				// for an unsupported privilege.
				throw new MedicalRecordsInvalidOptionException("Selected privilege is invalid. Please use ChartAnalysis, ChartReanalysis, or ChartCoding.");
			}

			// Restrict the query by facility and unit.
			appendFacilityRestrictions(sql, "chart");
			appendUnitRestrictions(sql, "chart");

			// Charts are ordered oldest discharge first, so the row limit below keeps the earliest
			// discharges.
			sql.AppendFormat("ORDER BY chart.{0} ASC ", chart.Columns.DISCHARGEDATE);

			// Passed to SelectList as the row limit, so at most 100 charts are returned.
			int rowLimit = 100;

			chartList = NewDataOperation().SelectList<ChartList>(sql.ToString(), rowLimit);

			return chartList;
		}

		/// <summary>
		/// Lists the charts in a workflow queue that the current user has no matching hold row for.
		/// The queue must be an IMRMQueue with a Chart or SmartFormsChart work item type.
		/// </summary>
		internal ChartList GetChartsForWorkflowQueue(Meldanix.Workflow.IQueue workflowQueue)
		{
			IMRMQueue mrmQueue = workflowQueue as IMRMQueue;
			if (mrmQueue == null
				|| (workflowQueue.WorkItemType != WorkItemType.Chart && workflowQueue.WorkItemType != WorkItemType.SmartFormsChart)
			)
			{
				throw new InvalidOperationException(String.Format("Queue {0} is not a MRM Queue", workflowQueue));
			}

			// The sub-select yields the chart numbers that belong to the queue. It is inlined into
			// the IN clause of the WHERE below.
			string selectChartsFromWorkflow = WorkflowUtility.GetWorkflowChartsSubSelect(_session, workflowQueue);

			System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
			// The extension columns come from chtextensionprops for the alias chtextension, which
			// matches the alias used in the join below.
			sql.AppendFormat("select chart.*, {0}, medpayor.medpayordesc, medservice.medservicedesc from dranerel.chart chart ", chtextensionprops.GetChartExtensionColumns("chtextension"));
			sql.AppendFormat("left outer join dranerel.chtextension chtextension on chart.{0} = chtextension.{1} ", chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);
			// The INNER JOIN drops charts whose admit type has no matching admittype row.
			sql.AppendFormat("inner join dranerel.admittype admittype on chart.{0} = admittype.{1} ", chart.Columns.ADMITTYPENUM, admittype.Columns.ADMITTYPENUM);
			sql.AppendFormat("left outer join dranerel.medpayor medpayor on chtextension.{0} = medpayor.{1} ", chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
			sql.AppendFormat("left outer join dranerel.medservice medservice on chtextension.{0} = medservice.{1} ", chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);

			// Left-joins the current user's hold rows for this queue. The "mrusercharthold.chtnum
			// is null" condition below then keeps only charts without such a row.
			sql.Append(buildUserChartHoldLeftOuterJoin(_session.User.ID, workflowQueue.ID, ChartHoldQueueType.Chart));

			sql.AppendFormat("where chart.{0} = {1} and chart.{2} in ({3}) ", chart.Columns.MRCONTROLSYS, Convert.ToInt64(MedicalControlSystem.MRMS), chart.Columns.CHTNUM, selectChartsFromWorkflow);
			sql.Append("and mrusercharthold.chtnum is null ");

			var filteredCharts = NewDataOperation().SelectList<ChartList>(sql.ToString());

			// The confidentiality helper receives the queried list, and that same list is returned
			// afterwards.
			MRMConfidentialityHelper.FilterCharts(_session, filteredCharts);

			return filteredCharts;
		}

		/// <summary>
		/// Counts the charts in a queue that are not held for the session's user. The state
		/// argument is expected to be a Session; a missing session or queue, or ShowQueueCounts
		/// being off, gives 0 without running a query.
		/// </summary>
		internal long GetQueueChartCount(Meldanix.Workflow.IQueue queue, object state)
		{
			Session session = state as Session;
			if (session == null || queue == null)
			{
				return 0;
			}

			if (!Meldanix.Core.Healthcare.MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).ShowQueueCounts)
			{
				return 0;
			}

			// The queue is looked up again by data source and ID through the IMRMQueueProvider,
			// and the sub-select is built from that lookup.
			IMRMQueue mrmQueue = ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IMRMQueueProvider>().GetMRMQueue(session.DataSourceName, queue.ID);
		
			var selectChartsFromWorkflow = WorkflowUtility.GetWorkflowChartsSubSelect(session, mrmQueue);

			System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
			// Legacy chart queues join hold rows on records.ki78_dispVALUE and SmartForms queues
			// on records.chtnum. A Chart queue that is not an ILegacyQueue falls to the exception
			// below.
			if (queue.WorkItemType == WorkItemType.Chart && queue is Meldanix.Workflow.ILegacyQueue)
			{
				sql.AppendFormat("select count(*) from ( {0} ) records ", selectChartsFromWorkflow);
				// Only hold rows whose status differs from ChartOnHold exclude a record, so a
				// chart whose hold row has status ChartOnHold is still counted.
				sql.AppendFormat("left outer join dranerel.mrusercharthold ch on (ch.chtnum = records.ki78_dispVALUE and ch.status <> {0} and ch.usernum = {1} and ch.queuetype = {2}) ", (int)ChartHoldStatus.ChartOnHold, session.User.ID, (int)ChartHoldQueueType.Chart );
				sql.Append(" where ch.chtnum is null ");
			}
			else if (queue.WorkItemType == WorkItemType.SmartFormsChart)
			{
				sql.AppendFormat("select count(*) from ( {0} ) records ", selectChartsFromWorkflow);
				sql.AppendFormat("left outer join dranerel.mrusercharthold ch on (ch.chtnum = records.chtnum and ch.status <> {0} and ch.usernum = {1} and ch.queuetype = {2}) ", (int)ChartHoldStatus.ChartOnHold, session.User.ID, (int)ChartHoldQueueType.Chart);
				sql.Append(" where ch.chtnum is null ");
			}
			else
			{
				throw new InvalidOperationException(String.Format("Invalid queue ID: {0}", queue.ID));
			}

			// The count query runs with no bound parameters, and its scalar result is converted to
			// long.
			return Convert.ToInt64(NewDataOperation().ExecuteScalar(new CompiledOperation(sql.ToString(), new ParameterInfo[0])));
		}


		/// <summary>
		/// This method determines which accounts are valid for the episode of care registration - preregistration process.
		/// It only returns charts that are in the DB and that are not deleted.
		/// It takes into account the no access filters and returns charts that have the specified account number that are in the database and not deleted.
		/// It does not return charts that are not valid for registration (ie. merged, or in the process of being merged, transfered, etc.)
		/// </summary>
		/// <returns>A list of charts.</returns>
		public ChartList GetChartsForPreanalysis(string accountNumber)
		{
			// The charts list is replaced by the query result further down.
			ChartList charts = new ChartList();
			
            System.Text.StringBuilder sql = new System.Text.StringBuilder(256);
            
			// Values are added in the same order as the ? placeholders appear in the SQL.
			IList<ParameterInfo> parms = new System.Collections.Generic.List<ParameterInfo>();

			sql.AppendFormat("SELECT DISTINCT chart.*, {0}, payor.medpayordesc, service.medservicedesc FROM dranerel.chart chart ", chtextensionprops.GetChartExtensionColumns("chtextension"));
			sql.AppendFormat(" left outer join dranerel.chtextension chtextension on chart.{0} = chtextension.{1} ", chart.Columns.CHTNUM, chtextension.Columns.CHTNUM);

			// The user condition sits in the ON clause rather than WHERE, so charts with no access
			// row or no consulting physician row for this user are still returned.
			sql.AppendFormat("left outer join dranerel.chartaccess chartaccess ON chart.{0} = chartaccess.{1} AND chartaccess.{2} = {3} ", chart.Columns.CHTNUM, chartaccess.Columns.CHTNUM, chartaccess.Columns.USERNUM, _session.User.ID);

			sql.AppendFormat("left outer join dranerel.consltphysacc consltphyacc ON chart.{0} = consltphyacc.{1} AND consltphyacc.{2} = {3} ", chart.Columns.CHTNUM, consltphysacc.Columns.CHTNUM, consltphysacc.Columns.CONSULTPHYSNUM, _session.User.ID);

			sql.AppendFormat(" left outer join dranerel.chartanalysis ca on chart.{0} = ca.{1} ", chart.Columns.CHTNUM, chartanalysis.Columns.CHTNUM);

			sql.AppendFormat(" inner join dranerel.admittype at on chart.{0} = at.{1} ", chart.Columns.ADMITTYPENUM, admittype.Columns.ADMITTYPENUM);
			sql.AppendFormat(" left outer join dranerel.medpayor payor on chtextension.{0} = payor.{1} ", chtextension.Columns.MEDPAYORNUM, medpayor.Columns.MEDPAYORNUM);
			// Following link history to the deleted-chart table lets an account number that
			// belonged to a deleted, linked chart still find this chart.
			sql.AppendFormat(" left outer join dranerel.chtlinkhistory chtlink on chart.{0} = chtlink.{1} ", chart.Columns.CHTNUM, chtlinkhistory.Columns.CHTNUM);
			sql.AppendFormat(" left outer join dranerel.chartdeleted chtdeleted on chtlink.{0} = chtdeleted.{1} ", chtlinkhistory.Columns.DELCHTNUM, chartdeleted.Columns.CHTNUM);
			sql.AppendFormat(" left outer join dranerel.medservice service on chtextension.{0} = service.{1} WHERE ", chtextension.Columns.MEDSERVICENUM, medservice.Columns.MEDSERVICENUM);

			char[] wildCards = new char[] { '*', '?' };
			// An account number containing '*' or '?' raises a MedicalRecordsException with a
			// localized message before the query runs. A null accountNumber would throw on
			// IndexOfAny.
			if (accountNumber.IndexOfAny(wildCards) > -1)
			{
				throw new MedicalRecordsException(Strings.GetString("STR_UC_WARNING_CONTAINS_WILDCARDS"));
			}
			else
			{
				// Both ? placeholders are bound to the same account number, each as a string
				// parameter of length 20.
				sql.AppendFormat(" ( chart.{0} = ? OR chtdeleted.{1} = ?", chart.Columns.CHTIDNUMBER, chartdeleted.Columns.CHTIDNUMBER);
				parms.Add(new ParameterInfo(DataType.String, 20, accountNumber));
				parms.Add(new ParameterInfo(DataType.String, 20, accountNumber));

				var mergingChartIDs = ChartHistory.GetChartIDsForMergedChartIDNumbers(_session.DataSourceName, Enumerable.Empty<string>(), accountNumber.AsEnumerable());

				// Each merged chart ID is appended as a literal OR on chtnum. An empty result adds
				// nothing.
				foreach (var chartID in mergingChartIDs)
					sql.AppendFormat(" OR chart.{0} = {1}", chart.Columns.CHTNUM, chartID);

				sql.Append(" ) AND ");
			}
			
			// cannot have any charts with a deletion in progress, or any charts that have existed at some time and have been deleted.
			sql.AppendFormat(" ( chtdeleted.{0} IS NULL OR chtdeleted.{1} <> 0 ) AND ", chartdeleted.Columns.CHTDELNUM, chartdeleted.Columns.CHTDELNUM);

			// Only charts whose status is one of these four history values qualify.
			sql.AppendFormat("chart.{0} in ({1},{2},{3},{4}) AND ", chart.Columns.CHTSTATUS, (int)HistStatus.HST_NEW, (int)HistStatus.HST_HAS_FIN, (int)HistStatus.HST_DSCH, (int)HistStatus.HST_REVISED);
			
			// The "is null" alternative keeps charts with no analysis row, because NOT IN does not
			// evaluate true for a NULL status.
			sql.AppendFormat("( ca.{0} not in ({1},{2},{3}) OR ca.{4} is null ) AND ", chartanalysis.Columns.CHTSTATUS, (int)ChartStatus.CHART_ANALYZED, (int)ChartStatus.CHART_COLLECTED, (int)ChartStatus.CHART_COLLECTED_PURGED, chartanalysis.Columns.CHTSTATUS);

			// A chart qualifies if its decisioning value is in this list, or if decisioning is
			// not-needed and its admit type's flags equal one of the listed values.
			sql.AppendFormat("( chart.{0} in ({1},{2},{3},{4},{5},{6}) ", chart.Columns.DECISIONING, (int)AdmitDecStatus.ADMIT_DEC_PREADMIT, (int)AdmitDecStatus.ADMIT_DEC_APPROVED, (int)AdmitDecStatus.ADMIT_DEC_BUILDINPROGRESS, (int)AdmitDecStatus.ADMIT_DEC_RPTSNOTCOMPLETE, (int)ChartStatus.CHART_ANALYZED, (int)ChartStatus.CHART_COLLECTED_PURGED);
			sql.Append(" OR ");
			sql.AppendFormat("(chart.{0} = {1} and at.{2} in ({3},{4},{5},{6},{7},{8}) ) ) ", chart.Columns.DECISIONING, (int)AdmitDecStatus.ADMIT_DEC_NOTNEEDED, admittype.Columns.FLAGS, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_PREADMIT, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_OBSVSTAY, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_CLINICALTRIAL, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_PROVISIONALADMIT, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_ADMIT, (int)ADT_FlagBits.ADT_FLAGS_ADMITTYPE_SUPPORTS_3DAYOUTPATIENT);

			appendFacilityRestrictions(sql, "chart");
			appendUnitRestrictions(sql, "chart");

			// The VIP restriction receives the database properties and the current user's ID.
			appendVIPChartRestrictions(Database.Properties, sql, _session.User.ID);

			sql.AppendFormat("ORDER BY chart.{0} ASC", chart.Columns.CHTNUM);
			
			// CompiledOperation carries parms, so the account number is bound to the placeholders
			// instead of being written into the text.
			charts = NewDataOperation().SelectList<ChartList>(new CompiledOperation(sql.ToString(), parms));
			// Filtering happens in two stages after the query: first by MRMS control system, then
			// by chart confidentiality for the session.
			charts = filterForMRMSControlSystem(charts);

			MRMConfidentialityHelper.FilterCharts(_session, charts);

			return charts;
		}
	}
}
