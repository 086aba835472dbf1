/*
 * Builds a QA data access object from the inherited session on each call and returns its
 * unassigned chart list unchanged.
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
	/// QA chart search, limited to the unassigned pool.
	/// </summary>
	public class LegacyQAChartSearch : LegacyChartSearch
	{
		public LegacyQAChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyQAChartSearchDataAccess legacyQAChartSearchDataAccess = new LegacyQAChartSearchDataAccess(base.Session);
			// No workflow queue load balancing, privilege check or result count happens here.
			// Callers get whatever the data access layer returns.
			return legacyQAChartSearchDataAccess.GetUnassignedCharts(properties);
		}
	}
}
