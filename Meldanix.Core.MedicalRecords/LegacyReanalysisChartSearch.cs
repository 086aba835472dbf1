/*
 * Forwards assigned, unassigned and unassigned-history reanalysis searches to the data access
 * layer and returns its chart lists as they come back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Reanalysis chart searches on the legacy interface. Each call creates its own data access
	/// object.
	/// </summary>
	public class LegacyReanalysisChartSearch : LegacyChartSearch
	{
		public LegacyReanalysisChartSearch(Session session)
			: base(session)
		{
		}

		/// <summary>
		/// This list is neither deduplicated nor capped, unlike the assigned search in
		/// ReanalysisChartSearch.
		/// </summary>
		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			LegacyReanalysisChartSearchDataAccess legacyReanalysisChartSearchDataAccess = new LegacyReanalysisChartSearchDataAccess(base.Session);
			return legacyReanalysisChartSearchDataAccess.GetAssignedCharts(properties);
		}

		/// <summary>
		/// A set WorkflowQueueID gets no load balancing here, unlike the analysis and coding legacy
		/// searches.
		/// </summary>
		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyReanalysisChartSearchDataAccess legacyReanalysisChartSearchDataAccess = new LegacyReanalysisChartSearchDataAccess(base.Session);
			return legacyReanalysisChartSearchDataAccess.GetUnassignedCharts(properties);
		}

		/// <summary>
		/// History charts come from their own query, separate from the unassigned list.
		/// </summary>
		public ChartList GetUnassignedHistoryCharts(ChartSearchProperties properties)
		{
			LegacyReanalysisChartSearchDataAccess legacyReanalysisChartSearchDataAccess = new LegacyReanalysisChartSearchDataAccess(base.Session);
			return legacyReanalysisChartSearchDataAccess.GetUnassignedHistoryCharts(properties);
		}
	}
}
