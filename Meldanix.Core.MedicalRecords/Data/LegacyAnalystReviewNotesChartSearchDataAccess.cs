/*
 * Builds chart search queries for analyst review notes. Both public methods inner-join the chart
 * to its coding notes and add the optional diagnosis, old medical record number, procedure and
 * consulting-physician joins when those search properties are set. They keep only active notes
 * whose flags equal the analyst review type. The two methods differ only in the analyst filter:
 * the assigned search matches the given analyst and the unassigned search matches analyst number
 * 0. Facility, unit and control-system filters are applied to both before GetChartList runs the
 * query with distinct rows and the caller's result cap.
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
using Meldanix.Common.MedicalRecords;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data {

	/// <summary>
	/// Provides "legacy" chart search data access methods for <see cref="ChartSearchType.AnalystReviewNotes"/>.
	/// </summary>
	internal class LegacyAnalystReviewNotesChartSearchDataAccess : LegacyChartSearchDataAccess {

		#region Constructors

		public LegacyAnalystReviewNotesChartSearchDataAccess(Session session)
			: base(session) {
		}

		#endregion // Constructors

		#region Methods

		/// <summary>
		/// Finds charts that have an active analyst review note assigned to properties.AnalystID. A
		/// null AnalystID throws at the .Value read.
		/// </summary>
		public ChartList GetAssignedCharts(ChartSearchProperties properties) {
			// Always true, because the note join alone can return several notes for one chart, so
			// the optional joins below do not need to change it.
			bool useDistinct = true;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jChartNote =
				new JoinTable(typeof(codingnote));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));

			Join join = getAdHocJoin(jChart, jChartExtension);
			join = getChartNoteJoin(join, jChart, jChartNote);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
			}

			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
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

			// The analyst is compared with plain equality on the note, not through the drop-down
			// helper used by the analysis searches.
			whereClause.Add(
				jChartNote[codingnote.Columns.ANALYSTNUM],
				properties.AnalystID.Value);
			whereClause.Add(
				jChartNote[codingnote.Columns.DISPOSITION],
				Convert.ToInt64(ChartNoteStatus.Active));
			// FLAGS must equal the review type exactly. A note whose flags combine this value with
			// any other value does not match.
			whereClause.Add(
				jChartNote[codingnote.Columns.FLAGS],
				Convert.ToInt64(ChartNoteType.AnalystReview));

			AddFacilityConstraint(whereClause, jChart);
			AddUnitConstraint(whereClause, jChart);
			addMRControlSysConstraint(whereClause, jChart);

			return GetChartList(join, whereClause,
				useDistinct, properties.MaximumSearchResults);
		} // GetAssignedCharts

		/// <summary>
		/// Same query as GetAssignedCharts, except that it matches notes with ANALYSTNUM 0, which
		/// are notes not yet given to an analyst. No AnalystID is read, so a null analyst is
		/// allowed.
		/// </summary>
		public ChartList GetUnassignedCharts(
			ChartSearchProperties properties) {
			bool useDistinct = true;

			JoinTable jChart =
				new JoinTable(typeof(chart));
			JoinTable jChartExtension =
				new JoinTable(typeof(chtextension));
			JoinTable jChartNote =
				new JoinTable(typeof(codingnote));
			JoinTable jConsultingPhysicianAccess =
				new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis =
				new JoinTable(typeof(diagnosis));
			JoinTable jMedicalRecordHistory =
				new JoinTable(typeof(medrechistory));
			JoinTable jMedicalProcedure =
				new JoinTable(typeof(medprocedure));

			Join join = getAdHocJoin(jChart, jChartExtension);
			join = getChartNoteJoin(join, jChart, jChartNote);

			if (!StringUtils.IsNullOrEmpty(properties.DiagnosisCode)) {
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
			}

			if (!StringUtils.IsNullOrEmpty(properties.MedicalRecordNumberOld)) {
				join = getMRNOldJoin(join, jChart, jMedicalRecordHistory);
			}

			if (!StringUtils.IsNullOrEmpty(properties.ProcedureCode)) {
				join = getProcedureJoin(join, jChart, jMedicalProcedure);
			}

			if (properties.ConsultingPhysicianID.HasValue) {
				join =
					getConsultPhysicianAccessJoin(
					join,
					jChart,
					jConsultingPhysicianAccess);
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

			// For example, an active review note with analyst 0 matches, while the same note with
			// analyst 4 appears only in the assigned search for analyst 4.
			whereClause.Add(
				jChartNote[codingnote.Columns.ANALYSTNUM],
				0);
			whereClause.Add(
				jChartNote[codingnote.Columns.DISPOSITION],
				Convert.ToInt64(ChartNoteStatus.Active));
			whereClause.Add(
				jChartNote[codingnote.Columns.FLAGS],
				Convert.ToInt64(ChartNoteType.AnalystReview));

			AddFacilityConstraint(whereClause, jChart);
			AddUnitConstraint(whereClause, jChart);
			addMRControlSysConstraint(whereClause, jChart);

			return GetChartList(join, whereClause,
				useDistinct, properties.MaximumSearchResults);
		} // GetUnassignedCharts

		/// <summary>
		/// Inner-joins coding notes on the chart number, so a chart with no notes drops out of the
		/// result. A chart with several notes yields one row per note until distinct removes the
		/// duplicates.
		/// </summary>
		protected static Join getChartNoteJoin(
			Join leftPreviousJoin, JoinTable jChart,
			JoinTable jChartNote) {
			Join join = new Join(leftPreviousJoin, jChartNote, JoinType.Inner);
			join.Condition.Add(
				jChart[chart.Columns.CHTNUM],
				jChartNote[codingnote.Columns.CHTNUM],
				Operator.Equal);
			return join;
		} // getChartNoteJoin

		#endregion // Methods

	} // class LegacyAnalystReviewNotesChartSearchDataAccess

} // namespace Meldanix.Core.MedicalRecords.Data
