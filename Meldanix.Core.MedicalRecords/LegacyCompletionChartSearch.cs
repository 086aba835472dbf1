/*
 * Wraps a completion data access object created for each call on the inherited session and returns
 * its assigned chart list unchanged.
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
	/// Completion charts can only be searched as assigned on this interface.
	/// </summary>
	public class LegacyCompletionChartSearch : LegacyChartSearch
	{
		public LegacyCompletionChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			LegacyCompletionChartSearchDataAccess legacyCompletionChartSearchDataAccess = new LegacyCompletionChartSearchDataAccess(base.Session);
			// The base class privilege check and MR control system constraint are not applied on
			// this path, since only GetCharts uses them.
			return legacyCompletionChartSearchDataAccess.GetAssignedCharts(properties);
		}
	}
}
