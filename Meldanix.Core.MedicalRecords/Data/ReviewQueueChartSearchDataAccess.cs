using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Healthcare;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	/// <summary>
	/// Searches charts for the review queue, filtered by facility, unit and the user's search
	/// fields.
	/// </summary>
	internal class ReviewQueueChartSearchDataAccess : SearchDataAccessBase
	{
	#region Constructors

		public ReviewQueueChartSearchDataAccess(Session session)
			: base(session)
		{
		}

	#endregion

	#region Member Methods

		protected override bool CanSearch
		{
			get
			{
				return true;
			}
		}

		public ChartList GetCharts(IEnumerable<SearchField> fields)
		{
			bool useDistinct;
			Join join;
			JoinWhereClause joinWhereClause;
			JoinTable distinctCountTable;

			GetChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable);

			return this.GetChartList(join, joinWhereClause, useDistinct, this.MaxResultsAllowed);
		}

		/// <summary>
		/// Returns the full match count, not limited by MaxResultsAllowed. It counts distinct chart
		/// numbers whenever the joins can duplicate charts.
		/// </summary>
		public long GetChartMaxResults(IEnumerable<SearchField> fields)
		{
			bool useDistinct;
			Join join;
			JoinWhereClause joinWhereClause;
			JoinTable distinctCountTable;

			GetChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable);

			return GetChartCount(join, joinWhereClause, useDistinct, distinctCountTable, chart.Columns.CHTNUM);
		}

		public ChartResults GetChartResults(IEnumerable<SearchField> fields)
		{
			bool useDistinct;
			Join join;
			JoinWhereClause joinWhereClause;
			JoinTable distinctCountTable;

			GetChartsJoin(fields, out useDistinct, out join, out joinWhereClause, out distinctCountTable);

			return this.GetChartResults(join, joinWhereClause, new JoinOrderClause(), useDistinct);
		}

		/// <summary>
		/// Outputs the shared join and filter for list, count and results. useDistinct becomes true
		/// whenever an optional one-to-many join is added. The distinct count is taken on the chart
		/// table.
		/// </summary>
		private void GetChartsJoin(IEnumerable<SearchField> fields, out bool useDistinct, out Join join, out JoinWhereClause joinWhereClause, out JoinTable distinctCountTable)
		{
			useDistinct = false;

			JoinTable jChart = new JoinTable(typeof(chart));
			JoinTable jAdHoc = new JoinTable(typeof(chtextension));
			JoinTable jLooseSheets = new JoinTable(typeof(chartxitemdata));
			JoinTable jAccess = new JoinTable(typeof(consltphysacc));
			JoinTable jDiagnosis = new JoinTable(typeof(diagnosis));
			JoinTable jProcedure = new JoinTable(typeof(medprocedure));

			// The ad hoc extension join is always present because the search field constraints
			// reference it.
			join = getAdHocJoin(jChart, jAdHoc);

			// Search for Field joins
			if (fields.HasFieldValue(ChartMetaDataType.Diagnosis))
			{
				// The diagnosis may be on multiple charts affecting the number of charts returned (create duplicates)
				// so a SELECT DISTINCT will need to be used.
				join = getDiagnosisJoin(join, jChart, jDiagnosis);
				useDistinct = true;
			}

			if (fields.HasFieldValue(ChartMetaDataType.Procedure))
			{
				// The procedure may be on multiple charts affecting the number of charts returned (create duplicates)
				// so a SELECT DISTINCT will need to be used.
				join = getProcedureJoin(join, jChart, jProcedure);
				useDistinct = true;
			}

			if (fields.HasFieldValue(ChartMetaDataType.ConsultingPhysician))
			{
				// The consulting physician may be on multiple charts affecting the number of charts returned (create duplicates)
				// so a SELECT DISTINCT will need to be used.
				join = getConsultPhysicianAccessJoin(join, jChart, jAccess);
				useDistinct = true;
			}

			BooleanField searchForLooseSheets = fields.GetSubsetHasValue<BooleanField>(ChartMetaDataType.ChartLooseSheets).FirstOrDefault();

			// Only a true loose-sheets value adds the join. A false or missing value leaves it out
			// and applies no filter.
			if (searchForLooseSheets != null && searchForLooseSheets.Value)
			{
				// The Loose Sheets may be on multiple charts affecting the number of charts returned (create duplicates)
				// so a SELECT DISTINCT will need to be used.
				join = getChartxItemDataJoin(join, jChart, jLooseSheets);
				useDistinct = true;
			}

			// Search for Field constraints
			joinWhereClause = GetSearchFieldConstraints(fields, jChart, jAdHoc, jDiagnosis, jProcedure, jAccess);

			// General constraints
			AddFacilityConstraint(joinWhereClause, jChart);
			AddUnitConstraint(joinWhereClause, jChart);
			addMRControlSysConstraint(joinWhereClause, jChart);
			distinctCountTable = jChart;
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			if (Session != null)
			{
				obj.SessionObject = Session;
			}
		}
	#endregion
	}
}
