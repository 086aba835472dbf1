/*
 * Each method builds its own data access object on the session inherited from LegacyChartSearch
 * and returns that object's chart list unchanged. Neither method runs the base class privilege
 * check or sets its MR control system constraint.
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
	/// Review-notes chart searches for analysts, handed straight to the data access layer.
	/// </summary>
	public class LegacyAnalystReviewNotesChartSearch : LegacyChartSearch
	{
		public LegacyAnalystReviewNotesChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			LegacyAnalystReviewNotesChartSearchDataAccess legacyAnalystReviewNotesChartSearchDataAccess = new LegacyAnalystReviewNotesChartSearchDataAccess(base.Session);
			return legacyAnalystReviewNotesChartSearchDataAccess.GetAssignedCharts(properties);
		}

		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyAnalystReviewNotesChartSearchDataAccess legacyAnalystReviewNotesChartSearchDataAccess = new LegacyAnalystReviewNotesChartSearchDataAccess(base.Session);
			// Unlike the analysis and coding searches, unassigned charts here get no workflow
			// queue load balancing, even when WorkflowQueueID is set.
			return legacyAnalystReviewNotesChartSearchDataAccess.GetUnassignedCharts(properties);
		}
	}
}
