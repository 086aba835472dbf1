/*
 * Builds the chart search queries for the analysis work type. Each public method starts from a
 * join of the chart and chart-extension tables and adds either the chart analysis table or the
 * chart change history table. It then joins the diagnosis, old medical record number, procedure
 * and consulting-physician tables only when the matching search property is set. The base class
 * supplies the shared search-field constraints, and each method adds its own status, analyst and
 * scope filters before GetChartList or GetChartResults runs the query. Both unassigned queries
 * share one builder, so they always filter alike. No state is kept between calls, because every
 * JoinTable is created anew inside each method.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Common.MedicalRecords;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data {

	/// <summary>
	/// Provides "legacy" chart search data access methods for <see cref="ChartSearchType.Analysis"/>.
	/// </summary>
	internal class LegacyAnalysisChartSearchDataAccess : LegacyChartSearchDataAccess {

		#region Constructors

		public LegacyAnalysisChartSearchDataAccess(Session session)
			: base(session) {
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Finds charts in analysis status that are assigned to properties.AnalystID. AnalystID is
		/// read through .Value, so a null analyst throws InvalidOperationException before any query
		/// runs.
		/// </summary>
		public ChartList GetAssignedCharts(ChartSearchProperties properties) {
			// Stays false unless an optional join is added. Once a joined table can return several
			// rows for one chart, distinct keeps that chart from being listed more than once.
			bool useDistinct = false;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartAnalysis =
				new JoinTable(typeof(chartanalysis));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));

			// The chart and chart-extension join is always present, and the analysis join is
			// chained onto it. The optional joins below only ever extend this same Join object.
			Join join = getAdHocJoin(jChart, jChartExtension);
			join = getChartAnalysisJoin(join, jChart, jChartAnalysis);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
				useDistinct = true;
			}

			// Each optional join is tied to a search property. An empty or null string means that
			// table is left out of the query and its constraints have nothing to bind to.
			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
				useDistinct = true;
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
				useDistinct = true;
			}

			JoinWhereClause whereClause =
				getSearchFieldConstraints(
					properties,
					jChart,
					jChartExtension,
					jMedicalRecordHistory,
					jDiagnosis,
					jMedicalProcedure,
					jConsultingPhysicianAccess);

			// The status is converted to Int64 so that it compares against the numeric CHTSTATUS
			// column. Only charts currently in analysis status match.
			whereClause.Add(
				jChartAnalysis[chartanalysis.Columns.CHTSTATUS],
				Convert.ToInt64(ChartAnalysisStatus.Analysis));
			// The analyst filter goes through the drop-down helper rather than a plain equality,
			// so the base class decides how the selected drop-down value maps onto ANALYSTNUM.
			addDropDownValueConstraint(
				whereClause,
				jChartAnalysis[chartanalysis.Columns.ANALYSTNUM],
				properties.AnalystID.Value);
			addMRControlSysConstraint(whereClause, jChart);

			return GetChartList(join, whereClause,
				useDistinct, properties.MaximumSearchResults);
		} // GetAssignedCharts(ChartSearchProperties)

		/// <summary>
		/// Returns a capped ChartList for the shared unassigned query. It differs from
		/// GetUnassignedChartResults only in how the result is materialized.
		/// </summary>
		public ChartList GetUnassignedCharts(ChartSearchProperties properties) {
			bool useDistinct;
			Join join;
			JoinWhereClause whereClause;
			GetUnassignedChartsJoin(properties, out useDistinct, out join, out whereClause);
			return GetChartList(join, whereClause, useDistinct, properties.MaximumSearchResults);
		}

		/// <summary>
		/// Uses the same join and filters as GetUnassignedCharts but returns ChartResults with an
		/// empty order clause. MaximumSearchResults is not passed here.
		/// </summary>
		public ChartResults GetUnassignedChartResults(ChartSearchProperties properties) {
			bool useDistinct;
			Join join;
			JoinWhereClause whereClause;
			GetUnassignedChartsJoin(properties, out useDistinct, out join, out whereClause);
			return GetChartResults(join, whereClause, new JoinOrderClause(), useDistinct);
		}

		/// <summary>
		/// Builds the join, the where clause and the distinct flag for the unassigned analysis
		/// queries through out parameters, so both callers run an identical query.
		/// </summary>
		private void GetUnassignedChartsJoin(ChartSearchProperties properties,
			out bool useDistinct, out Join join, out JoinWhereClause joinWhereClause) {
			// Starts as true, unlike the other searches, because the VIP access join added next is
			// always part of this query. The later assignments to true leave it unchanged.
			useDistinct = true;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartAccess = 
				new JoinTable(typeof(chartaccess));
			JoinTable jChartAnalysis =
				new JoinTable(typeof(chartanalysis));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));

			join = getAdHocJoin(jChart, jChartExtension);
			join = getChartAnalysisJoin(join, jChart, jChartAnalysis);

			// The consulting-physician access table is passed to both the VIP join and, when
			// ConsultingPhysicianID is set, getConsultPhysicianAccessJoin. Both joins then refer
			// to the same JoinTable instance.
			join = GetVIPChartAccessJoin(join, jChart, jChartAccess, jConsultingPhysicianAccess);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
				useDistinct = true;
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
				useDistinct = true;
			}

			joinWhereClause =
				getSearchFieldConstraints(
					properties,
					jChart,
					jChartExtension,
					jMedicalRecordHistory,
					jDiagnosis,
					jMedicalProcedure,
					jConsultingPhysicianAccess);

			joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS],
				Convert.ToInt64(ChartAnalysisStatus.Analysis));
			// An ANALYSTNUM of 0 marks a chart that has no analyst. For example, a row with status
			// Analysis and analyst 0 matches, while the same row with analyst 7 does not.
			joinWhereClause.Add(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM],
				0);

			AddFacilityConstraint(joinWhereClause, jChart);
			AddUnitConstraint(joinWhereClause, jChart);
			addMRControlSysConstraint(joinWhereClause, jChart);
			// Facility, unit, control-system and VIP access filters are added after the search
			// fields. They narrow the unassigned pool to the caller's scope and to the charts the
			// VIP rules allow.
			AddVIPChartAccessConstraint(joinWhereClause, jChart, jChartExtension, jChartAccess, jConsultingPhysicianAccess);

		} // GetUnassignedChartsJoin

		/// <summary>
		/// Finds charts whose analyst assignment was removed, using the change history instead of
		/// the current analysis row. Results are sorted by the user who made the change and then by
		/// the newest change first.
		/// </summary>
		public ChartList GetUnassignedHistoryCharts(
			ChartSearchProperties properties) {
			bool useDistinct = false;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartChangeHistory =
				new JoinTable(typeof(chartchangehist));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));
			JoinTable jUserAccount =
				new JoinTable(typeof(useraccount));

			Join join = getAdHocJoin(jChart, jChartExtension);
			// The user account is joined from the change history rather than from the chart, so
			// the USERTYPE filter below applies to the account linked through that history row.
			join = getChartChangeHistoryJoin(join, jChart, jChartChangeHistory);
			join = getUserAccountJoin(join, jChartChangeHistory, jUserAccount);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
				useDistinct = true;
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
				useDistinct = true;
			}

			JoinWhereClause whereClause =
				getSearchFieldConstraints(
					properties,
					jChart,
					jChartExtension,
					jMedicalRecordHistory,
					jDiagnosis,
					jMedicalProcedure,
					jConsultingPhysicianAccess);

			// The three history filters together select analyst changes from some user to no user.
			// For example, a change with PREVUSERNUM 12 and NEWUSERNUM 0 matches, a change from 0
			// to 0 does not, and a change from 12 to 5 does not.
			whereClause.Add(
				jChartChangeHistory[chartchangehist.Columns.CHANGETYPE],
				Convert.ToInt64(ChartChangeHistoryType.AnalystChange));
			whereClause.Add(
				jChartChangeHistory[chartchangehist.Columns.PREVUSERNUM],
				0,
				Operator.NotEqual);
			whereClause.Add(
				jChartChangeHistory[chartchangehist.Columns.NEWUSERNUM],
				0);
			// Excludes history rows whose joined user account has the SupremesHealthcare user
			// type.
			whereClause.Add(
				jUserAccount[useraccount.Columns.USERTYPE],
				UserType.SupremesHealthcare,
				Operator.NotEqual);
			// This analyst filter is optional here, unlike in GetAssignedCharts. When it is set,
			// it matches the user who made the change, not the previous or the new analyst.
			if (properties.AnalystID.HasValue) {
				addDropDownValueConstraint(
					whereClause,
					jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM],
					properties.AnalystID.Value);
			}
			addMRControlSysConstraint(whereClause, jChart);

			// CHANGEUSERNUM is added with no explicit direction and CHANGEDATE descending, so rows
			// are grouped by the changing user, with the latest change first in each group.
			JoinOrderClause orderClause = new JoinOrderClause();

			orderClause.Add(
				jChartChangeHistory[chartchangehist.Columns.CHANGEUSERNUM]);
			orderClause.Add(
				jChartChangeHistory[chartchangehist.Columns.CHANGEDATE],
				OrderType.Descending);

			return GetChartList(join, whereClause, orderClause,
				useDistinct, properties.MaximumSearchResults);
		} // GetUnassignedHistoryCharts

		/// <summary>
		/// Lists charts in analysis status with no analyst, limited by facility, unit and control
		/// system. It differs from the unassigned builder in that it has no VIP access join or
		/// constraint and starts with distinct off.
		/// </summary>
		public ChartList GetWorkflowQueueCharts(
			ChartSearchProperties properties) {
			bool useDistinct = false;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartAnalysis =
				new JoinTable(typeof(chartanalysis));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));

			Join join = getAdHocJoin(jChart, jChartExtension);
			join = getChartAnalysisJoin(join, jChart, jChartAnalysis);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
				useDistinct = true;
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
				useDistinct = true;
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
				useDistinct = true;
			}

			JoinWhereClause whereClause =
				getSearchFieldConstraints(
					properties,
					jChart,
					jChartExtension,
					jMedicalRecordHistory,
					jDiagnosis,
					jMedicalProcedure,
					jConsultingPhysicianAccess);

			whereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS],
				Convert.ToInt64(ChartAnalysisStatus.Analysis));
			whereClause.Add(jChartAnalysis[chartanalysis.Columns.ANALYSTNUM],
				0);

			AddFacilityConstraint(whereClause, jChart);
			AddUnitConstraint(whereClause, jChart);
			addMRControlSysConstraint(whereClause, jChart);

			return GetChartList(join, whereClause,
				useDistinct, properties.MaximumSearchResults);
		} // GetWorkflowQueueCharts

		#endregion // Methods

	} // class LegacyAnalysisChartSearchDataAccess

} // namespace Meldanix.Core.MedicalRecords.Data
