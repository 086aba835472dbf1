/*
 * Runs analysis chart searches by building a new data access object on each call and passing the
 * search properties straight through. Unassigned searches with a workflow queue also pass through
 * the load-balance rules. None of these methods call the base class privilege check or set its MR
 * control system constraint, since only GetCharts uses them.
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
	/// Analysis chart searches that keep the legacy property-based interface.
	/// </summary>
	public class LegacyAnalysisChartSearch : LegacyChartSearch
	{
		private WorkflowUtility _workflowUtility;

		/// <summary>
		/// Created on first access and then reused by this instance, bound to the session it was
		/// built with.
		/// </summary>
		public WorkflowUtility WorkflowUtility
		{
			get
			{
				if (_workflowUtility == null)
				{
					_workflowUtility = new WorkflowUtility(base.Session);
				}
				return _workflowUtility;
			}
		}

		public LegacyAnalysisChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			// Assigned charts are not load balanced, and the properties go straight to the data
			// access layer.
			LegacyAnalysisChartSearchDataAccess legacyAnalysisChartSearchDataAccess = new LegacyAnalysisChartSearchDataAccess(base.Session);
			return legacyAnalysisChartSearchDataAccess.GetAssignedCharts(properties);
		}

		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyAnalysisChartSearchDataAccess legacyAnalysisChartSearchDataAccess = new LegacyAnalysisChartSearchDataAccess(base.Session);
			ChartList result = null;
			// Without a workflow queue the plain query is used. With one, the results pass through
			// the load-balance rules and are limited to MaximumSearchResults.
			if (!properties.WorkflowQueueID.HasValue)
			{
				result = legacyAnalysisChartSearchDataAccess.GetUnassignedCharts(properties);
			}
			else
			{
				using ChartResults chartResults = legacyAnalysisChartSearchDataAccess.GetUnassignedChartResults(properties);
				// The truncation flag is not used here.
				bool maxCountExceeded = default(bool);
				result = WorkflowUtility.ApplyLoadBalanceRules(base.Session, chartResults, properties.WorkflowQueueID.Value, properties.MaximumSearchResults, out maxCountExceeded);
			}
			// The list is returned without the confidentiality filtering or count that the newer
			// coding search applies.
			return result;
		}

		public ChartList GetUnassignedHistoryCharts(ChartSearchProperties properties)
		{
			// History searches skip workflow queue handling even when WorkflowQueueID is set.
			LegacyAnalysisChartSearchDataAccess legacyAnalysisChartSearchDataAccess = new LegacyAnalysisChartSearchDataAccess(base.Session);
			return legacyAnalysisChartSearchDataAccess.GetUnassignedHistoryCharts(properties);
		}
	}
}
