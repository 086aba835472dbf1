/*
 * Adds coding-specific searches to the legacy chart search. Each method creates its own data
 * access object for the session. Unassigned searches tied to a workflow queue are load-balanced
 * before they are returned. The inherited GetCharts keeps its privilege check.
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
	public class LegacyCodingChartSearch : LegacyChartSearch
	{
		public LegacyCodingChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			LegacyCodingChartSearchDataAccess legacyCodingChartSearchDataAccess = new LegacyCodingChartSearchDataAccess(base.Session);
			return legacyCodingChartSearchDataAccess.GetAssignedCharts(properties);
		}

		/// <summary>
		/// Returns exactly what GetAssignedCharts returns for the same properties.
		/// </summary>
		public ChartList GetHistoryCharts(ChartSearchProperties properties)
		{
			return GetAssignedCharts(properties);
		}

		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyCodingChartSearchDataAccess legacyCodingChartSearchDataAccess = new LegacyCodingChartSearchDataAccess(base.Session);
			ChartList result = null;
			// Without a workflow queue ID, the list comes straight from the data access. With one,
			// the raw results pass through ApplyLoadBalanceRules with MaximumSearchResults as the
			// cap.
			if (!properties.WorkflowQueueID.HasValue)
			{
				result = legacyCodingChartSearchDataAccess.GetUnassignedCharts(properties);
			}
			else
			{
				using ChartResults chartResults = legacyCodingChartSearchDataAccess.GetUnassignedChartResults(properties);
				// The exceeded flag is discarded, so callers can't tell whether the list was cut.
				// chartResults is disposed when this else block ends, after the list has been
				// built.
				bool maxCountExceeded = default(bool);
				result = WorkflowUtility.ApplyLoadBalanceRules(base.Session, chartResults, properties.WorkflowQueueID.Value, properties.MaximumSearchResults, out maxCountExceeded);
			}
			return result;
		}

		/// <summary>
		/// Delegates to the data access and adds no logic of its own.
		/// </summary>
		public long GetUnassignedChartMaxResults(ChartSearchProperties properties)
		{
			LegacyCodingChartSearchDataAccess legacyCodingChartSearchDataAccess = new LegacyCodingChartSearchDataAccess(base.Session);
			return legacyCodingChartSearchDataAccess.GetUnassignedChartMaxResults(properties);
		}

		public ChartList GetUnassignedHistoryCharts(ChartSearchProperties properties)
		{
			LegacyCodingChartSearchDataAccess legacyCodingChartSearchDataAccess = new LegacyCodingChartSearchDataAccess(base.Session);
			return legacyCodingChartSearchDataAccess.GetUnassignedHistoryCharts(properties);
		}
	}
}
